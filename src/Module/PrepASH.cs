/*
 * Keeps the selected prepASH system's address and name as shared static state, reads its serial
 * number and software version through DatabaseManager, and rates a version string against a
 * minimum. Both read methods store the given address in IP before querying, and they return an
 * empty string when no row comes back. Select and SelectAndLoadData open frmSelectPrepASH, which
 * writes IP and Name back through callbacks.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace prepDATA20.Module
{
    /// <summary>
    /// Connection to prepASH
    /// </summary>
    internal static class PrepASH
    {
        /// <summary>IP address of prepASH system</summary>
        public static string IP { get; set; }

        /// <summary>name of prepASH system</summary>
        public static string Name { get; set; }

        public static string GetSerialNumber(in string ip)
        {
            string prepashSerialNr = "";
            // IP keeps this address even when the query below fails.
            IP = ip;
            try
            {
                DataTable dt = new DataTable();
                string query = "info";
                // Whether an "info" table exists decides the source: its serialNumber column, or
                // else the first row of measurementinformation.
                if (DatabaseManager.CheckIfTableExists(in query))
                {
                    query = "SELECT serialNumber FROM info";
                    dt = DatabaseManager.Get_DataTable(in query);
                }
                else
                {
                    query = "SELECT prepashSerialnr FROM methodsampleresult.measurementinformation LIMIT 1";
                    dt = DatabaseManager.Get_DataTable(in query);
                }
                // Only the first column of the first row is used.
                prepashSerialNr = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
            }
            catch (MySqlConnector.MySqlException ex)
            {
                // Only MySqlException is caught; other exceptions reach the caller.
                SessionLogger.LogError(ex, "An error occurred while reading the prepASH software version.");
            }
            return prepashSerialNr;
        }

        public static string GetSoftwareVersion(in string ip)
        {
            IP = ip;
            string SoftwareVersion = string.Empty;
            try
            {
                // Sorting by nr descending with LIMIT 1 takes the row with the highest nr.
                string query = "SELECT terminalSoftwareVersion FROM methodsampleresult.history_firmwareupdate ORDER BY nr DESC LIMIT 1;";
                DataTable dt = DatabaseManager.Get_DataTable(in query);
                SoftwareVersion = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : string.Empty;
            }
            catch (MySqlConnector.MySqlException ex)
            {
                SessionLogger.LogError(ex, "An error occurred while reading the prepASH software version.");
            }
            return SoftwareVersion;
        }

        public static string CheckSoftwareVersion(string firmwareVersion)
        {
            string status = string.Empty;
            if (string.IsNullOrWhiteSpace(firmwareVersion))
            {
                return status;
            }

            string[] parts = firmwareVersion.Trim().Split('.');
            if (parts.Length < 3)
            {
                return status;
            }

            // A non-numeric part, as in "1.x.2", makes parsing fail and returns the empty status.
            bool valid = System.Version.TryParse($"{parts[0]}.{parts[1]}.{parts[2]}", out System.Version reported);
            if (!valid)
            {
                return status;
            }

            System.Version minimalRequired = new System.Version(1, 3, 1);
            // Components compare as numbers: 1.3.0 gives "Update needed", while 1.3.1 and 1.10.0
            // give "OK".
            if (reported < minimalRequired)
            {
                return "Update needed";
            }

            return "OK";
        }

        public static bool Select(string title)
        {
            // The dialog reports the chosen address and name through these callbacks, and null
            // means no load action.
            frmSelectPrepASH f = new frmSelectPrepASH(
                                        title,
                                        (ip) => IP = ip,
                                        (name) => Name = name,
                                        null);
            return f.ShowDialog() == DialogResult.OK;
        }

        public static bool SelectAndLoadData(string title, System.Action LoadData)
        {
            // LoadData is handed to the dialog, which decides when it runs.
            frmSelectPrepASH f = new frmSelectPrepASH(
                                        title,
                                        (ip) => IP = ip,
                                        (name) => Name = name,
                                        LoadData);
            return f.ShowDialog() == DialogResult.OK;
        }

        public static bool IsReachable(string ipAddress)
        {
            try
            {
                return MySqlAccess.HasConnection(ipAddress);
            }
            catch
            {
                // Any exception from the connection check counts as unreachable.
                return false;
            }
        }
    }
}
