/*
 * Runs the main form's live watch against an instrument driven by the scripts under
 * stubs/Instrument and against the local MariaDB database methodsampleresult, changing tables
 * between steps and pumping the message loop until the form shows each change. Instrument starts a
 * script from the repository, Sql runs statements through the mariadb client, and PumpUntil waits
 * for the form. The one fact goes in a fixed order: no state row, a running analysis with a
 * missing weight, new measurements, a new step's series, the return to idle, and stale ticks
 * ending the watch. The outer finally runs start.sh whether the test passes or fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// Follows the stand-in's running analysis, moved on by stubs/Instrument/advance.sh.
    /// </summary>
    public class LiveWatchTests
    {
        internal static Process Instrument(string script, string command)
        {
            // Goes five folders up from the test assembly's folder to the folder that holds
            // stubs/Instrument.
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(LiveWatchTests).Assembly.Location), "../../../../.."));
            // With UseShellExecute off, the script is started directly. The caller owns the
            // returned process and decides whether to wait for it or kill it.
            return Process.Start(new ProcessStartInfo(Path.Combine(root, "stubs/Instrument", script), command) { UseShellExecute = false });
        }

        internal static void Sql(string sql)
        {
            // The statement sits inside double quotes on the command line, so the statements
            // passed here use only single quotes. Waiting for exit makes each change visible
            // before the next step.
            using (Process mariadb = Process.Start(new ProcessStartInfo("mariadb", $"-uroot methodsampleresult -e \"{sql}\"") { UseShellExecute = false }))
                mariadb.WaitForExit();
        }

        private static void PumpUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // DoEvents lets the watch's timer ticks and the queued dialogs run on this thread
            // while it waits. It gives up after 20 seconds.
            while (!condition() && watch.Elapsed.TotalSeconds < 20)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checks once more after the loop, so a condition met on the last pass still succeeds.
            Assert.True(condition(), "timed out");
        }

        [Fact]
        public void LiveWatchFollowsTheRunningAnalysis()
        {
            try
            {
                using (DialogDriver driver = new DialogDriver())
                using (frmMain form = new frmMain())
                {
                    form.Show();
                    DataManager dataManager = DialogDriver.Field<DataManager>(form, "dataManager");
                    // Ticks every 0.3 s instead of 3 s.
                    typeof(LiveWatch).GetField("timerInterval", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .SetValue(DialogDriver.Field<LiveWatch>(dataManager, "liveWatch"), 300);
                    DataGridView measurement = DialogDriver.Field<DataGridView>(form, "dgvMeasurement");
                    DataGridView dataInfo = DialogDriver.Field<DataGridView>(form, "dgvDataInfo");
                    // Gives an empty string while the grid has no State column, for example before
                    // any data is loaded.
                    string State() => dataInfo.Columns.Contains("State") ? dataInfo.Rows[0].Cells["State"].Value.ToString() : "";

                    // Without a state row there is no data connection, and the watch does not start.
                    Sql("CREATE TABLE state_saved AS SELECT * FROM state; DELETE FROM state");
                    // Queues answers for the instrument selection and for the one message box.
                    // Open still returns true while it reports the missing connection.
                    driver.OnSelectPrepAsh().OnMessage();
                    Assert.True(dataManager.Open(DataManager.DataSource.LIVEWATCH));
                    Assert.Equal("No data connection available.", driver.Messages.Single());
                    Assert.Equal(0, measurement.Rows.Count);

                    // The newest weight of position 2 is not there yet: its cell stays empty.
                    Sql("INSERT INTO state SELECT * FROM state_saved; UPDATE measurementtemp SET net = NULL WHERE position = 2 ORDER BY measurementTime DESC LIMIT 1");
                    driver.OnSelectPrepAsh();
                    Assert.True(dataManager.Open(DataManager.DataSource.LIVEWATCH));
                    // Keeps the row count as the baseline that newer measurements must grow past.
                    int rows = measurement.Rows.Count;
                    Assert.True(rows > 0);
                    Assert.Equal("", measurement.Rows[rows - 1].Cells["Position\u00A02 [g]"].Value.ToString());
                    Assert.Equal("running", State());

                    // The instrument measures on: new measurements with newer timestamps are shown.
                    using (Process run = Instrument("advance.sh", "run 0.2"))
                    try
                    {
                        PumpUntil(() => measurement.Rows.Count > rows);

                        // Step 3 begins: its new O2 flow series goes on the gas flow axis.
                        Sql("INSERT INTO measurementtemp SELECT measurementId, position, 3, measurementTime + 3000, 600, net - 0.01, 0, 2.5, 'o2' FROM measurementtemp WHERE measurementTime BETWEEN 1800 AND 1818");
                        ChartControl chart = DialogDriver.Field<ChartControl>(form, "chartControl");
                        PumpUntil(() => chart.Series["O2 Step 3"] != null);
                        // Same checks that the series uses the first secondary Y axis itself, not
                        // an equal copy.
                        Assert.Same(chart.Diagram.SecondaryAxesY[0], chart.Series["O2 Step 3"].View.AxisY);

                        // The analysis returns to idle: the watch resets and loads again.
                        Instrument("advance.sh", "idle").WaitForExit();
                        PumpUntil(() => State() == "no state");
                    }
                    finally
                    {
                        // Stops the background run script even when an assertion in the try block
                        // failed.
                        run.Kill();
                    }

                    // No newer timestamp: on the second stale tick the user is asked; Yes ends the watch.
                    driver.OnMessage("Yes");
                    // The first message comes from the no-connection step, so the question on the
                    // second stale tick is the second one.
                    PumpUntil(() => driver.Messages.Count == 2);
                    Assert.StartsWith("The prepASH application is not running.", driver.Messages[1]);
                    Assert.Equal(0, measurement.Rows.Count);
                }
            }
            finally
            {
                Instrument("start.sh", "").WaitForExit();
            }
        }
    }
}
