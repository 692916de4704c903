namespace prepDATA20.Tools.AuditTrail.Source
{
    using DevExpress.XtraEditors;
    using prepDATA20.Module;
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Class responsible for selecting and exporting audit trail data.
    /// </summary>
    public class AuditTrailExport
    {
        /// <summary>
        /// Exports the audit trail to an external drive.
        /// </summary>
        /// <param name="dtExportData">Represents a table of audit trail data to be exported.</param>
        /// <param name="deviceName">Name of the device as string.</param>
        public void ExportAuditTrail(DataTable dtExportData, string deviceName)
        {
            // Held in a field because the insert step reads the rows from here rather than from a
            // parameter.
            this.dtExportData = dtExportData;
            // Select_FilePath must have set filePath before this call; ExportToDrive reads it and
            // does not check for null.
            GetId(deviceName);
            ExportToDrive();
        }

        /// <summary>
        /// Extracts the value for device number from the device name.
        /// </summary>
        private void GetId(string deviceName)
        {
            // Every digit in the name is joined into one number. For example, "PREPASH0000123"
            // gives 123 and "A1B2" gives 12. If there are no digits or the number is too large for
            // an int, id keeps its earlier value (0 at first).
            if (int.TryParse(new string(deviceName.Where(char.IsDigit).ToArray()), out int number))
            {
                id = number;
            }
        }

        /// <summary>
        /// Selects a file path using a SaveFileDialog for exporting the Audit Trail data.
        /// </summary>
        public bool Select_FilePath()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "Export to Drive",
                Filter = "|*_audit.dat",
                OverwritePrompt = true
            };

            // Cleared first, so a cancelled dialog leaves no path from an earlier selection.
            filePath = null;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Check if the selected file exists
                if (File.Exists(saveFileDialog.FileName))
                {
                    // An existing file was already confirmed through OverwritePrompt and is used
                    // unchanged, without adding a suffix.
                    filePath = saveFileDialog.FileName;
                }
                else
                {
                    // Create the file path for the new file
                    string directory = Path.GetDirectoryName(saveFileDialog.FileName);
                    // A new name gets "_audit" before its extension unless it ends with it already,
                    // so "report.dat" becomes "report_audit.dat". This matches the "*_audit.dat"
                    // filter that the import dialog uses.
                    string outputFilename = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                    outputFilename = (outputFilename.EndsWith("_audit") ? outputFilename : outputFilename + "_audit") + Path.GetExtension(saveFileDialog.FileName);
                    filePath = Path.Combine(directory, outputFilename);

                    // The dialog asked only about the name as typed, so an existing file with the
                    // suffix is confirmed here.
                    if (File.Exists(filePath) && MessageBox.Show(outputFilename + " already exists.\nDo you want to replace it?", saveFileDialog.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        filePath = null;
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the process of save an audit trail as encrypted export to selected drive.
        /// </summary>
        private void ExportToDrive()
        {
            string encryptedFilePath = filePath;

            Get_TempFilePath(out string decryptedFilePath);

            // The shared static settings point at the temp file only while the export runs; the
            // finally below sets them back to the source that was in use before.
            bool isLocalDatabase = DatabaseManager.IsLocalDatabase;
            string sqliteSourcePath = DatabaseManager.SQLiteSourcePath;
            DatabaseManager.IsLocalDatabase = true;
            DatabaseManager.SQLiteSourcePath = decryptedFilePath;

            try
            {
                // The info table is created and filled before the log table. Encryption runs only
                // after both are written. If an insert throws, Encrypt_File is never reached and the
                // target file is not written.
                Create_AudittrailInfo_DbTable();
                Insert_AudittrailInfo_DbTable();

                Create_Audittrail_DbTable();
                Insert_Audittrail_DbTable();

                // A failed encryption wrote no file, so the export must not end as a success.
                if (!Encrypt_File(decryptedFilePath, encryptedFilePath))
                {
                    throw new IOException("The audit trail could not be written to " + encryptedFilePath + ".");
                }
            }
            finally
            {
                DatabaseManager.IsLocalDatabase = isLocalDatabase;
                DatabaseManager.SQLiteSourcePath = sqliteSourcePath;
            }
        }
        
        /// <summary>
        /// Determines a temporary file path for exporting audit trail data as a SQLite database file.
        /// </summary>
        /// <param name="tempFilePath">Represents the temporary file path for the export, using application name as subfolder and export_audittrail.db as filename.</param>
        private void Get_TempFilePath(out string tempFilePath)
        {
            tempFilePath = Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly().GetName().Name);

            if (!Directory.Exists(tempFilePath))
            {
                Directory.CreateDirectory(tempFilePath);
            }

            tempFilePath = Path.Combine(tempFilePath, "export_audittrail.db");
            // This removes a database left by an earlier export. The CREATE TABLE statements below
            // have no IF NOT EXISTS and would fail on an existing file.
            File.Delete(tempFilePath);
        }

        /// <summary>
        /// Encrypts the SQLite database file at the source path and saves the encrypted data to the target file path.
        /// </summary>
        /// <param name="decryptedFilePath">Represents the file path of the database file that needs to be encrypted.</param>
        /// <param name="encryptedFilePath">Represents the file path where encrypted data is to be saved.</param>
        private bool Encrypt_File(in string decryptedFilePath, in string encryptedFilePath)
        {
            CryptoHandler cryptoHandler = new CryptoHandler();
            return cryptoHandler.CreateEncryptedFile(decryptedFilePath, encryptedFilePath);
        }

        /// <summary>
        /// Performs a batch insert of rows from a DataTable into the local SQLite database named log_audittrail.
        /// </summary>
        /// <remarks>Assumes that database table was created before and is empty.
        /// Uses optimized SQLite settings for faster bulk inserts. Ensures data consistency by committing the 
        /// transaction only if all rows are successfully inserted; otherwise, it rolls back the transaction.
        /// </remarks>
        private void Insert_Audittrail_DbTable()
        {
            int totalRows = dtExportData.Rows.Count;

            using (SQLiteConnection sqliteConnection = SQLiteAccess.GetSQLiteConnection())
            {
                // Optimize settings for bulk insert
                using (SQLiteCommand commandOptimizeSettings = new SQLiteCommand("PRAGMA journal_mode = MEMORY; PRAGMA synchronous = OFF; PRAGMA cache_size = -20000;", sqliteConnection))
                {
                    commandOptimizeSettings.ExecuteNonQuery();
                }

                using (SQLiteTransaction sqliteTransaction = sqliteConnection.BeginTransaction())
                {
                    try
                    {
                        // Each row binds 4 parameters, so one statement carries up to 2000.
                        // Raising this value raises the count against SQLite's per-statement
                        // parameter limit.
                        const int chunkSize = 500; // adjust chunk size for optimal performance

                        for (int i = 0; i < totalRows; i += chunkSize)
                        {
                            // For example, 1234 rows run as chunks of 500, 500 and 234. An empty
                            // table runs no insert and commits nothing.
                            int rowsInChunk = Math.Min(chunkSize, totalRows - i);

                            StringBuilder sqliteCommandBuilder = new StringBuilder("INSERT INTO log_audittrail (nr, entry, datetime, msg) VALUES ");

                            for (int j = 0; j < rowsInChunk; j++)
                            {
                                if (j > 0)
                                {
                                    sqliteCommandBuilder.Append(",");
                                }

                                sqliteCommandBuilder.Append("(@nr").Append(j)
                                           .Append(",@entry").Append(j)
                                           .Append(",@dt").Append(j)
                                           .Append(",@msg").Append(j)
                                           .Append(")");
                            }

                            // Parameter names restart at 0 in each chunk, which works only because
                            // every chunk gets its own command.
                            using (SQLiteCommand command = new SQLiteCommand(sqliteCommandBuilder.ToString(), sqliteConnection, sqliteTransaction))
                            {
                                for (int j = 0; j < rowsInChunk; j++)
                                {
                                    int currentIndex = i + j;
                                    DataRow row = dtExportData.Rows[currentIndex];

                                    command.Parameters.AddWithValue("@nr" + j, row["nr"] ?? DBNull.Value);
                                    command.Parameters.AddWithValue("@entry" + j, row["entry"] ?? DBNull.Value);
                                    command.Parameters.AddWithValue("@dt" + j, row["datetime"] ?? DBNull.Value);
                                    command.Parameters.AddWithValue("@msg" + j, row["msg"] ?? DBNull.Value);
                                }

                                command.ExecuteNonQuery();
                            }
                        }

                        // Commit the transaction if all inserts are successful.
                        sqliteTransaction.Commit();
                    }
                    catch
                    {
                        // A duplicate "entry" value breaks the primary key and lands here. The
                        // whole export is undone, and the rethrow stops the export before
                        // encryption.
                        sqliteTransaction.Rollback();
                        throw;
                    }
                }

                sqliteConnection.Close();
            }
        }

        /// <summary>
        /// Inserts audit trail instance values, system id and serial number.
        /// </summary>
        private void Insert_AudittrailInfo_DbTable()
        {
            using (SQLiteConnection sqliteConnection = SQLiteAccess.GetSQLiteConnection())
            {
                string insertCommand = "INSERT INTO info (id, serialNumber) VALUES (@id, @serialNumber)";

                using (SQLiteCommand command = new SQLiteCommand(insertCommand, sqliteConnection))
                {
                    // This is a single fixed row. The table is freshly created, so the key cannot
                    // collide.
                    command.Parameters.AddWithValue("@id", "1");
                    // Leading zeros of the device number are not kept: "PREPASH0000123" is stored
                    // as "123".
                    command.Parameters.AddWithValue("@serialNumber", id.ToString());
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Executes an SQL command to create table info for storing audit trail instance values, system id and serial number.
        /// </summary>
        private void Create_AudittrailInfo_DbTable()
        {
            string createDb_audittrail_systeminfo = @"CREATE TABLE info (
                                                            id INTEGER PRIMARY KEY,
                                                            serialNumber TEXT
                                                        );";

            SQLiteAccess.ExecuteNonQuery(createDb_audittrail_systeminfo);
        }

        /// <summary>
        /// Executes an SQL command to create table log_audittrail for storing audit trail values.
        /// </summary>
        public void Create_Audittrail_DbTable()
        {
            // Because "entry" is stored as TEXT, the import converts it to int before sorting.
            string createDb_command = @"CREATE TABLE log_audittrail (
                                                nr TEXT,
                                                entry TEXT PRIMARY KEY,
                                                datetime TEXT,
                                                msg TEXT
                                            );";

            SQLiteAccess.ExecuteNonQuery(createDb_command);
        }

        // =============================
        // FIELDS        
        // =============================
        private string filePath;

        private int id;

        private DataTable dtExportData;        
    }
}
