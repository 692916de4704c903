using System;
using System.Windows.Forms;

using prepDATA20.Module;

namespace prepDATA20.Tools.SamplelistEditor.Forms
{
    public partial class frmSamplelistEditor : Form
    {
        private SamplelistEditor samplelistEditor;

        public frmSamplelistEditor(ref DatabaseData databaseData)
        {
            this.InitializeComponent();

            // Export and import repoint the database source; RestoreSavedSettings in FormClosing
            // gives the main window its source back.
            DatabaseManager.SaveCurrentSettings();

            this.samplelistEditor = new SamplelistEditor(ref databaseData);
            this.samplelistEditor.LoadSamplelistTemplate();
            this.LoadGrid();
        }

        #region Form

        private void LoadGrid()
        {
            // New template and import replace the table.
            this.dgvSamplelist.DataSource = this.samplelistEditor.dtSamplelist;
        }

        #endregion

        #region Events

        private void dgvSamplelist_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The columns are made anew with each binding (also when the form is first shown).
            this.dgvSamplelist.Columns["samplelistId"].Visible = false;
            this.dgvSamplelist.Columns["select"].HeaderText = "Select";
            this.dgvSamplelist.Columns["position"].HeaderText = "Position";
            this.dgvSamplelist.Columns["position"].ReadOnly = true;
            this.dgvSamplelist.Columns["name"].HeaderText = "Name";
            this.dgvSamplelist.Columns["id"].HeaderText = "ID";
            this.dgvSamplelist.Columns["cluster"].HeaderText = "Group";
            // Row 0 is the reference: its texts stay, its tick says whether it is exported.
            foreach (string column in new[] { "name", "id", "cluster" })
                this.dgvSamplelist.Rows[0].Cells[column].ReadOnly = true;
            // Mono spreads new columns over the width only on the next layout.
            this.dgvSamplelist.PerformLayout();
        }

        private void dgvSamplelist_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A tick is written to the table at once, not only when the cell is left.
            if (this.dgvSamplelist.CurrentCell is DataGridViewCheckBoxCell)
                this.dgvSamplelist.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            this.samplelistEditor.LoadSamplelistTemplate();
            this.LoadGrid();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            this.samplelistEditor.Import();
            this.LoadGrid();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The text being typed reaches the table only when the cell and row edits end.
            this.dgvSamplelist.EndEdit();
            this.BindingContext[this.dgvSamplelist.DataSource].EndCurrentEdit();
            this.samplelistEditor.Export();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmSamplelistEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            DatabaseManager.RestoreSavedSettings();
        }

        #endregion
    }
}
