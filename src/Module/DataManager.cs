/*
 * Manages where measurement data comes from: a decrypted local file, a direct PrepASH connection,
 * or live monitoring. It also caches the ids and flags of the loaded measurement for the grid and
 * chart views. Open picks the source, and each path ends in LoadAndRefreshData (through the
 * selection dialog) or LoadAndRefreshLiveWatchData. Both fill the cached fields through
 * LoadDataInfo before raising the update event. The GetDt accessors pass those cached ids to the
 * shared DatabaseData, so they depend on a prior load. A running live watch blocks opening another
 * source until the user agrees to stop it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Properties;
using prepDATA20.Utility;

namespace prepDATA20.Module
{
    internal class DataManager
    {
        /// <summary>
        /// Chooses the branch in Open; NONE matches no case there, so Open returns false for it.
        /// </summary>
        public enum DataSource
        {
            NONE,
            DRIVE,
            PREPASH,
            LIVEWATCH
        }

        private LiveWatch liveWatch;
        /// <summary>
        /// The same instance is handed to LiveWatch in the constructor. Reset is called on it
        /// before every clear and every live update, so the views read freshly queried tables.
        /// </summary>
        private DatabaseData databaseData;

        /// <summary>
        /// Set together by LoadDataInfo. In live mode measurementId can stay null until the
        /// temporary measurement table holds a row.
        /// </summary>
        private string measurementId;
        private string measurementName;
        private string samplelistId;
        private string methodId;
        private string samplelistName;
        private string methodName;
        private string sourceName;
        /// <summary>
        /// Tells GetDtMeasurement whether to read live or stored data. It is cleared at each Open
        /// and set again when a live watch is loaded or kept running.
        /// </summary>
        private bool isLiveWatchData;
        private bool isMethodTypCoal;
        private bool hasPowerblackout;
        private bool hasMeasurementstop;

        /// <summary>
        /// Clear follows a Reset of the data, update follows a full load, and the live update
        /// carries the hasNewData flag from LiveWatch.
        /// </summary>
        public event EventHandler ClearDgvAndChartEvent;
        public event EventHandler UpdateDgvAndChartEvent;
        public event EventHandler<bool> UpdateLiveWatchDgvAndChartEvent;

        public string Get_MeasurmentId() => measurementId;
        public string Get_MeasurementName() => measurementName;
        public string Get_MethodId() => methodId;
        public string Get_SamplelistId() => samplelistId;
        public string Get_SamplelistName() => samplelistName;
        public string Get_MethodName() => methodName;
        public string Get_SourceName() => sourceName;
        public bool IsLiveWatchData() => isLiveWatchData;
        public bool IsMethodTypCoal() => isMethodTypCoal;
        public bool HasPowerblackout() => hasPowerblackout;
        public bool HasMeasurementstop() => hasMeasurementstop;

        /// <summary>
        /// Creates the LiveWatch on the same DatabaseData reference, then routes its reset,
        /// refresh, connection-lost and not-running notifications to the handlers below.
        /// </summary>
        public DataManager(ref DatabaseData refDatabaseData)
        {
            databaseData = refDatabaseData;

            liveWatch = new LiveWatch(ref refDatabaseData);
            liveWatch.LiveWatchResetEvent += LiveWatchResetEvent;
            liveWatch.LiveWatchRefreshEvent += LiveWatchRefreshEvent;
            liveWatch.LiveWatchConnectionLostEvent += LiveWatchConnectionLostEvent;
            liveWatch.LiveWatchPrepAshNotRunningEvent += LiveWatchPrepAshNotRunningEvent;
        }

        /// <summary>
        /// A live watch reset reloads everything through the same path used to start live watching.
        /// Errors are only logged, not shown.
        /// </summary>
        private void LiveWatchResetEvent(object sender, EventArgs args)
        {
            try
            {
                LoadAndRefreshLiveWatchData();
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while resetting the livewatch.");
            }
        }

        /// <summary>
        /// When live watching starts before a measurement exists, measurementId is null. Each
        /// refresh polls the temporary table and runs one full load once an id appears. After that,
        /// measurementId is no longer null and later refreshes skip this block.
        /// </summary>
        private void LiveWatchRefreshEvent(object sender, bool hasNewData)
        {
            try
            {
                // Handling when starting measurement in prepASH
                if (measurementId is null)
                {
                    measurementId = DbGet_LiveWatchMeasurementId();
                    if (measurementId is not null)
                    {
                        LoadAndRefreshData(measurementId);
                    }
                }

                // Runs after the possible full load, so the live update event always reads tables
                // queried after this tick.
                databaseData.Reset(); // for Refresh
                UpdateLiveWatchDgvAndChartEvent?.Invoke(this, hasNewData);
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while refreshing the livewatch.");
            }
        }

        /// <summary>
        /// The user decides; on No the live watch keeps running and the views are left as they are.
        /// </summary>
        private void LiveWatchConnectionLostEvent(object sender, EventArgs args)
        {
            if (MessageBox.Show("The connection to prepASH has been interrupted.\r\nDo you want to end the current live monitoring?",
                "LiveWatch", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                liveWatch.Stop();
                ClearDgvAndChart();
            }
        }

        /// <summary>
        /// Same choice as on a lost connection, raised when LiveWatch reports that the PrepASH
        /// application is not running.
        /// </summary>
        private void LiveWatchPrepAshNotRunningEvent(object sender, EventArgs args)
        {
            if (MessageBox.Show("The prepASH application is not running.\r\nDo you want to end the current live monitoring?",
                    "LiveWatch", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                liveWatch.Stop();
                ClearDgvAndChart();
            }
        }

        /// <summary>
        /// Empties the cached data first, then tells listeners to clear, so data and views are
        /// emptied together.
        /// </summary>
        private void ClearDgvAndChart()
        {
            databaseData.Reset();
            ClearDgvAndChartEvent?.Invoke(this, null);
        }

        private void UpdateAllDgvAndChart()
        {
            UpdateDgvAndChartEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only when the chosen source actually loaded data. If a live watch is
        /// running, the user must agree to stop it first. Declining returns false and sets
        /// isLiveWatchData back to true, because it was cleared above. Example: Open(DRIVE) during
        /// a live watch, answer No → false, and the live view is untouched. Any exception from a
        /// source is logged and shown, and also yields false.
        /// </summary>
        public bool Open(DataSource dataSource)
        {
            try
            {
                isLiveWatchData = false;
                if (liveWatch.IsRunning())
                {
                    if (MessageBox.Show(
                            "Do you want to end the current live monitoring?",
                            "LiveWatch", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        liveWatch.Stop();
                        ClearDgvAndChart();
                    }
                    else
                    {
                        isLiveWatchData = true;
                        return false;
                    }
                }

                switch (dataSource)
                {
                    case DataSource.DRIVE: return OpenFromDrive();
                    case DataSource.PREPASH: return OpenFromPrepAsh();
                    case DataSource.LIVEWATCH: return OpenLiveWatch();
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while open data from '{0}'.", dataSource);
            }

            return false;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled or decryption fails. It starts in the last
        /// used folder if that still exists, else in the sample data folder under common
        /// application data. The chosen folder is saved before decryption, so it is remembered even
        /// if decryption fails.
        /// </summary>
        public bool OpenFromDrive()
        {
            // Set first so that all later queries go to the local SQLite file rather than to the
            // PrepASH connection.
            DatabaseManager.IsLocalDatabase = true;

            string sampleDataFolderPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elbelia",
                "prepDATA2", "SampleData");
            string openFileDialogPath = Settings.Default.openFileDialogPath;
            if (string.IsNullOrWhiteSpace(openFileDialogPath) || !Directory.Exists(openFileDialogPath))
            {
                openFileDialogPath = sampleDataFolderPath;
            }

            OpenFileDialog open = new OpenFileDialog
            {
                InitialDirectory = openFileDialogPath,
                Filter = "Data Files|*_analyses.dat;*_backup.dat",
                Title = "Open from Drive",
            };

            if (open.ShowDialog() == DialogResult.OK)
            {
                string name = Path.GetFileName(open.FileName);

                Settings.Default.openFileDialogPath = Path.GetDirectoryName(open.FileName);
                Settings.Default.Save();

                CryptoHandler cryptoHandler = new CryptoHandler();
                if (cryptoHandler.CreateDecryptedFile(open.FileName, "analyses.db", out string decryptedFilePath))
                {
                    sourceName = name;
                    // The decrypted copy, not the chosen .dat file, becomes the SQLite source for
                    // the selection dialog and every later query.
                    DatabaseManager.SQLiteSourcePath = decryptedFilePath;

                    return SelectData();
                }
            }

            return false;
        }

        /// <summary>
        /// Switches queries off the local file, lets the user pick a PrepASH instance, and records
        /// its name as the source before showing the selection dialog.
        /// </summary>
        public bool OpenFromPrepAsh()
        {
            DatabaseManager.IsLocalDatabase = false;
            if (PrepASH.Select("Select prepASH"))
            {
                sourceName = PrepASH.Name;
                return SelectData();
            }

            return false;
        }

        /// <summary>
        /// SelectAndLoadData gets LoadAndRefreshLiveWatchData as its callback, so loading and the
        /// LiveWatch start happen inside that call.
        /// </summary>
        private bool OpenLiveWatch()
        {
            DatabaseManager.IsLocalDatabase = false;
            if (PrepASH.SelectAndLoadData("Select prepASH", LoadAndRefreshLiveWatchData))
            {
                return true; // not SelectData, because the data is already loaded
            }

            return false;
        }

        /// <summary>
        /// The dialog gets LoadAndRefreshData as its callback, so the load and all view updates
        /// happen while it is open. On OK it offers to open the log if warnings were logged, then
        /// returns true. It returns false on cancel, or without any dialog while a live watch is
        /// running.
        /// </summary>
        public bool SelectData()
        {
            // do not open this formSelectData if livewatch is running
            if (!liveWatch.IsRunning())
            {
                frmSelectData frmSelectData = new frmSelectData(sourceName, ref databaseData, LoadAndRefreshData)
                {
                    TopMost = true,
                };
                if (frmSelectData.ShowDialog() == DialogResult.OK)
                {
                    SessionLogger.IfLogHasWarningsAskToOpenLogFile();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears first so the views never mix old and new data, then fills the cached ids, then
        /// raises the update. The logging brackets only the update, where the tables are read.
        /// </summary>
        private void LoadAndRefreshData(string measurementId)
        {
            ClearDgvAndChart();
            LoadDataInfo(measurementId);

            SessionLogger.LogLoadingDataStarted();
            UpdateAllDgvAndChart();
            SessionLogger.LogLoadingDataDone();
        }
        
        /// <summary>
        /// Stops before changing any state when the state table yields no analysisState, which is
        /// treated as having no connection. The measurement id may be null if nothing is running
        /// yet; LiveWatchRefreshEvent picks it up later. Start is called only after the first full
        /// update.
        /// </summary>
        private void LoadAndRefreshLiveWatchData()
        {
            if (DbGet_StatusAnalysisState() is null)
            {
                MessageBox.Show("No data connection available.", "Live Watch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            isLiveWatchData = true;
            ClearDgvAndChart();

            string measurementId = DbGet_LiveWatchMeasurementId();
            LoadDataInfo(measurementId);

            sourceName = PrepASH.Name;
            UpdateAllDgvAndChart();

            liveWatch.Start();
        }

        /// <summary>
        /// Order matters. measurementId is assigned first, because DbGet_MethodId and both table
        /// checks read the field. samplelistId must be set before the samplelist name, and methodId
        /// before the method name and coal flag. A lookup with no matching row yields null or
        /// false.
        /// </summary>
        private void LoadDataInfo(string _measurementId)
        {
            measurementId = _measurementId;
            measurementName = DbGet_MeasurementName(measurementId);
            samplelistId = DbGet_SamplelistId(measurementId);
            methodId = DbGet_MethodId();
            samplelistName = DbGet_SamplelistName();
            methodName = DbGet_MethodName();
            isMethodTypCoal = DbGet_IsMethodTypCoal();
            hasPowerblackout = DbHasPowerblackout();
            hasMeasurementstop = DbHasMeasurementstop();
        }

        public DataTable GetDtMeasurement() => databaseData.GetDtMeasurement(isLiveWatchData, measurementId);
        public DataTable GetDtMeasurementinformation() => databaseData.GetDtMeasurementinformation(measurementId);
        public DataTable GetDtStep() => databaseData.GetDtStep(methodId);
        public DataTable GetDtState() => databaseData.GetDtState();
        public DataTable GetDtWeighinginlist() => databaseData.GetDtWeighinginlist(measurementId);
        public DataTable GetDtAdditionalweighingininfo() => databaseData.GetDtAdditionalweighingininfo(measurementId);
        public DataTable GetDtMethodinformation() => databaseData.GetDtMethodinformation(methodId);
        public DataTable GetDtSamplelistinformation() => databaseData.GetDtSamplelistinformation(samplelistId);
        public DataTable GetDtSamplelist() => databaseData.GetDtSamplelist(samplelistId);
        public DataTable GetDtPowerblackout() => databaseData.GetDtPowerblackout(measurementId);
        public DataTable GetDtMeasurementstop() => databaseData.GetDtMeasurementstop(measurementId);
        public DataTable GetDtAdditionalresults() => databaseData.GetDtAdditionalresults(measurementId);
        public DataTable GetDtMeasurementresult() => databaseData.GetMeasurementresult(measurementId);
        public DataTable GetDtVolatilecorrection() => databaseData.GetDtVolatilecorrection(methodId);
        public DataTable GetDtCoalresults() => databaseData.GetDtCoalresults(methodId);
        public DataTable GetDtCalibrationinformation() => databaseData.GetDtCalibrationinformation(methodId);
        /// <summary>
        /// True when any step row with that stepNr has autostop 1. The two measurement checks below
        /// look at all rows of one step and position and test for autostop 1 and 2 respectively.
        /// </summary>
        public bool HasStepAutostop(int step) => GetDtStep().AsEnumerable().Where(row => row.Field<long>("stepNr") == step).Any(row => row.Field<long>("autostop") == 1);
        public bool HasAutostopReached(int step, int position) => GetDtMeasurement().AsEnumerable().Where(row => row.Field<long>("step") == step).Where(row => row.Field<long>("position") == position).Any(row => row.Field<long>("autostop") == 1);
        public bool HasAutostopDeactivated(int step, int position) => GetDtMeasurement().AsEnumerable().Where(row => row.Field<long>("step") == step).Where(row => row.Field<long>("position") == position).Any(row => row.Field<long>("autostop") == 2);

        /// <summary>
        /// Compares as strings, so the flag matches whether the column holds a number or text. True
        /// if any method row has checkweigher 1.
        /// </summary>
        public bool HasCheckweigher() => GetDtMethodinformation().AsEnumerable().Any(row => row["checkweigher"].ToString() == "1");
        public bool IsCheckweigherInRange(int position) => GetDtWeighinginlist().AsEnumerable().Where(row => row.Field<long>("position") == position).Any(row => row["checkweigher"].ToString() == "1");

        /// <summary>
        /// The cast to long? makes an empty state table yield null instead of 0.
        /// LoadAndRefreshLiveWatchData reads that null as no data connection.
        /// </summary>
        private string DbGet_StatusAnalysisState()
        {
            return databaseData.GetDtState().AsEnumerable().Select(row => (long?)row.Field<long>("analysisState")).FirstOrDefault()?.ToString();
        }

        /// <summary>
        /// First measurementId of the temporary measurement table. It is null when the table is
        /// empty, which is how a live measurement that has not started shows up.
        /// </summary>
        private string DbGet_LiveWatchMeasurementId()
        {
            return databaseData.GetDtMeasurementtemp().AsEnumerable().Select(row => row.Field<string>("measurementId")).FirstOrDefault();
        }

        private string DbGet_MeasurementName(string measurementId)
        {
            return databaseData.GetDtMeasurementinformation(measurementId).AsEnumerable()
                .Where(row => row.Field<string>("measurementId") == measurementId)
                .Select(row => row.Field<string>("measurementName")).FirstOrDefault();
        }

        private string DbGet_SamplelistId(string measurementId)
        {
            return databaseData.GetDtMeasurementinformation(measurementId).AsEnumerable()
                .Where(row => row.Field<string>("measurementId") == measurementId)
                .Select(row => row.Field<string>("samplelistId")).FirstOrDefault();
        }

        /// <summary>
        /// Only a samplelist row with status 1 counts; otherwise the name stays null.
        /// </summary>
        private string DbGet_SamplelistName()
        {
            return databaseData.GetDtSamplelistinformation(samplelistId).AsEnumerable()
                .Where(row => row.Field<string>("samplelistId") == samplelistId && row.Field<long>("status") == 1)
                .Select(row => row.Field<string>("samplelistName")).FirstOrDefault();
        }

        /// <summary>
        /// Unlike the other lookups, takes methodId from the first row without filtering on
        /// measurementId.
        /// </summary>
        private string DbGet_MethodId()
        {
            return databaseData.GetDtMeasurementinformation(measurementId).AsEnumerable().Select(row => row.Field<string>("methodId")).FirstOrDefault();
        }

        private string DbGet_MethodName()
        {
            return databaseData.GetDtMethodinformation(methodId).AsEnumerable()
                .Where(row => row.Field<string>("methodId") == methodId)
                .Select(row => row.Field<string>("methodName")).FirstOrDefault();
        }

        /// <summary>
        /// False when methodId is null or no matching row has methodTyp "coal". The weighing-in
        /// list uses this flag to show its tare2 column.
        /// </summary>
        private bool DbGet_IsMethodTypCoal()
        {
            return databaseData.GetDtMethodinformation(methodId).AsEnumerable().Any(row => row.Field<string>("methodId") == methodId && row.Field<string>("methodTyp") == "coal");
        }

        /// <summary>
        /// A power blackout or measurement stop counts as present when its table has rows; a null
        /// table counts as none.
        /// </summary>
        private bool DbHasPowerblackout()
        {
            return !databaseData.GetDtPowerblackout(measurementId).IsNullOrEmpty();
        }

        private bool DbHasMeasurementstop()
        {
            return !databaseData.GetDtMeasurementstop(measurementId).IsNullOrEmpty();
        }
    }
}
