/*
 * Lets the user pick a sample list from the prepASH database or from an encrypted file, and
 * returns its rows. Import opens the import form modally with this object and, on OK, hands back a
 * copy of dtSamplelist. The expected order is to choose a location (SetLocationType,
 * SelectLocation), then call SelectSamplelist, then ImportSamplelist. SelectSamplelist points
 * DatabaseManager at the server or at a decrypted copy of the file and stores the chosen id, and
 * ImportSamplelist then loads the rows for that id. The stored location type, file path and id
 * carry state between these calls.
 */
using prepDATA20.Tools.SamplelistEditor.Forms;
using prepDATA20.Utility;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20.Module.Tools.SamplelistEditor
{
    public class SamplelistImport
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
        private string filePath = string.Empty;
        /// <summary>
        /// Set only after a file decrypts; it prefills the next file dialog's name and folder.
        /// </summary>
        private string lastFilePath = string.Empty;
        private string samplelistName = string.Empty;
        private string samplelistId = string.Empty;
        private DatabaseData databaseData;
        private DataTable dtSamplelist;

        public SamplelistImport(DatabaseData databaseData)
        {
            this.databaseData = databaseData;
        }

        public bool Import(out DataTable dt)
        {
            dt = new DataTable();

            using frmSamplelistImport frmImport = new frmSamplelistImport(this);
            if (frmImport.ShowDialog() == DialogResult.OK)
            {
                dt = dtSamplelist.Copy();
            }

            // False when the form is cancelled (empty table) or when the list had no rows.
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Needs samplelistId from SelectSamplelist; the rows come from whichever database
        /// SelectSamplelist last selected.
        /// </summary>
        public bool ImportSamplelist()
        {
            bool succ = false;

            if (samplelistId != string.Empty)
            {
                dtSamplelist = Get_DtSamplelist(samplelistId);
                succ = dtSamplelist.Rows.Count > 0;
            }
            return succ;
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
            if (this.locationType != locationType)
            {
                this.locationType = locationType;
                // Only a real change of type clears location and name.
                location = samplelistName = string.Empty;
            }
        }

        public void SelectLocation()
        {
            // The location field is passed as the out argument, so each helper writes it directly.
            location = samplelistName = string.Empty;

            if (locationType == LocationType.prepASH)
            {
                SelectPrepASH(out location);
            }
            else if (locationType == LocationType.Drive)
            {
                SelectDrive(out location);
            }
        }

        private bool SelectPrepASH(out string prepASH)
        {
            prepASH = string.Empty;
            // Clearing filePath makes OpenFilePath refuse until a file is picked again.
            filePath = string.Empty;

            try
            {
                if (PrepASH.Select("Select prepASH"))
                {
                    prepASH = location = PrepASH.Name;
                    locationType = LocationType.prepASH;
                }

                return prepASH != string.Empty;
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while selecting the prepASH.");
                return false;
            }
        }

        /// <summary>
        /// On cancel, this.filePath keeps the former file. Because the out argument is the location
        /// field, location is set back to that file, or to empty if none was ever picked.
        /// </summary>
        private bool SelectDrive(out string filePath)
        {
            using OpenFileDialog openFileDialog = new OpenFileDialog
            {
                FileName = System.IO.Path.GetFileName(lastFilePath),
                Title = "Select File",
                Filter = "|*_samplelist.dat"
            };
            if (lastFilePath != string.Empty)
            {
                openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(lastFilePath);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.filePath = location = openFileDialog.FileName;
                locationType = LocationType.Drive;
            }

            filePath = this.filePath;

            return filePath != string.Empty;
        }

        public string GetSamplelistName()
        {
            return samplelistName;
        }

        /// <summary>
        /// Drive needs the file decrypted first; a failed open returns false before any selection
        /// is shown.
        /// </summary>
        public bool SelectSamplelist(out string samplelistName)
        {
            samplelistName = string.Empty;

            if (locationType == LocationType.Drive)
            {
                DatabaseManager.IsLocalDatabase = true;
                if (!OpenFilePath())
                {
                    return false;
                }
            }
            else
            {
                DatabaseManager.IsLocalDatabase = false;
            }

            if (GetSelectedSamplelist())
            {
                samplelistName = this.samplelistName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// CryptoHandler decrypts into a file named import_samplelist.db and returns its path; only
        /// after that are lastFilePath and the SQLite source updated.
        /// </summary>
        private bool OpenFilePath()
        {
            if (filePath == string.Empty) { return false; }

            CryptoHandler cryptoHandler = new CryptoHandler();

            // Set Encrypted filePath
            string encryptedFilePath = filePath;

            // Set Decrypted filePath
            string filename = "import_samplelist.db";

            if (cryptoHandler.CreateDecryptedFile(in encryptedFilePath, in filename, out var decryptedFilePath))
            {
                // Set lastFilePath
                lastFilePath = filePath;

                // Set Location to Decrypted filePath
                DatabaseManager.IsLocalDatabase = true;
                DatabaseManager.SQLiteSourcePath = decryptedFilePath;

                return true;
            }
            return false;
        }

        private bool GetSelectedSamplelist()
        {
            DataTable dtSelection = Get_Selection();

            string caption = "Select Sample List to Import";
            using frmSelectSamplelist frm = new frmSelectSamplelist(in dtSelection, in caption);

            // Show Form
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // samplelistId is kept for ImportSamplelist, and the name is looked up again from
                // the database.
                samplelistId = frm.ReturnValueSamplelistId;
                samplelistName = Get_SamplelistName(samplelistId);

                return true;
            }

            return false;
        }

        private DataTable Get_Selection()
        {
            DataTable dtSamplelistinformation = Get_DtSelection();

            dtSamplelistinformation.TableName = "dtSelection";

            return dtSamplelistinformation;
        }

        /// <summary>
        /// Returns the name of the first row with status 1, or null when none matches. The status
        /// column must come back as a 64-bit integer, which Field&lt;long&gt; needs.
        /// </summary>
        private string Get_SamplelistName(string samplelistID)
        {
            DataTable dt = databaseData.GetDtSamplelistinformation(samplelistID);

            return dt.AsEnumerable()
                            .Where(row => row.Field<long>("status") == 1)
                            .Select(row => row.Field<string>("samplelistName"))
                            .FirstOrDefault();
        }

        private DataTable Get_DtSelection()
        {
            DataTable dtSamplelistinformation = new DataTable();

            if (locationType == LocationType.Drive)
            {
                // Filter unfinished samplelists. The rows are copied into a table with the
                // columns, so no active list gives an empty selection.
                DataTable dtAll = databaseData.GetDtSamplelistinformation();
                dtSamplelistinformation = dtAll.Clone();
                dtAll.AsEnumerable()
                       .Where(row => row.Field<long>("status") == 1)
                       .CopyToDataTable(dtSamplelistinformation, LoadOption.OverwriteChanges);

                // Parse creationDate to local DateTime
                DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dtSamplelistinformation, true);
            }
            else
            {
                // For user SERVICE, isProduction is false, so PRODUCTION-authored lists are
                // dropped, and isService keeps only SERVICE-authored ones. Any other user sees
                // lists by neither.
                bool isProduction = databaseData.GetUser() == "PRODUCTION";
                bool isService = databaseData.GetUser() == "SERVICE";

                // Filter unfinished and PRODUCTION/SERVICE samplelists, into a table with the
                // columns as above.
                DataTable dtAll = databaseData.GetDtSamplelistinformation();
                dtSamplelistinformation = dtAll.Clone();
                dtAll.AsEnumerable()
                       .Where(row => row.Field<long>("status") == 1)
                       .Where(row => isProduction ? (row.Field<string>("author") == "PRODUCTION") : (row.Field<string>("author") != "PRODUCTION"))
                       .Where(row => isService ? (row.Field<string>("author") == "SERVICE") : (row.Field<string>("author") != "SERVICE"))
                       .CopyToDataTable(dtSamplelistinformation, LoadOption.OverwriteChanges);

                // Parse creationDate to local DateTime
                DtTools.Convert_UnixSeconds_To_LocalDateTime(ref dtSamplelistinformation, true);
            }

            return dtSamplelistinformation;
        }

        /// <summary>
        /// Called only by ImportSamplelist, after SelectSamplelist has set the database flag.
        /// </summary>
        private DataTable Get_DtSamplelist(string samplelistId)
        {
            return databaseData.GetDtSamplelist(samplelistId);
        }
    }
}
