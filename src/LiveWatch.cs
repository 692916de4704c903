/*
 * Polls the state and temporary measurement tables on a three-second WinForms timer and turns what
 * it reads into events for the UI. Each tick stops the timer, compares the state row's timestamp
 * with the last one seen, and only when it has advanced reads the analysis state and newest
 * measurement time. From these it raises a reset, a refresh, a not-running or a connection-lost
 * event. The timer restarts after each tick only while the watch is running, so Stop called from a
 * handler ends polling.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20
{
    internal class LiveWatch
    {
        private Module.DatabaseData databaseData;

        private enum AnalysisState : long { Idle = 0, Prepare = 1, Running = 2, Cooling = 3, End = 4 }
        /// <summary>
        /// The last-seen values below are cleared by Start, so the first readable timestamp greater
        /// than zero counts as an advance.
        /// </summary>
        private AnalysisState lastAnalysisState;
        private long lastTimeStamp;
        /// <summary>
        /// Set by one tick whose timestamp did not advance and cleared by the next advance.
        /// </summary>
        private bool isTimeStampMissing;
        private long lastMaxMeasurementTime;

        private Timer timer;
        private int timerInterval = 3000;
        private bool isLiveWatchRunning;

        public event EventHandler LiveWatchResetEvent;
        public event EventHandler<bool> LiveWatchRefreshEvent;
        public event EventHandler LiveWatchConnectionLostEvent;
        public event EventHandler LiveWatchPrepAshNotRunningEvent;

        public LiveWatch(ref Module.DatabaseData refDatabaseData)
        {
            this.databaseData = refDatabaseData;
        }

        public bool IsRunning() { return isLiveWatchRunning; }

        public void Stop()
        {
            this.TimerStop();
            this.isLiveWatchRunning = false;
        }

        public void Start()
        {
            // With lastTimeStamp at zero, the first tick that finds a positive timestamp takes the
            // advance branch.
            this.lastAnalysisState = AnalysisState.Idle;
            this.lastTimeStamp = 0; 
            this.lastMaxMeasurementTime = 0; 
            this.isTimeStampMissing = false;
            this.TimerStart();
            this.isLiveWatchRunning = true;
        }

        private void TimerStart()
        {
            if (timer == null)
            {
                timer = new Timer();
                timer.Tick += LiveWatchTimerTick;
            }
            timer.Interval = timerInterval;
            timer.Enabled = true;
            timer.Start();
        }

        private void TimerStop()
        {
            if (timer != null)
            {
                timer.Enabled = false;       
                timer.Stop();
            }
        }

        private void LiveWatchTimerTick(object sender, EventArgs e)
        {
            // Stopping first means a slow database read cannot cause a second tick to run before
            // this one finishes.
            this.TimerStop();
            timer.Interval = timerInterval;

            // Stays true unless the state table returns at least one row, so an exception thrown
            // before that read also reports a lost connection.
            bool isSignalConnectionLost = true;

            try
            {
                //Get last application timestamp value from database.
                if (this.Get_StateTimestamp(out long lastTimestampsecond))
                {
                    isSignalConnectionLost = false; // we can still read database

                    if (lastTimestampsecond > this.lastTimeStamp)
                    {
                        this.lastTimeStamp = lastTimestampsecond;
                        isTimeStampMissing = false; 

                        // Check for changes in analysis state or measurement time
                        this.Get_MaxMeasurementTime(out long maxMeasurementTime);
                        AnalysisState currentAnalysisState = this.Get_AnalysisState();

                        // A state change takes priority over a new measurement time, and
                        // lastMaxMeasurementTime is not updated in this branch, so the next tick
                        // with an advanced timestamp can still raise a refresh with true.
                        if (this.lastAnalysisState != currentAnalysisState)
                        {
                            this.lastAnalysisState = currentAnalysisState;
                            // Only a change into Idle raises reset; changes into the other states
                            // are recorded silently.
                            if (currentAnalysisState.Equals(AnalysisState.Idle))
                            {
                                LiveWatchResetEvent?.Invoke(sender, EventArgs.Empty);
                            }
                        }
                        else if (maxMeasurementTime != this.lastMaxMeasurementTime)
                        {
                            this.lastMaxMeasurementTime = maxMeasurementTime;
                            LiveWatchRefreshEvent?.Invoke(sender, true);
                        }
                        else
                        { 
                            LiveWatchRefreshEvent?.Invoke(sender, false); 
                        }
                    }
                    else
                    {
                        // The first stale tick only sets the flag; the second in a row, about 6000
                        // ms after the first at the default interval, raises the not-running
                        // event, and each further stale tick raises it again.
                        if (isTimeStampMissing) 
                        {
                            LiveWatchPrepAshNotRunningEvent?.Invoke(sender, EventArgs.Empty);
                        }
                        isTimeStampMissing = true;
                    }
                }            
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while processing live watch timer tick.");
            }

            if (isSignalConnectionLost)
            {
                LiveWatchConnectionLostEvent?.Invoke(sender, EventArgs.Empty);
            }

            if (this.isLiveWatchRunning)
            {
                this.TimerStart();
            }
        }

        private AnalysisState Get_AnalysisState()
        {
            AnalysisState analysisState = AnalysisState.Idle; 

            // Get analysis state from database (multiple rows for backup, use the first one).
            System.Data.DataTable tbState = databaseData.GetDtState();
            // A null table or one with no rows leaves the state as Idle.
            if (tbState?.Rows.Count > 0)
            {
                // The column value is cast straight to the long-based enum, so it must hold a
                // boxed long.
                analysisState = (AnalysisState)tbState.Rows[0]["analysisState"];
            }
            return analysisState;
        }

        private bool Get_StateTimestamp(out long timestamp)
        {
            timestamp = 0;
            // Get last application timestamp value from database (multiple rows for backup, use the first one).
            System.Data.DataTable tbState = databaseData.GetDtState();
            if (tbState?.Rows.Count > 0)
            {
                timestamp = tbState.AsEnumerable().Select(row => (long)row["timestamp"]).First();  
                return true; // found timestamp
            }
            return false;
        }

        //Get max measurementTime from temp version of measurement table
        private bool Get_MaxMeasurementTime(out long time)
        {
            System.Data.DataTable tbMeasurement = databaseData.GetDtMeasurementtemp();
            // Max over nullable longs gives null for an empty table, and a null table also yields
            // null, so both become 0.
            time = tbMeasurement?.AsEnumerable().Max(row => (long?)row["measurementTime"]) ?? 0;

            return (tbMeasurement != null && tbMeasurement.Rows.Count > 0);
        }
    }
}
