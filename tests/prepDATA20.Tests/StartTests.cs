/*
 * Opens the main window and checks that it contains exactly one control for each named view,
 * searching nested controls. The assembly attribute runs all the tests one at a time, so the forms
 * and the shared instrument database are not used by two tests at once.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace prepDATA20.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The modules fill only views with the names they check, so the window must hold each.
        /// </summary>
        [Fact]
        public void MainWindowOpensWithTheViewsTheModulesFill()
        {
            using (frmMain form = new frmMain())
            {
                form.Show();
                // Runs the queued window messages before the checks.
                Application.DoEvents();

                Assert.True(form.Visible);
                string[] views = { "dgvDataInfo", "dgvMeasurement", "dgvMethodInfo", "dgvMethod", "dgvSamplelistInfo", "dgvSamplelist",
                    "dgvWeighinginListInfo", "dgvWeighinginList", "dgvResult", "dgvResultEditor", "dgvResultEditorAdditional",
                    "dgvStatisticEditor", "dgvVolatilecorrection", "dgvCalibrationinformation", "dgvMeasurementstop",
                    "dgvPowerblackout", "dgvSystemInfo", "chartControl" };
                // Single fails both on a missing view and on a name that appears twice.
                Assert.All(views, name => Assert.Single(form.Controls.Find(name, true)));
            }
        }
    }
}
