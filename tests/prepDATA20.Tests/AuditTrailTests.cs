using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using prepDATA20.Module;
using prepDATA20.Tools.AuditTrail;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>Needs the instrument stand-in (stubs/Instrument/start.sh) on 127.0.0.1.</summary>
    public class AuditTrailTests
    {
        /// <summary>
        /// Reaches the viewer through the form's private field and starts export or import. The
        /// task opens its dialogs only after it starts, so callers queue their steps first.
        /// </summary>
        private static Task Run(frmAuditTrailViewer form, bool export)
        {
            AuditTrailViewer viewer = DialogDriver.Field<AuditTrailViewer>(form, "auditTrailViewer");
            return export ? viewer.ExportAsync() : viewer.ImportAsync();
        }

        /// <summary>
        /// Joins each row's fields with "|" so that tables compare as string arrays. The first
        /// field is the entry number that the first test parses.
        /// </summary>
        private static string[] Rows(frmAuditTrailViewer form) =>
            ((DataTable)DialogDriver.Field<GridControl>(form, "gdcAuditTrail").DataSource).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();

        private static string Source(frmAuditTrailViewer form) => DialogDriver.Field<LabelControl>(form, "lblSource").Text;

        private static void ImportFromInstrument(DialogDriver driver, frmAuditTrailViewer form)
        {
            // Steps match the topmost form in queue order: the import dialog's location button,
            // then the instrument selection, then the import dialog again for Import.
            driver.On("frmAuditTrailImport", f => DialogDriver.Click(f, "btnSelectLocation"))
                .OnSelectPrepAsh()
                .On("frmAuditTrailImport", f => DialogDriver.Click(f, "btnImport"));
            DialogDriver.Wait(Run(form, false));
        }

        [Fact]
        public void ImportFromInstrumentShowsEntriesNewestFirstWithDeviceName_AndExportedFileImportsTheSame()
        {
            DatabaseData databaseData = new DatabaseData();
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (DialogDriver driver = new DialogDriver())
            using (frmAuditTrailViewer form = new frmAuditTrailViewer(ref databaseData))
            {
                form.Show();
                ImportFromInstrument(driver, form);

                string[] fromInstrument = Rows(form);
                // Entries must be strictly more than one and in descending order, so newest first.
                int[] entries = fromInstrument.Select(r => int.Parse(r.Split('|')[0])).ToArray();
                Assert.True(entries.Length > 1);
                Assert.Equal(entries.OrderByDescending(e => e), entries);
                Assert.Equal("PREPASH0001234 (127.0.0.1)", Source(form));

                // The save dialog gets file + ".dat", but the re-import and the cleanup below use
                // file + "_audit.dat".
                driver.OnFile("Export to Drive", file + ".dat", "Save").OnMessage();
                DialogDriver.Wait(Run(form, true));
                Assert.Equal(new[] { "Audit trail was exported successfully." }, driver.Messages);
                // Later reads go to the instrument again, not to the export's temp file.
                Assert.False(DatabaseManager.IsLocalDatabase);

                driver.On("frmAuditTrailImport", f =>
                    {
                        // Index 1 of the location type is committed as a user would do it, so
                        // Select Location opens the "Select File" dialog instead of the instrument
                        // selection.
                        DialogDriver.Choose(DialogDriver.Field<ComboBox>(f, "cbImportLocationType"), 1);
                        DialogDriver.Click(f, "btnSelectLocation");
                    })
                    .OnFile("Select File", file + "_audit.dat", "Open")
                    .On("frmAuditTrailImport", f => DialogDriver.Click(f, "btnImport"));
                DialogDriver.Wait(Run(form, false));

                // The exported file gives back exactly the rows read from the instrument.
                Assert.Equal(fromInstrument, Rows(form));
                Assert.Equal("PREPASH0001234 (" + Path.GetFileName(file) + "_audit.dat)", Source(form));
            }
            File.Delete(file + "_audit.dat");
        }

        [Fact]
        public void ExportWithNoDataSaysSo()
        {
            DatabaseData databaseData = new DatabaseData();
            using (DialogDriver driver = new DialogDriver())
            using (frmAuditTrailViewer form = new frmAuditTrailViewer(ref databaseData))
            {
                form.Show();
                driver.OnMessage();
                // Nothing was imported, so only a message box step is queued and no file dialog is
                // expected.
                DialogDriver.Wait(Run(form, true));
                Assert.Equal(new[] { "There is no data to export." }, driver.Messages);
            }
        }

        [Fact]
        public void ExportThatCannotWriteItsFileSaysSo()
        {
            DatabaseData databaseData = new DatabaseData();
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A folder already has the export's name, so no file can be written there.
            Directory.CreateDirectory(file + "_audit.dat");
            using (DialogDriver driver = new DialogDriver())
            using (frmAuditTrailViewer form = new frmAuditTrailViewer(ref databaseData))
            {
                form.Show();
                // Imports first so that there is data; without it the export would stop at the
                // no-data message before the file dialog.
                ImportFromInstrument(driver, form);
                driver.OnFile("Export to Drive", file + ".dat", "Save").OnMessage();
                DialogDriver.Wait(Run(form, true));
                Assert.Equal(new[] { "An error occurred while exporting the audit trail." }, driver.Messages);
            }
            Directory.Delete(file + "_audit.dat");
        }
    }
}
