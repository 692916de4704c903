using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// Opening and showing an analysis as the main window does it, against the instrument stand-in
    /// (stubs/Instrument/start.sh on 127.0.0.1) and a backup file of its data.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>
        /// A backup file of the instrument stand-in's data, made with the program's CryptoHandler.
        /// </summary>
        internal static string NewBackupFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "prepDATA20.Tests", "PREPASH0001234_analyses.dat");
            BackupFile.Program.Make(path);
            return path;
        }

        /// <summary>
        /// Opens the analysis through the File menu's path: the file or instrument dialog, then
        /// the analysis list; the session log's prompt is answered with No.
        /// </summary>
        internal static frmMain OpenAnalysis(DialogDriver driver, DataManager.DataSource source, string measurementId)
        {
            frmMain form = new frmMain();
            form.Show();
            Open(driver, form, source, measurementId);
            return form;
        }

        private static void Open(DialogDriver driver, frmMain form, DataManager.DataSource source, string measurementId)
        {
            if (source == DataManager.DataSource.DRIVE)
                driver.OnFile("Open from Drive", NewBackupFile(), "Open");
            else
                driver.OnSelectPrepAsh();
            driver.On("frmSelectData", f =>
            {
                DataGridView dgv = DialogDriver.Field<DataGridView>(f, "dgvSelectData");
                dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["measurementId"].Value.ToString() == measurementId).Cells[1];
                DialogDriver.Click(f, "btnOpen");
            }).OnMessage("No");

            Assert.True(DialogDriver.Field<DataManager>(form, "dataManager").Open(source));
        }

        private static string Cell(frmMain form, string grid, int row, string column) => DialogDriver.Field<DataGridView>(form, grid).Rows[row].Cells[column].Value.ToString();

        [Fact]
        public void InstrumentAnalysisShowsItsResultsAndWarnsOfAStoredResultThatDiffers()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = OpenAnalysis(driver, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi"))
            {
                // Loss in %, loss and residue in ‰ and g, from the stand-in's weights.
                Assert.Equal("1.621\r\n39.127\r\n9.564\r\n16.21\r\n0.5864\r\n97.22\r\n0.1457", Cell(form, "dgvResult", 0, "result"));
                // Position 3's stored "LOI 550" is 43.394, the weights give 43.382.
                Assert.Equal("43.382", Cell(form, "dgvResult", 2, "result").Split('\n')[1].Trim());
                Assert.StartsWith("A warning occurred", driver.Messages.Single());
                foreach (string grid in new[] { "dgvMeasurement", "dgvMethod", "dgvMethodInfo", "dgvSamplelist", "dgvWeighinginList", "dgvWeighinginListInfo", "dgvPowerblackout", "dgvMeasurementstop", "dgvSystemInfo" })
                    Assert.True(DialogDriver.Field<DataGridView>(form, grid).Rows.Count > 0, grid);

                // Position 1's autostop marks "✔\r\n❢\r\n\r\n✔\r\n❢": the third line, beside Ash 950, stays empty.
                Assert.Equal(new[] { true, true, false, true, true }, AutostopLinesPainted(DialogDriver.Field<DataGridView>(form, "dgvResult")));
            }
        }

        /// <summary>Paints the result grid and tells for each text line of row 0's autostop cell whether a mark is painted there.</summary>
        private static bool[] AutostopLinesPainted(DataGridView dgv)
        {
            using (Bitmap bitmap = new Bitmap(dgv.Width, dgv.Height))
            using (Graphics graphics = dgv.CreateGraphics())
            {
                dgv.DrawToBitmap(bitmap, new Rectangle(0, 0, dgv.Width, dgv.Height));
                Rectangle cell = dgv.GetCellDisplayRectangle(dgv.Columns["autostop"].Index, 0, false);
                float line = dgv.Font.GetHeight(graphics);
                // The middle half of each line, as the grid paints it from 3 pixels below the cell's top.
                return Enumerable.Range(0, 5).Select(i => Enumerable.Range((int)(cell.Top + 3 + (i + 0.25) * line), (int)(line / 2))
                    .Any(y => Enumerable.Range(cell.Left, cell.Width).Select(x => bitmap.GetPixel(x, y)).Any(c => Math.Abs(c.R - c.G) > 80 || c.G - c.B > 80))).ToArray();
            }
        }

        [Fact]
        public void CoalBackupFileShowsTheAstmResultsWithTheVolatileCorrection()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = OpenAnalysis(driver, DataManager.DataSource.DRIVE, "ana-2026-07-08-coal"))
            {
                // Moisture, corrected volatile, ash and fixed carbon in %, then moisture and ash in g.
                Assert.StartsWith("4.159\r\n35.754\r\n10.524\r\n53.722\r\n0.0421\r\n0.1021", Cell(form, "dgvResult", 0, "result"));
                Assert.Empty(driver.Messages);
                Assert.True(DialogDriver.Field<DataGridView>(form, "dgvVolatilecorrection").Rows.Count > 0);
                Assert.True(DialogDriver.Field<DataGridView>(form, "dgvCalibrationinformation").Rows.Count > 0);
            }
        }

        /// <summary>
        /// Opened again on the same window, the analysis shows what its data has become.
        /// </summary>
        [Fact]
        public void ReopenedAnalysisShowsItsChangedData()
        {
            try
            {
                using (DialogDriver driver = new DialogDriver())
                using (frmMain form = OpenAnalysis(driver, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi"))
                {
                    // A method of volatile tare steps only has no step for the report.
                    LiveWatchTests.Sql("UPDATE step SET stepTyp = 3 WHERE methodId = 'met-loi-ash'");
                    Open(driver, form, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi");
                    Assert.Equal(0, Method.GetDtReport().Rows.Count);

                    // Without the reference's data, position 1 is the first result row.
                    LiveWatchTests.Sql("DELETE FROM measurement WHERE position = 0; DELETE FROM weighinginlist WHERE position = 0");
                    Open(driver, form, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi");
                    Assert.Equal("1", Cell(form, "dgvResult", 0, "position"));
                }
            }
            finally
            {
                LiveWatchTests.Instrument("start.sh", "").WaitForExit();
            }
        }

        /// <summary>
        /// The groups' statistics follow the group editor, and the results follow the result editor.
        /// </summary>
        [Fact]
        public void EditorsRecomputeResultsAndStatistics()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = OpenAnalysis(driver, DataManager.DataSource.PREPASH, "ana-2026-01-12-loi"))
            {
                DataRow Moisture(string group) => Statistic.GetDtReport().AsEnumerable().First(r => r["group"].ToString() == group && r["resultName"].ToString() == "Moisture");
                // Positions 1 and 2 form group "Top": mean, sample std and rstd of 1.621 and 1.695.
                Assert.Equal(("2", "1.6580\n0.0523\n3.156"), (Moisture("Top")["n"].ToString(), Moisture("Top")["result"].ToString().Replace("\r", "")));

                DialogDriver.Field<DataGridView>(form, "dgvStatisticEditor").Rows[3].Cells["cluster"].Value = "Top";
                Assert.Equal("3", Moisture("Top")["n"].ToString());
                Assert.Equal("Top", Cell(form, "dgvWeighinginList", 3, "cluster"));

                DialogDriver.Field<DataGridView>(form, "dgvResultEditor").Rows[1].Cells["selected"].Value = false;
                Assert.DoesNotContain("LOI 550\r\n", Cell(form, "dgvResult", 0, "resultName"));
            }
        }
    }
}
