/*
 * Writes a sample list table either into the prepASH database or into an encrypted file on a
 * drive. A caller hands the rows to Export, which keeps a copy and opens the export form with this
 * object. The target type, location, author and name are then set through the public methods, and
 * ExportSamplelist writes to whichever type is stored. Both paths go through the private Export: a
 * name check, one information row with a hashed id, that id stamped onto every sample row, then
 * the inserts. The static DatabaseManager.IsLocalDatabase flag and SQLite source path choose the
 * database, so each step sets them again before it touches data.
 */
using prepDATA20.Module.Tools.WeighingTool;
using prepDATA20.Tools.SamplelistEditor.Forms;
using prepDATA20.Utility;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Transactions;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.SamplelistEditor
{
    /// <summary>
    /// Holds the choices for one export; location is a file path for Drive and the prepASH name
    /// otherwise.
    /// </summary>
    public class SamplelistExport
    {
        public enum LocationType
        {
            prepASH,
            Drive
        }
        /// <summary>
        /// Defaults to prepASH, the first enum value.
        /// </summary>
        private LocationType locationType;

        private string location = string.Empty;
        private string author = string.Empty;
        private string samplelistName = string.Empty;

        private DatabaseData databaseData;
        /// <summary>
        /// Rows to export, with samplelistId, position, name, id and cluster columns;
        /// Insert_SamplelistId writes the new id into this table.
        /// </summary>
        private DataTable dtExport;

        public SamplelistExport(DatabaseData databaseData)
        {
            this.databaseData = databaseData;
        }

        public void Export(in DataTable dt)
        {
            // Working on a copy keeps the later samplelistId stamping out of the caller's table.
            dtExport = dt.Copy();

            frmSamplelistExport frmSamplelistExport = new frmSamplelistExport(this);
            // Show returns without waiting for the form to close.
            frmSamplelistExport.Show();
        }
        public string GetAuthor()
        {
            return author;
        }
        public string GetLocation()
        {
            return location;
        }
        public LocationType GetLocationType()
        {
            return locationType;
        }

        public void SetLocationType(LocationType locationType)
        {
            // Only a real change of type clears the choices; picking the same type again keeps
            // location, author and name.
            if (this.locationType != locationType)
            {
                this.locationType = locationType;
                location = author = samplelistName = string.Empty;
            }
        }


        /// <summary>
        /// Returns true when a location was picked; on cancel the out value is empty, but the
        /// stored location keeps its former value.
        /// </summary>
        public bool SelectLocation(out string location)
        {
            location = string.Empty;

            if (locationType == LocationType.Drive)
            {
                if (Select_FilePath(out string filePath))
                {
                    location = this.location = filePath;

                    // For Drive the source path is the chosen file for now; ExportToDrive later
                    // points it at the decrypted temp copy.
                    DatabaseManager.IsLocalDatabase = true;
                    DatabaseManager.SQLiteSourcePath = location;
                }
            }
            else if (locationType == LocationType.prepASH)
            {
                if (PrepASH.Select("Select prepASH"))
                {
                    location = this.location = PrepASH.Name;
                    // A new prepASH clears author and name, so both are chosen again for it.
                    author = samplelistName = string.Empty;

                    DatabaseManager.IsLocalDatabase = false;
                }
            }

            return location != string.Empty;
        }

        public void SetSamplelistName(string name)
        {
            samplelistName = name;
        }

        public string GetSamplelistName()
        {
            return samplelistName;
        }

        public void SetAuthor(in string author)
        {
            this.author = author;
        }

        /// <summary>
        /// Returns true whenever an author is stored, so a cancelled or failed pick still succeeds
        /// if an earlier author exists.
        /// </summary>
        public bool SelectAuthor(in string actualAuthor)
        {
            // The flag is set first, so the user lookup runs against the chosen target's database.
            DatabaseManager.IsLocalDatabase = locationType == LocationType.Drive;
            try
            {
                User user = new User(databaseData);
                if (user.Select(in actualAuthor, out var authorText))
                {
                    author = authorText;
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while selecting user for samplelist export.");
            }

            return author != string.Empty;
        }

        /// <summary>
        /// Any type other than prepASH takes the drive path. This needs Export to have filled
        /// dtExport and, for Drive, a location from SelectLocation.
        /// </summary>
        public bool ExportSamplelist()
        {
            bool succ;

            if (locationType == LocationType.prepASH)
            {
                succ = ExportToPrepASH();
            }
            else
            {
                succ = ExportToDrive();
            }

            return succ;
        }

        private bool ExportToPrepASH()
        {
            DatabaseManager.IsLocalDatabase = false;
            // The information row and the sample rows are kept only together: a row that fails
            // takes back those before it, so no incomplete list blocks the name. (ExportToDrive
            // writes its file only after a complete export.)
            using (TransactionScope transactionScope = new TransactionScope())
            {
                bool succ = Export();
                if (succ)
                {
                    transactionScope.Complete();
                }
                return succ;
            }
        }

        /// <summary>
        /// Works on a decrypted temp copy of the file. An existing file is decrypted into it, while
        /// a missing one starts as a fresh database with both tables. After a successful export the
        /// temp copy is encrypted over the chosen path.
        /// </summary>
        private bool ExportToDrive()
        {
            // Set file path
            string encryptedFilePath = this.location;

            // Set Decrypted filePath
            Get_TempFilePath(out string decryptedFilePath);

            // Set Location to Decrypted filePath
            DatabaseManager.IsLocalDatabase = true;
            DatabaseManager.SQLiteSourcePath = decryptedFilePath;

            if (File.Exists(encryptedFilePath))
            {
                //Decrypt existing file
                Decrypt_File(in encryptedFilePath, in decryptedFilePath);
            }
            else
            {
                //Create new database
                Create_Table_Samplelist_In_Database();
                Create_Table_Samplelistinformation_In_Database();
            }

            // Check if already existing
            if (Is_Samplelist_Existing(in samplelistName))
            {
                // A duplicate name returns without the warning below, because
                // Is_Samplelist_Existing has already shown its own message.
                return false;
            }

            // With &&, Encrypt_File runs only after Export succeeds; either failure gets the same
            // warning.
            if (Export() && Encrypt_File(in decryptedFilePath, in encryptedFilePath))
            {
                return true;
            }
            else
            {
                MessageBox.Show("Export failed!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Builds &lt;temp&gt;\&lt;entry assembly name&gt;\export_samplelist.db and creates the
        /// folder if needed.
        /// </summary>
        private void Get_TempFilePath(out string tempFilePath)
        {
            tempFilePath = Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly().GetName().Name);

            if (!Directory.Exists(tempFilePath))
            {
                Directory.CreateDirectory(tempFilePath);
            }

            tempFilePath = Path.Combine(tempFilePath, "export_samplelist.db");
            // Removes any file left from an earlier export, so the copy starts empty or holds only
            // what Decrypt_File writes; File.Delete does nothing when the file is missing.
            File.Delete(tempFilePath);
        }

        private bool Encrypt_File(in string decryptedFilePath, in string encryptedFilePath)
        {
            CryptoHandler cryptoHandler = new CryptoHandler();
            return cryptoHandler.CreateEncryptedFile(in decryptedFilePath, in encryptedFilePath);
        }

        private bool Decrypt_File(in string encryptedFilePath, in string decryptedFilePath)
        {
            CryptoHandler cryptoHandler = new CryptoHandler();
            return cryptoHandler.CreateDecryptedFile(in encryptedFilePath, in decryptedFilePath);
        }

        /// <summary>
        /// Returns false on a duplicate name or on any failed insert.
        /// </summary>
        private bool Export()
        {
            if (Is_Samplelist_Existing(in samplelistName)) { return false; }

            DataTable dtSamplelistinformation = Create_DtSamplelistinformation(in samplelistName, in author, out string samplelistId);
            DataTable dtSamplelist = Insert_SamplelistId(in dtExport, in samplelistId);

            return InsertIntoDatabase(in dtSamplelistinformation, in dtSamplelist);
        }

        /// <summary>
        /// A failed check counts as existing. isExisting starts true, and only a lookup that runs
        /// without exception and finds no match sets it false, so errors block the export.
        /// </summary>
        private bool Is_Samplelist_Existing(in string name)
        {
            bool isExisting = true;

            try
            {
                if (Is_Samplelistname_Existing_In_Database(name))
                {
                    MessageBox.Show($"A sample list '{name}' already exists!", "Save sample list", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    isExisting = false;
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while checking if samplelist exists.");
            }

            return isExisting;
        }

        private DataTable Create_DtSamplelistinformation(in string samplelistName, in string author, out string samplelistId)
        {
            // status 1 is the value the import's selection keeps.
            int status = 1;

            // Unix time in whole seconds, cast to int.
            int creationDate = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            string macAddress = NetworkTools.GetPhysicalAddressString();

            // The parts are joined with no separator: name "Run1" and author "QC" give
            // <mac>Run1<seconds>QC. The same name and author from the same machine within the same
            // second therefore give the same id, and the primary key on samplelistId rejects the
            // second insert.
            string idBasis = macAddress + samplelistName + creationDate.ToString() + author;

            samplelistId = HashTools.CreateMD5(idBasis);

            DataTable dtSamplelistinformation = new DataTable();

            dtSamplelistinformation.Columns.Add("samplelistId", typeof(string));
            dtSamplelistinformation.Columns.Add("macAddress", typeof(string));
            dtSamplelistinformation.Columns.Add("samplelistName", typeof(string));
            dtSamplelistinformation.Columns.Add("creationDate", typeof(int));
            dtSamplelistinformation.Columns.Add("author", typeof(string));
            dtSamplelistinformation.Columns.Add("status", typeof(int));

            dtSamplelistinformation.Rows.Add(samplelistId, macAddress, samplelistName, creationDate, author, status);

            return dtSamplelistinformation;
        }

        /// <summary>
        /// Writes the id into the passed table itself (dtExport) and returns a copy of it; a table
        /// without a samplelistId column throws.
        /// </summary>
        private DataTable Insert_SamplelistId(in DataTable dt, in string samplelistId)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["samplelistId"] = samplelistId;
            }

            return dt.Copy();
        }

        /// <summary>
        /// Both tables must pass DtTools.IsNotEmpty. The information row goes in first, matching
        /// the foreign key from samplelist to samplelistinformation, and &amp;&amp; skips the
        /// sample rows if that insert fails.
        /// </summary>
        private bool InsertIntoDatabase(in DataTable dtSamplelistinformation, in DataTable dtSamplelist)
        {
            if (DtTools.IsNotEmpty(dtSamplelistinformation) && DtTools.IsNotEmpty(dtSamplelist))
            {
                if (Insert_Samplelistinformation_Into_Database(in dtSamplelistinformation) && Insert_Samplelist_Into_Database(in dtSamplelist))
                {
                    return true;
                }
            }
            return false;
        }

        private bool Select_FilePath(out string filePath)
        {
            using SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "Export to Drive",
                Filter = "|*_samplelist.dat",
                OverwritePrompt = false
            };
            // Stays null on cancel; on OK the method returns true, even when the name below gets
            // changed.
            filePath = null;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(saveFileDialog.FileName) || saveFileDialog.FileName.EndsWith("_samplelist.dat", StringComparison.OrdinalIgnoreCase))
                {
                    filePath = saveFileDialog.FileName;
                }
                else
                {
                    // New names get "_samplelist" before the extension, so they match the filter:
                    // "run.dat" becomes "run_samplelist.dat". An existing file, or a name that
                    // already matches, keeps its name.
                    filePath = Path.Combine(Path.GetDirectoryName(saveFileDialog.FileName), Path.GetFileNameWithoutExtension(saveFileDialog.FileName) + "_samplelist" + Path.GetExtension(saveFileDialog.FileName));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares against every name from databaseData.GetDtSamplelistinformation() using exact,
        /// case-sensitive string equality.
        /// </summary>
        private bool Is_Samplelistname_Existing_In_Database(string name)
        {
            DataTable dtSamplelistinformation = databaseData.GetDtSamplelistinformation();

            return dtSamplelistinformation.AsEnumerable().Any(row => row.Field<string>("samplelistName") == name);
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal. Null becomes empty text and every
        /// ' is doubled. For the server database each backslash is doubled too, since MySQL reads
        /// backslash as an escape in string literals. For example, lab's\a becomes lab''s\\a on the
        /// server and lab''s\a in the local file.
        /// </summary>
        private static string Quote(object value)
        {
            string text = Convert.ToString(value) ?? string.Empty;
            if (!DatabaseManager.IsLocalDatabase)
            {
                text = text.Replace("\\", "\\\\");
            }
            return text.Replace("'", "''");
        }

        private bool Insert_Samplelistinformation_Into_Database(in DataTable dt)
        {
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Every value, numbers included, is written as a quoted literal.
                    string query = $"INSERT INTO samplelistinformation (samplelistId, macAddress, samplelistName, creationDate, author, status) VALUES ('{Quote(row["samplelistId"])}', '{Quote(row["macAddress"])}', '{Quote(row["samplelistName"])}', '{Quote(row["creationDate"])}', '{Quote(row["author"])}', '{Quote(row["status"])}')";
                    DatabaseManager.ExecuteNonQuery(in query);
                }
                return true;
            }
            catch (MySqlConnector.MySqlException ex)
            {
                // Error number 1062 gets the short "already exists" message; other MySQL errors
                // and all other exceptions are logged and shown.
                if (ex.Number == 1062)
                {
                    MessageBox.Show("Sample list already exists.");
                }
                else
                {
                    SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while inserting samplelistinformation into database.");
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while inserting samplelistinformation into database.");
            }

            return false;
        }

        private void Create_Table_Samplelistinformation_In_Database()
        {
            // protected is not set by the insert, so it takes its default of 0.
            string query = "CREATE TABLE samplelistinformation (" +
                                    "samplelistId VARCHAR (255) PRIMARY KEY," +
                                    "macAddress TEXT," +
                                    "samplelistName TEXT," +
                                    "creationDate INTEGER," +
                                    "author TEXT," +
                                    "status INTEGER," +
                                    "protected INTEGER DEFAULT (0)" +
                                ");";

            SQLiteAccess.ExecuteNonQuery(in query);
        }

        /// <summary>
        /// Inserts one statement per row. An exception stops at that row, and the earlier rows stay
        /// unless an uncompleted TransactionScope surrounds the call, as in ExportToPrepASH.
        /// </summary>
        private bool Insert_Samplelist_Into_Database(in DataTable dt)
        {
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    string query = $"INSERT INTO samplelist (samplelistId, position, name, id, cluster) VALUES ('{Quote(row["samplelistId"])}', '{Quote(row["position"])}', '{Quote(row["name"])}', '{Quote(row["id"])}', '{Quote(row["cluster"])}')";
                    DatabaseManager.ExecuteNonQuery(in query);
                }
                return true;
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while inserting samplelist into database.");
            }

            return false;
        }

        public void Create_Table_Samplelist_In_Database()
        {
            // The composite key allows each position once per sample list, and ON DELETE CASCADE
            // ties a list's rows to its information row.
            string query = "CREATE TABLE samplelist (" +
                                "samplelistId VARCHAR (255)," +
                                "position INTEGER," +
                                "name TEXT," +
                                "id TEXT," +
                                "cluster TEXT," +
                                "PRIMARY KEY (samplelistId, position)," +
                                "FOREIGN KEY (samplelistId) REFERENCES samplelistinformation (samplelistId) ON DELETE CASCADE" +
                            ");";

            SQLiteAccess.ExecuteNonQuery(in query);
        }
    }
}
