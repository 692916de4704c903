/*
 * Reads tables from the application's database through DatabaseManager.Get_DataTable and keeps the
 * last result of most ID-filtered queries in one private field per table. Each cached getter
 * reloads only when its cache is empty or the first cached row belongs to a different ID. It then
 * hands out a Copy, so callers can modify what they receive without touching the cache. Unfiltered
 * getters query the database on every call. Filter values are inserted into the SQL text after
 * passing through EscapeSqlValue, and step and additional-result tables are further processed by
 * DtTools after loading.
 */
using System;
using System.Data;
using System.Linq;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    public class DatabaseData
    {
        /// <summary>
        /// Holds one measurement's rows from either the live table or the stored table.
        /// isDtMeasurementLiveWatchData records which one, so switching between them forces a
        /// reload even for the same ID.
        /// </summary>
        private DataTable dtMeasurement = null;
        private bool isDtMeasurementLiveWatchData;
        /// <summary>
        /// dtMeasurementtemp, dtState, dtAudittrail and dtAudittrailInfo are overwritten on every
        /// call, and their getters never read them before querying.
        /// </summary>
        private DataTable dtMeasurementtemp = null;
        private DataTable dtMeasurementinformation = null;
        private DataTable dtMethodinformation = null;
        private DataTable dtSamplelist = null;
        private DataTable dtSamplelistinformation = null;
        private DataTable dtStep = null;
        private DataTable dtState = null;
        private DataTable dtWeighinginlist = null;
        private DataTable dtPowerblackout = null;
        private DataTable dtMeasurementstop = null;
        private DataTable dtAdditionalresults = null;
        private DataTable dtMeasurementresult = null;
        private DataTable dtVolatilecorrection = null;
        private DataTable dtCoalresults = null;
        private DataTable dtCalibrationinformation = null; 
        private DataTable dtAdditionalweighingininfo = null;
        private DataTable dtAudittrail = null;
        private DataTable dtAudittrailInfo = null;

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal by doubling backslashes and then single
        /// quotes; for example, a'b\c becomes a''b\\c. A null value stays null and is interpolated
        /// as nothing between the quotes.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Clears only these nine caches. The caches from dtPowerblackout on are kept and refresh
        /// only through their own ID checks. The live/stored flag is left unchanged, because a null
        /// dtMeasurement already forces a reload.
        /// </summary>
        public void Reset()
        {
            dtMeasurement = null;
            dtMeasurementtemp = null;
            dtMeasurementinformation = null;
            dtMethodinformation = null;
            dtSamplelist = null;
            dtSamplelistinformation = null;
            dtStep = null;
            dtState = null;
            dtWeighinginlist = null;
        }

        /// <summary>
        /// isLiveWatchData selects measurementtemp instead of measurement. For example, a call with
        /// (true, "42") after (false, "42") reloads from measurementtemp even though the ID
        /// matches.
        /// </summary>
        public DataTable GetDtMeasurement(bool isLiveWatchData, string measurementId)
        {
            // The cached table is reused only when DtTools.IsNullOrEmpty returns false, it was read
            // from the same (live or stored) table and its first row holds the requested ID. The ||
            // short-circuits, so Rows[0] is read only in that case. Every ID-filtered getter below
            // uses the same ID check.
            if (DtTools.IsNullOrEmpty(dtMeasurement) || isDtMeasurementLiveWatchData != isLiveWatchData || dtMeasurement?.Rows[0]["measurementID"].ToString() != measurementId)
            {
                string tableName = isLiveWatchData ? "measurementtemp" : "measurement";
                string query = $"SELECT * FROM {tableName} WHERE measurementID = '{EscapeSqlValue(measurementId)}'";
                dtMeasurement = DatabaseManager.Get_DataTable(query);
                // Set only after the fetch succeeds, so if Get_DataTable throws, the old table and
                // the old flag stay paired.
                isDtMeasurementLiveWatchData = isLiveWatchData;
            }
            return dtMeasurement.Copy();
        }

        /// <summary>
        /// Reads the whole live table without a filter on every call.
        /// </summary>
        public DataTable GetDtMeasurementtemp()
        {
            string query = $"SELECT * FROM measurementtemp";
            dtMeasurementtemp = DatabaseManager.Get_DataTable(query);
            return dtMeasurementtemp.Copy();
        }

        /// <summary>
        /// This overload is neither cached nor passed through the DtTools processing of the
        /// methodId overload, so rows come back exactly as the query returns them.
        /// </summary>
        public DataTable GetDtStep(string gas, string stepNr)
        {
            string query = $"SELECT * FROM step WHERE stepNr = '{EscapeSqlValue(stepNr)}' AND gas = '{EscapeSqlValue(gas)}'";
            return DatabaseManager.Get_DataTable(query);
        }
        /// <summary>
        /// Cached by the methodId of the first row. The two DtTools calls run once per fetch, on
        /// the cached table itself, so cache hits return already processed rows and the processing
        /// is never applied twice.
        /// </summary>
        public DataTable GetDtStep(string methodId)
        {
            if (DtTools.IsNullOrEmpty(dtStep) || dtStep?.Rows[0]["methodId"].ToString() != methodId)
            {
                string query = $"SELECT * FROM step WHERE methodId = '{EscapeSqlValue(methodId)}'";
                dtStep = DatabaseManager.Get_DataTable(query);
                DtTools.Convert_ResultCalculationFormula(dtStep);
                DtTools.ReplaceValueInColumn(dtStep, "resultCalculationMode", "rest", "residue");
            }
            return dtStep.Copy();
        }
        /// <summary>
        /// Reads the whole state table on every call; GetUser builds on this.
        /// </summary>
        public DataTable GetDtState()
        {
            string query = $"SELECT * FROM state";
            dtState = DatabaseManager.Get_DataTable(query);
            return dtState.Copy();
        }
        /// <summary>
        /// This unfiltered overload neither reads nor updates the cached dtSamplelist; the same
        /// holds for the other parameterless overloads below.
        /// </summary>
        public DataTable GetDtSamplelist()
        {
            string query = $"SELECT * FROM samplelist";
            return DatabaseManager.Get_DataTable(query);
        }
        public DataTable GetDtSamplelist(string samplelistId)
        {
            if (DtTools.IsNullOrEmpty(dtSamplelist) || dtSamplelist?.Rows[0]["samplelistId"].ToString() != samplelistId)
            {
                string query = $"SELECT * FROM samplelist WHERE samplelistId = '{EscapeSqlValue(samplelistId)}'";
                dtSamplelist = DatabaseManager.Get_DataTable(query);
            }
            return dtSamplelist.Copy();
        }
        public DataTable GetDtSamplelistinformation()
        {
            string query = $"SELECT * FROM samplelistinformation";
            return DatabaseManager.Get_DataTable(query);
        }

        public DataTable GetDtSamplelistinformation(string samplelistId)
        {
            if (DtTools.IsNullOrEmpty(dtSamplelistinformation) || dtSamplelistinformation?.Rows[0]["samplelistId"].ToString() != samplelistId)
            {
                string query = $"SELECT * FROM samplelistinformation WHERE samplelistId = '{EscapeSqlValue(samplelistId)}'";
                dtSamplelistinformation = DatabaseManager.Get_DataTable(query);
            }
            return dtSamplelistinformation.Copy();
        }

        public DataTable GetDtMethodinformation()
        {
            string query = $"SELECT * FROM methodinformation";
            return DatabaseManager.Get_DataTable(query);
        }

        public DataTable GetDtMethodinformation(string methodId)
        {
            if (DtTools.IsNullOrEmpty(dtMethodinformation) || dtMethodinformation?.Rows[0]["methodId"].ToString() != methodId)
            {
                string query = $"SELECT * FROM methodinformation WHERE methodId = '{EscapeSqlValue(methodId)}'";
                dtMethodinformation = DatabaseManager.Get_DataTable(query);
            }

            return dtMethodinformation.Copy();
        }

        public DataTable GetDtMeasurementinformation()
        {
            string query = $"SELECT * FROM measurementinformation";
            return DatabaseManager.Get_DataTable(query);
        }

        public DataTable GetDtMeasurementinformation(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtMeasurementinformation) || dtMeasurementinformation?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                string query = $"SELECT * FROM measurementinformation WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtMeasurementinformation = DatabaseManager.Get_DataTable(query);
            }
            return dtMeasurementinformation.Copy();
        }

        public DataTable GetDtWeighinginlist(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtWeighinginlist) || dtWeighinginlist?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                string query = $"SELECT * FROM weighinginlist WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtWeighinginlist = DatabaseManager.Get_DataTable(query);
            }
            return dtWeighinginlist.Copy();
        }

        public DataTable GetDtPowerblackout(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtPowerblackout) || dtPowerblackout?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                string query = $"SELECT * FROM powerblackout WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtPowerblackout = DatabaseManager.Get_DataTable(query);
            }
            return dtPowerblackout.Copy();
        }

        public DataTable GetDtMeasurementstop(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtMeasurementstop) || dtMeasurementstop?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                string query = $"SELECT * FROM measurementstop WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtMeasurementstop = DatabaseManager.Get_DataTable(query);
            }
            return dtMeasurementstop.Copy();
        }

        public DataTable GetDtAdditionalresults(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtAdditionalresults) || dtAdditionalresults?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                // Processed the same way as the step table, and also only once per fetch.
                string query = $"SELECT * FROM additionalresults WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtAdditionalresults = DatabaseManager.Get_DataTable(query);
                DtTools.Convert_ResultCalculationFormula(dtAdditionalresults);
                DtTools.ReplaceValueInColumn(dtAdditionalresults, "resultCalculationMode", "rest", "residue");
            }
            return dtAdditionalresults.Copy();
        }

        public DataTable GetMeasurementresult(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtMeasurementresult) || dtMeasurementresult?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                string query = $"SELECT * FROM measurementresult WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtMeasurementresult = DatabaseManager.Get_DataTable(query);
            }
            return dtMeasurementresult.Copy();
        }

        public DataTable GetDtExternalweighinglistinformation()
        {
            string query = $"SELECT * FROM externalweighinglistinformation";
            return DatabaseManager.Get_DataTable(query);
        }

        public DataTable GetDtSystemHardwareinformation()
        {
            string query = $"SELECT * FROM system_hardwareinformation";
            return DatabaseManager.Get_DataTable(query);
        }

        public DataTable GetDtVolatilecorrection(string methodId)
        {
            if (DtTools.IsNullOrEmpty(dtVolatilecorrection) || dtVolatilecorrection?.Rows[0]["methodId"].ToString() != methodId)
            {
                string query = $"SELECT * FROM volatilecorrection WHERE methodId = '{EscapeSqlValue(methodId)}'";
                dtVolatilecorrection = DatabaseManager.Get_DataTable(query);
            }
            return dtVolatilecorrection.Copy();
        }
        public DataTable GetDtCoalresults(string methodId)
        {
            if (DtTools.IsNullOrEmpty(dtCoalresults) || dtCoalresults?.Rows[0]["methodId"].ToString() != methodId)
            {
                string query = $"SELECT * FROM coalresults WHERE methodId = '{EscapeSqlValue(methodId)}'";
                dtCoalresults = DatabaseManager.Get_DataTable(query);
            }
            // The null-conditional Copy returns null instead of throwing when the cached table is
            // null.
            return dtCoalresults?.Copy();
        }

        public DataTable GetDtCalibrationinformation(string methodId)
        {
            if (DtTools.IsNullOrEmpty(dtCalibrationinformation) || dtCalibrationinformation?.Rows[0]["methodId"].ToString() != methodId)
            {
                string query = $"SELECT * FROM calibrationinformation WHERE methodId = '{EscapeSqlValue(methodId)}'";
                dtCalibrationinformation = DatabaseManager.Get_DataTable(query);
            }
            return dtCalibrationinformation?.Copy();
        }

        /// <summary>
        /// The existence check runs only on a cache miss. When the table is missing, the method
        /// returns null and leaves any earlier cache untouched, so a later call for the earlier ID
        /// still gets that cached copy.
        /// </summary>
        public DataTable GetDtAdditionalweighingininfo(string measurementId)
        {
            if (DtTools.IsNullOrEmpty(dtAdditionalweighingininfo) || dtAdditionalweighingininfo?.Rows[0]["measurementId"].ToString() != measurementId)
            {
                if(DatabaseManager.CheckIfTableExists("additionalweighingininfo") == false)
                    return null; 

                string query = $"SELECT * FROM additionalweighingininfo WHERE measurementId = '{EscapeSqlValue(measurementId)}'";
                dtAdditionalweighingininfo = DatabaseManager.Get_DataTable(query);
            }
            return dtAdditionalweighingininfo?.Copy();
        }

        /// <summary>
        /// Returns null without querying when log_audittrail is absent; otherwise it reads the
        /// whole table on each call.
        /// </summary>
        public DataTable GetDtAudittrail()
        {
            if (DatabaseManager.CheckIfTableExists("log_audittrail") == false)
                return null;

            string query = $"SELECT * FROM log_audittrail";
            dtAudittrail = DatabaseManager.Get_DataTable(query);
            
            return dtAudittrail?.Copy();
        }

        /// <summary>
        /// Same existence check for info, but only the serialNumber column is read.
        /// </summary>
        public DataTable GetDtInfo()
        {
            if (DatabaseManager.CheckIfTableExists("info") == false)
                return null;

            string query = $"SELECT serialNumber FROM info";
            dtAudittrailInfo = DatabaseManager.Get_DataTable(query);
            
            return dtAudittrailInfo?.Copy();
        }


        /// <summary>
        /// Lists tables in the schema methodsampleresult named user_user, then at least one digit,
        /// then _user (e.g. user_user12_user), plus user_administrator_user. user_user_user does
        /// not match, because the digits are required.
        /// </summary>
        public DataTable GetDtUserTableNames()
        {
            string query = @"SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'methodsampleresult' AND (TABLE_NAME REGEXP '^user_user[0-9]+_user$' OR TABLE_NAME = 'user_administrator_user');";
            return DatabaseManager.Get_DataTable(query);
        }

        /// <summary>
        /// tableName is wrapped in backticks as an identifier, with each backtick inside it
        /// doubled; for example, a`b becomes `a``b`. It does not go through EscapeSqlValue, which
        /// handles single-quoted values.
        /// </summary>
        public DataTable GetDtUser(string tableName)
        {
            string query = $"SELECT * FROM methodsampleresult.`{tableName?.Replace("`", "``")}`;";
            return DatabaseManager.Get_DataTable(query);
        }


        /// <summary>
        /// Returns the "user" column of the first state row, read fresh each time. FirstOrDefault
        /// gives null when the state table has no rows.
        /// </summary>
        public string GetUser()
        {
            return GetDtState().AsEnumerable().Select(row => row.Field<string>("user")).FirstOrDefault();
        }
    }
}
