/*
 * Checks the prepASH selection grid. The test fills the form's private selection table, runs its
 * private loader, then clicks a cell and presses Enter by invoking the grid's protected handlers
 * through reflection.
 */
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace prepDATA20.Tests
{
    public class SelectPrepAshGridTests
    {
        /// <summary>
        /// The instrument the user clicks in the found list and confirms with Enter is the one handed on.
        /// </summary>
        [Fact]
        public void ClickedInstrumentIsHandedOn()
        {
            string ip = null, name = null;
            using (var form = new frmSelectPrepASH("Select prepASH", s => ip = s, s => name = s, null))
            {
                form.Show();
                var found = new DataTable("TcpScan");
                foreach (string column in new[] { "IP", "Name", "Software", "Status" }) found.Columns.Add(column);
                for (int i = 1; i <= 3; i++) found.Rows.Add($"127.0.0.{i}", $"PREPASH000000{i}", "2.0", "");
                // What the search does once the scan has found these.
                const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(frmSelectPrepASH).GetField("dtSelection", Private).SetValue(form, found);
                typeof(frmSelectPrepASH).GetMethod("GdvSelectPrepASH_LoadSelection", Private).Invoke(form, null);
                // The grid control's first child is the DataGridView that receives the mouse and
                // key events.
                var rows = (DataGridView)((Control)typeof(frmSelectPrepASH).GetField("gdcSelectPrepASH", Private).GetValue(form)).Controls[0];
                // Lets the grid lay out its rows, so the display rectangle below is not empty.
                Application.DoEvents();

                // Column 1 of row 2 is the third instrument's cell.
                var cell = rows.GetCellDisplayRectangle(1, 2, false);
                var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0);
                typeof(Control).GetMethod("OnMouseDown", Private).Invoke(rows, new object[] { click });
                typeof(Control).GetMethod("OnMouseUp", Private).Invoke(rows, new object[] { click });
                typeof(Control).GetMethod("OnKeyDown", Private).Invoke(rows, new object[] { new KeyEventArgs(Keys.Enter) });

                // Both callbacks got the clicked row, not the first one.
                Assert.Equal(("127.0.0.3", "PREPASH0000003"), (ip, name));
            }
        }
    }
}
