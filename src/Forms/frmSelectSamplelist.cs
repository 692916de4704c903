using System;
using System.Data;
using System.Windows.Forms;

namespace prepDATA20
{
    /// <summary>
    /// Lists sample lists (rows of samplelistinformation) to pick one from. On OK the chosen
    /// list's id is in ReturnValueSamplelistId.
    /// </summary>
    public partial class frmSelectSamplelist : Form
    {
        public string ReturnValueSamplelistId { get; private set; } = string.Empty;

        public frmSelectSamplelist(in DataTable dtSelection, in string caption)
        {
            InitializeComponent();
            this.Text = caption;

            // The weighing tool passes null when no list fits the plate.
            if (dtSelection != null)
                dgvSelectSamplelist.DataSource = dtSelection.DefaultView.ToTable(false, "samplelistId", "samplelistName", "creationDate", "author");
            btnOk.Enabled = dtSelection?.Rows.Count > 0;
        }

        private void dgvSelectSamplelist_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The columns are made anew with each binding (also when the form is first shown).
            dgvSelectSamplelist.Columns["samplelistId"].Visible = false;
            dgvSelectSamplelist.Columns["samplelistName"].HeaderText = "Sample list";
            dgvSelectSamplelist.Columns["creationDate"].HeaderText = "Created";
            dgvSelectSamplelist.Columns["author"].HeaderText = "Author";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (dgvSelectSamplelist.CurrentRow == null) return;

            ReturnValueSamplelistId = dgvSelectSamplelist.CurrentRow.Cells["samplelistId"].Value.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void dgvSelectSamplelist_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                btnOk_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
