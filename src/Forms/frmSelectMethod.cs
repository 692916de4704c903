/*
 * Shows method rows in a read-only grid and returns the one the user picks. The table is bound to
 * the grid through a BindingSource. OK, a double click and Enter all call SelectMethod, which
 * reads the current row, stores its methodId and sets DialogResult to OK, closing the dialog. With
 * a null table nothing is bound, so the dialog stays open until Cancel or Esc.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using prepDATA20.Utility;

namespace prepDATA20.Forms
{
    /// <summary>
    /// Lists the methods offered (null: none); OK, Enter or a double click returns the focused
    /// method's id.
    /// </summary>
    public class frmSelectMethod : Form
    {
        private readonly BindingSource bdsSelectMethod = new BindingSource();
        private readonly GridControl gdcSelectMethod = new GridControl { Dock = DockStyle.Fill };
        public string ReturnValueMethodId { get; private set; }

        public frmSelectMethod(in DataTable dt, in string caption)
        {
            Text = caption;
            ClientSize = new System.Drawing.Size(600, 400);
            MaximizeBox = MinimizeBox = ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            var gdvSelectMethod = new GridView { GridControl = gdcSelectMethod };
            gdcSelectMethod.MainView = gdvSelectMethod;
            gdvSelectMethod.OptionsBehavior.Editable = false;
            gdvSelectMethod.OptionsView.ShowGroupPanel = false;
            // Parallel arrays: index i gives each column its field, caption and position; for
            // example, methodTyp gets the caption Type at position 1.
            string[] fields = { "methodName", "methodTyp", "author", "creationDate" }, captions = { "Method", "Type", "Author", "Created" };
            gdvSelectMethod.Columns.AddRange(fields.Select((field, i) => new GridColumn { FieldName = field, Caption = captions[i], VisibleIndex = i }));
            // Right-to-left flow puts Cancel, added first, at the right edge with OK to its left.
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK sets no DialogResult of its own, so it closes the dialog only through
            // SelectMethod.
            var btnOk = new Button { Text = "OK", Enabled = DtTools.IsNotEmpty(dt) };
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnOk });
            CancelButton = btnCancel;
            // The Fill grid is added first so it is docked last and takes the space left above the
            // Bottom panel.
            Controls.AddRange(new Control[] { gdcSelectMethod, pnlButtons });

            if (dt != null)
            {
                bdsSelectMethod.DataSource = dt;
                gdcSelectMethod.DataSource = bdsSelectMethod;
            }
            btnOk.Click += (s, e) => SelectMethod();
            gdvSelectMethod.DoubleClick += (s, e) => SelectMethod();
            gdvSelectMethod.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) SelectMethod(); };
        }

        private void SelectMethod()
        {
            // methodId is read from the row although no grid column shows it, so the table must
            // carry that column.
            if (bdsSelectMethod.Current is DataRowView row)
            {
                ReturnValueMethodId = row["methodId"].ToString();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
