using System.Data;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// Opening and showing an analysis as the main window does it, against the instrument stand-in
    /// (stubs/Instrument, see README) and a backup file of its data.
    /// </summary>
    public class AnalysisTests
    {
        private static frmMain OpenAnalysis(DataManager.DataSource source, string measurementId, out string prompt)
        {
            frmMain form = new frmMain();
            form.Show();
            if (source == DataManager.DataSource.DRIVE)
                TestUtil.AnswerFileDialog(TestUtil.NewBackupFile());
            else
                TestUtil.WhenShown<frmSelectPrepASH>(f =>
                {
                    TestUtil.Get<CheckBox>(f, "cbIPAddress").Checked = true;
                    TestUtil.Get<TextBox>(f, "tbIPAddress").Text = "127.0.0.1";
                    TestUtil.Get<Button>(f, "btnSelect").PerformClick();
                });
            TestUtil.WhenShown<frmSelectData>(f =>
            {
                DataGridView dgv = TestUtil.Get<DataGridView>(f, "dgvSelectData");
                dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["measurementId"].Value.ToString() == measurementId).Cells[1];
                TestUtil.Get<Button>(f, "btnOpen").PerformClick();
            });
            string shown = null;
            TestUtil.AnswerMessageBox("while processing the data", "No", text => shown = text);

            Assert.True(TestUtil.Get<DataManager>(form, "dataManager").Open(source));
            Application.DoEvents();
            prompt = shown;
            return form;
        }

        private static string Cell(frmMain form, string grid, int row, string column) => TestUtil.Get<DataGridView>(form, grid).Rows[row].Cells[column].Value.ToString();

        [Fact]
        public void InstrumentAnalysisShowsItsResultsAndWarnsOfAStoredResultThatDiffers()
        {
            using (frmMain form = OpenAnalysis(DataManager.DataSource.PREPASH, "ana-2026-01-12-loi", out string prompt))
            {
                // Loss in %, loss and residue in ‰ and g, from the stand-in's weights.
                Assert.Equal("1.621\r\n39.127\r\n9.564\r\n16.21\r\n0.5864\r\n97.22\r\n0.1457", Cell(form, "dgvResult", 0, "result"));
                // Position 3's stored "LOI 550" is 43.394, the weights give 43.382.
                Assert.Equal("43.382", Cell(form, "dgvResult", 2, "result").Split('\n')[1].Trim());
                Assert.StartsWith("A warning occurred", prompt);
                foreach (string grid in new[] { "dgvMeasurement", "dgvMethod", "dgvMethodInfo", "dgvSamplelist", "dgvWeighinginList", "dgvWeighinginListInfo", "dgvPowerblackout", "dgvMeasurementstop", "dgvSystemInfo" })
                    Assert.True(TestUtil.Get<DataGridView>(form, grid).Rows.Count > 0, grid);
            }
        }

        [Fact]
        public void CoalBackupFileShowsTheAstmResultsWithTheVolatileCorrection()
        {
            using (frmMain form = OpenAnalysis(DataManager.DataSource.DRIVE, "ana-2026-07-08-coal", out string prompt))
            {
                // Moisture, corrected volatile, ash and fixed carbon in %, then moisture and ash in g.
                Assert.StartsWith("4.159\r\n35.754\r\n10.524\r\n53.722\r\n0.0421\r\n0.1021", Cell(form, "dgvResult", 0, "result"));
                Assert.Null(prompt);
                Assert.True(TestUtil.Get<DataGridView>(form, "dgvVolatilecorrection").Rows.Count > 0);
                Assert.True(TestUtil.Get<DataGridView>(form, "dgvCalibrationinformation").Rows.Count > 0);
            }
        }

        /// <summary>
        /// The groups' statistics follow the group editor, and the results follow the result editor.
        /// </summary>
        [Fact]
        public void EditorsRecomputeResultsAndStatistics()
        {
            using (frmMain form = OpenAnalysis(DataManager.DataSource.PREPASH, "ana-2026-01-12-loi", out _))
            {
                DataRow Moisture(string group) => Statistic.GetDtReport().AsEnumerable().First(r => r["group"].ToString() == group && r["resultName"].ToString() == "Moisture");
                // Positions 1 and 2 form group "Top": mean, sample std and rstd of 1.621 and 1.695.
                Assert.Equal(("2", "1.6580\r\n0.0523\r\n3.156"), (Moisture("Top")["n"].ToString(), Moisture("Top")["result"].ToString()));

                DataGridView groups = TestUtil.Get<DataGridView>(form, "dgvStatisticEditor");
                groups.Rows[3].Cells["cluster"].Value = "Top";
                Assert.Equal("3", Moisture("Top")["n"].ToString());
                Assert.Equal("Top", Cell(form, "dgvWeighinginList", 3, "cluster"));

                DataGridView editor = TestUtil.Get<DataGridView>(form, "dgvResultEditor");
                editor.Rows[1].Cells["selected"].Value = false;
                Assert.DoesNotContain("LOI 550\r\n", Cell(form, "dgvResult", 0, "resultName"));
            }
        }
    }
}
