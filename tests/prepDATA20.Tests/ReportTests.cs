/*
 * Checks File > Report and File > Export to Excel for two stored analyses, and the messages shown
 * when no analysis is open. ReportAndExport opens the analysis, unticks legend entries, and makes
 * the report. It reads the preview's text through private fields of the DevExpress printing
 * system, then exports to a temporary .xlsx file, answering Save As and declining to open the
 * file. It returns Report's static dsReport data set, the joined text and the ClosedXML workbook,
 * which the caller must dispose. The first fact compares table counts, Report's static flags,
 * preview lines and sheet contents for a plain analysis and a coal analysis.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using prepDATA20.Module;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// File > Report and File > Export to Excel for the instrument stand-in's plain and coal analyses.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Opens the analysis, unticks the named legend items, then makes the report and the export from
        /// the File menu. Returns the report's tables, the text of the preview's pages and the workbook.
        /// </summary>
        private static (DataSet Tables, string Preview, XLWorkbook Workbook) ReportAndExport(DataManager.DataSource source, string measurementId, params string[] untick)
        {
            // The file is named after the measurement ID and deleted first. The workbook read at
            // the end is then the one this export wrote.
            string path = Path.Combine(Path.GetTempPath(), measurementId + ".xlsx");
            File.Delete(path);
            frmMain form;
            // The opening has a driver of its own: its answer to the session log's prompt stays queued
            // when no warning comes.
            using (DialogDriver opener = new DialogDriver())
                form = AnalysisTests.OpenAnalysis(opener, source, measurementId);
            using (form)
            using (DialogDriver driver = new DialogDriver())
            {
                foreach (string name in untick)
                    ChartTests.ClickLegend(form, name);
                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiReport").PerformClick();
                // Single fails unless exactly one preview window is open.
                PrintPreviewFormEx preview = Application.OpenForms.OfType<PrintPreviewFormEx>().Single();
                Assert.Equal("Report", preview.Text);
                // Joins the text of every brick on every page with "\n". Assertions such as
                // "\nTolerance\n30.0 %\n" therefore match whole brick texts in order.
                string text = string.Join("\n", DialogDriver.Field<List<Page>>(DialogDriver.Field<PrintingSystem>(preview, "printingSystem"), "Pages")
                    .SelectMany(page => DialogDriver.Field<List<Brick>>(page, "Bricks")).Select(brick => DialogDriver.Field<string>(brick, "Text")));
                preview.Close();

                // Queues the answers before the click, because the Save As dialog and the open
                // question appear during it. "No" keeps the file closed, so the workbook can be
                // read.
                driver.OnFile("Save As", path, "Save").OnMessage("No");
                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiExportXls").PerformClick();
                Assert.Equal("Do you want to open the file?", driver.Messages.Single());
                // dsReport is read from Report's private static field, so it holds the tables of
                // the last report made.
                return ((DataSet)typeof(Report).GetField("dsReport", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), text, new XLWorkbook(path));
            }
        }

        /// <summary>
        /// Column numbers start at 1. CellsUsed skips empty cells, so array indexes need not match
        /// row numbers.
        /// </summary>
        private static string[] Column(IXLWorksheet sheet, int column) => sheet.Column(column).CellsUsed().Select(c => c.GetString()).ToArray();

        [Fact]
        public void ReportAndWorkbookHoldWhatTheAnalysisHas()
        {
            // Plain analysis with an interruption and a blackout, checkweigher in percent mode; position 4 unticked.
            (DataSet tables, string preview, XLWorkbook workbook) = ReportAndExport(DataManager.DataSource.PREPASH, "ana-2026-01-12-loi", "Position\u00A04");
            using (workbook)
            {
                Assert.Equal(11, tables.Tables.Count);
                Assert.Equal((true, true, true, true, false), (Report.has_checkweigher, Report.has_checkweigherTolerancePercent,
                    Report.has_detailband_interruption, Report.has_detailband_blackout, Report.has_detailband_volatilecorrection));
                // Unticking position 4 leaves only positions 1 to 3 in the result table.
                Assert.Equal(new[] { "1", "2", "3" }, tables.Tables["dtReportResult"].AsEnumerable().Select(r => r["position"].ToString()));
                Assert.DoesNotContain(tables.Tables["dtReportStatistic"].AsEnumerable(), r => r["group"].ToString() == "Peat");
                Assert.Contains("\nMethod Result\n", preview);
                Assert.Contains("\nTolerance\n30.0 %\n", preview);
                Assert.DoesNotContain("Tolerance -", preview);
                Assert.Contains("\nInterruptions\n", preview);
                Assert.Contains("\nPower Blackouts\n", preview);

                Assert.Equal(new[] { "Data Info", "Data Table", "Sample List", "Weighin-in List Info", "Weighin-in List", "Method Info", "Method",
                    "Result Info", "Result", "Statistic", "Blackout", "Interruption", "System", "Measurements" }, workbook.Worksheets.Select(s => s.Name));
                // Multi-line results become one row each.
                Assert.Equal(new[] { "Result", "1.621", "39.127", "9.564" }, Column(workbook.Worksheet("Result"), 15).Take(4));
                Assert.Equal(new[] { "Step", "2" }, Column(workbook.Worksheet("Interruption"), 1));
                // One row per measurement, the reference as R.
                Assert.Equal(79, workbook.Worksheet("Measurements").LastRowUsed().RowNumber());
                Assert.Equal("R", workbook.Worksheet("Measurements").Cell(2, 2).GetString());
                // The export names the statistics' columns by their captions; the next report keeps the internal names.
                Assert.Equal("Result Name", workbook.Worksheet("Statistic").Cell(1, 2).GetString());
                // Read after the export, this shows that the caption renaming did not stay on the
                // statistics table.
                Assert.Contains("resultName", Statistic.GetDtReport().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }

            // Coal analysis without interruption or blackout, checkweigher in weight mode.
            (tables, preview, workbook) = ReportAndExport(DataManager.DataSource.DRIVE, "ana-2026-07-08-coal");
            using (workbook)
            {
                Assert.Equal(11, tables.Tables.Count);
                Assert.Equal((true, false, false, false, true), (Report.has_checkweigher, Report.has_checkweigherTolerancePercent,
                    Report.has_detailband_interruption, Report.has_detailband_blackout, Report.has_detailband_volatilecorrection));
                Assert.Contains("\nASTM Result\n", preview);
                Assert.Contains("\nTolerance -\n", preview);
                Assert.Contains("\nVolatile Correction\n", preview);
                Assert.DoesNotContain("Power Blackouts", preview);
                Assert.DoesNotContain("Interruptions", preview);

                Assert.Contains("ASTM Calibration", workbook.Worksheets.Select(s => s.Name));
                Assert.DoesNotContain(workbook.Worksheets, s => s.Name == "Blackout" || s.Name == "Interruption");
                Assert.Contains("Reference coal low", Column(workbook.Worksheet("ASTM Calibration"), 1));
            }
        }

        [Fact]
        public void WithoutAnAnalysisThereIsNoReportAndNoExport()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmMain form = new frmMain())
            {
                form.Show();
                // Queues answers for the two messages the two clicks show, in order.
                driver.OnMessage().OnMessage();
                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiReport").PerformClick();
                DialogDriver.Field<ToolStripMenuItem>(form, "tsmiExportXls").PerformClick();
                Assert.Equal(new[] { "There is no data to create a report.", "There is no data to export." }, driver.Messages);
            }
        }
    }
}
