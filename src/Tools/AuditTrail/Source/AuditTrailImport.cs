/*
 * Chooses an audit trail source, either a prepASH device or an encrypted *_audit.dat file, and
 * loads its tables for display and for export. The caller sets the type with SetLocationType,
 * picks a source with SelectLocation, then calls Select. For a file, Select decrypts it and points
 * the shared static DatabaseManager settings at the decrypted SQLite copy; for a device, it turns
 * the local database off. GetDtInfo and GetDtAuditTrail then read through DatabaseData, and
 * GetDtExport returns the copy kept by the last GetDtAuditTrail call.
 */
namespace prepDATA20.Tools.AuditTrail.Source
{
    using DevExpress.XtraEditors;
    using prepDATA20.Module;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Timers;
    using System.Windows.Forms;
    using Microsoft.Extensions.Logging;

    public class AuditTrailImport
    {
        public enum LocationType
        {
            prepASH,
            Drive,
        };
        /// <summary>
        /// Set only after a file decrypts successfully; the next open dialog starts in its folder
        /// with its name preselected.
        /// </summary>
        private string lastFilePath = string.Empty;
        private string location = string.Empty;
        private string filePath = string.Empty;
        public string deviceName { get; set; } = string.Empty;
        /// <summary>
        /// Holds the device IP for a prepASH or the bare file name for a drive, and becomes the
        /// text that GetDtInfo returns.
        /// </summary>
        private string ipOrFilename { get; set; } = string.Empty;

        private LocationType locationType;
        private DataTable dtExport;        

        /// <summary>
        /// Selects Audittrail data table based on the chosen method. If the location type is not a prepASH, it decrypts 
        /// the selected file into a local database.
        /// </summary>
        public bool Select()
        {
            if (locationType == LocationType.Drive)
            {
                if (!SelectLocalDatabase())
                {
                    return false;
                }
            }
            else
            {
                // Only the flag changes; SQLiteSourcePath keeps whatever a previous file import
                // left there.
                DatabaseManager.IsLocalDatabase = false;
            }

            return true;
        }
        private bool SelectLocalDatabase()
        {
            // Empty when no file was chosen or the dialog was cancelled, because SelectLocation
            // clears it first.
            if (filePath == string.Empty)
            {
                return false;
            }

            CryptoHandler cryptoHandler = new CryptoHandler();

            string encryptedFilePath = filePath;
            // Only a name is passed in; the path actually used is the one CreateDecryptedFile
            // reports in _outputPath.
            string decryptedFilePath = "import_audit.db";

            bool success = cryptoHandler.CreateDecryptedFile(in encryptedFilePath, in decryptedFilePath, out string _outputPath);

            if (success)
            {
                lastFilePath = filePath;

                DatabaseManager.IsLocalDatabase = true;
                // The settings stay pointed at the decrypted file after this method returns, until
                // another selection changes them.
                DatabaseManager.SQLiteSourcePath = _outputPath;

                return true;
            }

            return false;
        }

        public string GetDtInfo(ref DatabaseData databaseData)
        {
            string sourceInfo = ipOrFilename;

            DataTable dt = databaseData.GetDtInfo();
            if (dt?.Rows.Count > 0)
            {
                // The first cell of the first info row is the serial number an export writes, so
                // 42 gives "PREPASH0000042". If it does not parse, deviceName keeps its earlier
                // value.
                if (int.TryParse(dt.Rows[0][0]?.ToString()?.Trim(),  out int nr))
                {
                    deviceName = string.Format("PREPASH{0:0000000}", nr);
                }
            }

            if (deviceName != string.Empty)
            {
                // For example "PREPASH0000042 (plant_audit.dat)"; with no device name only the IP
                // or file name is returned.
                sourceInfo = deviceName + " (" + sourceInfo + ")";
            }
            return sourceInfo;
        }

        public DataTable GetDtAuditTrail(ref DatabaseData databaseData)
        {
            // get table
            DataTable dt = databaseData.GetDtAudittrail();

            // prepare and return export
            dtExport = dt.Copy();

            //-------------------------------------------------------
            // prepare and return printing

            // remove "nr" audit Trail column
            dt.Columns.Remove("nr");

            // convert entry column to Int because sorting is advanced done in int (9999 to 10000 descending sorting)
            ConvertEntryColumnToIntIfString(dt);

            // sorting Descending
            dt.DefaultView.Sort = "entry DESC";
            // ToTable copies the rows in sorted order, so callers get them sorted without relying
            // on the view.
            dt = dt.DefaultView.ToTable();

            return dt;
        }

        /// <summary>
        /// Gets the export table.
        /// </summary>
        public DataTable GetDtExport()
        {
            return dtExport;
        }

        private void ConvertEntryColumnToIntIfString(DataTable table)
        {
            // Returns with no change for a null table, a table without an entry column, or an
            // entry column that is already not text.
            if (table?.Columns["entry"]?.DataType != typeof(string))
            {
                return;
            }

            DataColumn originalEntryCol = table.Columns["entry"];
            int ordinal = originalEntryCol.Ordinal;

            DataColumn newEntryCol = table.Columns.Add("entry_int", typeof(int));

            foreach (DataRow row in table.Rows)
            {
                if (int.TryParse(row["entry"]?.ToString()?.Trim(), out int nr))
                {
                    row[newEntryCol] = nr;
                }                
            }

            // The text column must go first so that its name is free for the renamed int column.
            table.Columns.Remove(originalEntryCol);
            newEntryCol.ColumnName = "entry";
            // Restores the column's old position so the displayed column order does not change.
            newEntryCol.SetOrdinal(ordinal);
        }

        public string GetLocation()
        {
            return this.location;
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
                // Clears the shown location so one picked for the other type is not kept.
                this.location = string.Empty;
            }
        }
        public void SelectLocation()
        {
            // Both are cleared first, so a cancelled dialog leaves no selection and Select then
            // returns false for a drive.
            location = string.Empty;

            filePath = string.Empty;

            if (locationType == LocationType.prepASH)
            {
                SelectPrepASH(out location);
                return;
            }
            else if (locationType == LocationType.Drive)
            {
                SelectDrive(out location);
            }
        }
        private bool SelectPrepASH(out string prepASH)
        {
            prepASH = string.Empty;

            try
            {
                if (PrepASH.Select("Select prepASH"))
                {
                    prepASH = this.location = PrepASH.Name;

                    deviceName = PrepASH.Name;
                    ipOrFilename = PrepASH.IP;
                    
                    locationType = LocationType.prepASH;
                }

                // Succeeds only when a device name was obtained.
                return prepASH != string.Empty;
            }
            catch (Exception ex)
            {
                // On an exception the location stays empty.
                SessionLogger.LogError(ex, "An error occurred while selecting the prepASH.");
                return false;
            }
        }
        private bool SelectDrive(out string filePath)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            if (lastFilePath != string.Empty)
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(lastFilePath);
            }

            // The name is empty when no file was imported before.
            openFileDialog.FileName = Path.GetFileName(this.lastFilePath);
            openFileDialog.Title = "Select File";
            openFileDialog.Filter = "|*_audit.dat";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The out parameter named filePath hides the field here, so the field is written
                // through this.
                this.filePath = this.location = openFileDialog.FileName;                

                locationType = LocationType.Drive;

                // Cleared so that GetDtInfo takes the device name from the file's info table.
                deviceName = "";
                ipOrFilename = Path.GetFileName(this.filePath);                
            }
            openFileDialog.Dispose();

            // Copies the field into the out parameter; after a cancel it is still empty from
            // SelectLocation.
            filePath = this.filePath;

            return filePath != string.Empty;
        }
    }
}
