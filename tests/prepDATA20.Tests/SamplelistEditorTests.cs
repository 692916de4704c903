using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MySqlConnector;
using prepDATA20.Module;
using prepDATA20.Tools.SamplelistEditor.Forms;
using Xunit;

namespace prepDATA20.Tests
{
    /// <summary>
    /// The sample list editor with its export and import dialogs, as a user drives them. Needs the
    /// instrument stand-in (stubs/Instrument/start.sh) on 127.0.0.1.
    /// </summary>
    public class SamplelistEditorTests
    {
        /// <summary>
        /// An editor with samples 1 and 3 selected, a new file (a new name gets "_samplelist"
        /// before its extension, see SamplelistExport.Select_FilePath) and a new list name.
        /// </summary>
        private static frmSamplelistEditor Editor(out string file, out string name)
        {
            // A random temp path without an extension. Export is given file + ".dat", and the
            // written file is then found at file + "_samplelist.dat", which is the path the tests
            // import from and delete.
            file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The GUID keeps each run's list name unique on the instrument, because exporting a
            // name that already exists there is refused.
            name = "Test " + Guid.NewGuid().ToString("N");
            DatabaseData databaseData = new DatabaseData();
            frmSamplelistEditor form = new frmSamplelistEditor(ref databaseData);
            form.Show();
            DataTable dt = Table(form);
            // The columns are: an unnamed first column that Rows skips, then select, position,
            // name and two text columns. Row 1 therefore reads "True|1|Topsoil A|S-1|Top" in Rows,
            // and row 0 holds the reference "R".
            dt.Rows[1].ItemArray = new object[] { "", true, "1", "Topsoil A", "S-1", "Top" };
            dt.Rows[3].ItemArray = new object[] { "", true, "3", "Peat", "P-1", "Peat" };
            // Row 2 gets a name but stays unselected, and after a round trip it comes back as
            // "False|2|||", so the names of unselected rows are not exported.
            dt.Rows[2]["name"] = "not selected";
            return form;
        }

        /// <summary>
        /// Reads the editor's private table, so tests set selections and positions directly instead
        /// of typing into the grid.
        /// </summary>
        private static DataTable Table(frmSamplelistEditor form) => DialogDriver.Field<Tools.SamplelistEditor.SamplelistEditor>(form, "samplelistEditor").dtSamplelist;

        /// <summary>
        /// PerformClick raises Click synchronously, so any modal dialog it opens must already have
        /// a handler queued on the driver.
        /// </summary>
        private static void Click(Form form, string button) => DialogDriver.Field<Button>(form, button).PerformClick();

        /// <summary>The instrument stand-in at its fixed address, or the file in the file dialog.</summary>
        private static DialogDriver Location(DialogDriver driver, string file, string title, string button) => file == null
            ? driver.OnSelectPrepAsh()
            : driver.OnFile(title, file, button);

        /// <summary>
        /// Export through the export dialog; true when it closed, i.e. the list was written. With
        /// message, the message box that the export shows is answered.
        /// </summary>
        private static bool Export(frmSamplelistEditor form, DialogDriver driver, string file, string name, bool message = false)
        {
            Click(form, "btnExport");
            // The export dialog is still open after the click returns. Single fails if a dialog
            // from an earlier call were left open, which is why it is disposed below.
            frmSamplelistExport export = Application.OpenForms.OfType<frmSamplelistExport>().Single();
            // The index matches Location: 0 picks the instrument and 1 picks a file.
            DialogDriver.Choose(DialogDriver.Field<ComboBox>(export, "cbExportLocationType"), file == null ? 0 : 1);
            // Queued before btnSelectLocation opens the instrument or file dialog that this
            // handler answers.
            Location(driver, file, "Export to Drive", "Save");
            Click(export, "btnSelectLocation");
            // Queued here so that it answers the modal message box that btnExport shows, either
            // the refusal or the error.
            if (message) driver.OnMessage();
            DialogDriver.Field<TextBox>(export, "tbSamplelistName").Text = name;
            DialogDriver.Field<TextBox>(export, "tbAuthor").Text = "Tester";
            Click(export, "btnExport");
            // On success the dialog closes and is disposed, so IsDisposed is true. On refusal or
            // error it stays open and this returns false.
            bool written = export.IsDisposed;
            export.Dispose();
            return written;
        }

        /// <summary>
        /// Skip(1) drops the unnamed first column. DBNull values join as empty strings, which is
        /// how an unselected row reads "False|2|||".
        /// </summary>
        private static string[] Rows(frmSamplelistEditor form) => Table(form).AsEnumerable().Select(r => string.Join("|", r.ItemArray.Skip(1))).ToArray();

        /// <summary>Import through the import dialog; with message, the message box after it is answered.</summary>
        private static string[] Import(frmSamplelistEditor form, DialogDriver driver, string file, string name, bool message = false)
        {
            // The import dialog is modal, so the whole chain is queued in order before btnImport
            // is clicked: choose the location, select it, answer the file dialog or instrument
            // choice, open the list selection, pick the row, then import.
            driver.On("frmSamplelistImport", f =>
            {
                DialogDriver.Choose(DialogDriver.Field<ComboBox>(f, "cbImportLoactionType"), file == null ? 0 : 1);
                DialogDriver.Click(f, "btnSelectLocation");
            });
            Location(driver, file, "Select File", "Open")
                .On("frmSamplelistImport", f => DialogDriver.Click(f, "btnSelectSamplelist"))
                .On("frmSelectSamplelist", f =>
                {
                    DataGridView dgv = DialogDriver.Field<DataGridView>(f, "dgvSelectSamplelist");
                    // Single also checks that the name was stored exactly once: it fails on no
                    // match and on duplicates.
                    dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["samplelistName"].Value == name).Cells["samplelistName"];
                    DialogDriver.Click(f, "btnOk");
                })
                .On("frmSamplelistImport", f => DialogDriver.Click(f, "btnImport"));
            // Queued after the dialog's steps, so it answers the box shown once btnImport has run.
            if (message) driver.OnMessage();
            Click(form, "btnImport");
            return Rows(form);
        }

        [Fact]
        public void ExportToInstrumentAndDrive_ImportOfEachGivesTheSelectedSamplesBack()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmSamplelistEditor form = Editor(out string file, out string name))
            {
                // The first export goes to the instrument. The second, with the same name, goes to
                // a new file and is accepted there.
                Assert.True(Export(form, driver, null, name));
                Assert.True(Export(form, driver, file + ".dat", name));

                // null imports from the instrument. The file path carries the "_samplelist" suffix
                // that the export added.
                foreach (string source in new[] { null, file + "_samplelist.dat" })
                {
                    // btnNew resets the grid, so the rows compared afterwards come from the import
                    // and not from the table Editor edited.
                    Click(form, "btnNew");
                    string[] rows = Import(form, driver, source, name);
                    // Only the first five rows are compared. The reference row comes back
                    // selected, and rows 2 and 4 come back empty and unselected.
                    Assert.Equal(new[] { "True|R|Reference|-|-", "True|1|Topsoil A|S-1|Top", "False|2|||", "True|3|Peat|P-1|Peat", "False|4|||" }, rows.Take(5));
                }
                File.Delete(file + "_samplelist.dat");
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExportWithANameThatExistsIsRefused(bool toDrive)
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmSamplelistEditor form = Editor(out string file, out string name))
            {
                // The first export creates the list. For a drive export, the second call below
                // writes to the file this one produced, so the name is found there.
                Assert.True(Export(form, driver, toDrive ? file + ".dat" : null, name));
                // Refused: the dialog stays open, and the message is answered through the message
                // flag.
                Assert.False(Export(form, driver, toDrive ? file + "_samplelist.dat" : null, name, true));
                // Messages holds the text of each box the driver answered, so exactly one box was
                // shown.
                Assert.Equal(new[] { $"A sample list '{name}' already exists!" }, driver.Messages);
                File.Delete(file + "_samplelist.dat");
            }
        }
    
        [Fact]
        public void ExportWithoutTheReferenceKeepsThePositionsOfTheSamples()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmSamplelistEditor form = Editor(out _, out string name))
            {
                // The reference is unselected for the export, yet the import below still returns
                // it selected, and samples 1 and 3 stay at their positions.
                Table(form).Rows[0]["select"] = false;
                Assert.True(Export(form, driver, null, name));

                Click(form, "btnNew");
                Assert.Equal(new[] { "True|R|Reference|-|-", "True|1|Topsoil A|S-1|Top", "False|2|||", "True|3|Peat|P-1|Peat" }, Import(form, driver, null, name).Take(4));
            }
        }

        [Fact]
        public void ExportThatFailsOnASampleRowLeavesNoListThatBlocksTheName()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmSamplelistEditor form = Editor(out _, out string name))
            {
                // Sample 3 is given position 1, the same as sample 1, which makes inserting the
                // sample rows fail.
                Table(form).Rows[3]["position"] = "1";
                Assert.False(Export(form, driver, null, name, true));
                Assert.Equal(new[] { "An error occurred while inserting samplelist into database." }, driver.Messages);

                Table(form).Rows[3]["position"] = "3";
                // The same name is accepted after the failure, so the failed export left no list
                // under that name.
                Assert.True(Export(form, driver, null, name));
            }
        }

        [Fact]
        public void ImportOfAListBeyondTheTemplateKeepsTheCurrentList()
        {
            using (DialogDriver driver = new DialogDriver())
            using (frmSamplelistEditor form = Editor(out _, out string name))
            {
                // A list from a larger plate.
                Table(form).Rows[3]["position"] = "30";
                // Exported with sample 3 at position 30.
                Assert.True(Export(form, driver, null, name));
                // Restored before the snapshot, so the current grid differs from the exported
                // list.
                Table(form).Rows[3]["position"] = "3";
                string[] current = Rows(form);

                // The import fails with a message and leaves the grid exactly as it was.
                Assert.Equal(current, Import(form, driver, null, name, true));
                Assert.Equal(new[] { "An error occurred while importing samplelist." }, driver.Messages);
            }
        }

        /// <summary>
        /// Sets the user column of the instrument's state table. The statement has no WHERE clause,
        /// so every row is changed.
        /// </summary>
        private static void InstrumentUser(string user)
        {
            using (var connection = MySqlAccess.GetMySqlConnection("127.0.0.1"))
            using (var command = new MySqlCommand("UPDATE state SET user = @user", connection))
            {
                command.Parameters.AddWithValue("@user", user);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The service user sees only lists by SERVICE, of which the instrument has none; the file
        /// holds no list.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ImportWithNoActiveListShowsAnEmptySelection(bool fromDrive)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Builds an SQLite file that holds only an empty samplelistinformation table and
            // encrypts it into the _samplelist.dat file that the drive import opens.
            DatabaseManager.SQLiteSourcePath = file + ".db";
            SQLiteAccess.ExecuteNonQuery("CREATE TABLE samplelistinformation (samplelistId TEXT, samplelistName TEXT, creationDate INTEGER, author TEXT, status INTEGER)");
            new CryptoHandler().CreateEncryptedFile(file + ".db", file + "_samplelist.dat");
            // With the user set to SERVICE, the instrument import also shows no list.
            InstrumentUser("SERVICE");
            // -1 tells a selection that was never shown apart from one that was shown with no
            // rows.
            int shown = -1;
            try
            {
                using (DialogDriver driver = new DialogDriver())
                using (frmSamplelistEditor form = Editor(out _, out _))
                {
                    driver.On("frmSamplelistImport", f =>
                    {
                        DialogDriver.Choose(DialogDriver.Field<ComboBox>(f, "cbImportLoactionType"), fromDrive ? 1 : 0);
                        DialogDriver.Click(f, "btnSelectLocation");
                    });
                    Location(driver, fromDrive ? file + "_samplelist.dat" : null, "Select File", "Open")
                        .On("frmSamplelistImport", f => DialogDriver.Click(f, "btnSelectSamplelist"))
                        .On("frmSelectSamplelist", f =>
                        {
                            shown = DialogDriver.Field<DataGridView>(f, "dgvSelectSamplelist").Rows.Count;
                            // Cancel, and then Close on the import dialog, let the btnImport click
                            // return without importing anything.
                            DialogDriver.Click(f, "btnCancel");
                        })
                        .On("frmSamplelistImport", f => DialogDriver.Click(f, "btnClose"));
                    Click(form, "btnImport");
                    Assert.Equal(0, shown);
                }
            }
            finally
            {
                // Restores the user even if an assertion failed, since the other tests import as
                // that user.
                InstrumentUser("Administrator");
                File.Delete(file + ".db");
                File.Delete(file + "_samplelist.dat");
            }
        }
    }
}
