/*
 * Lets the user choose where a sample list is exported (instrument or drive), name it and give an
 * author, keeping every choice in the SamplelistExport passed in. The form holds no state of its
 * own: each event writes to that object or asks it to act, then RefreshForm or RefreshButtons
 * reads the values back into the controls. Export is enabled only when a location, a name and an
 * author are all non-empty.
 */
using System;
using System.Windows.Forms;

using prepDATA20.Module.Tools.SamplelistEditor;

namespace prepDATA20.Tools.SamplelistEditor.Forms
{
    public partial class frmSamplelistExport : Form
    {
        private SamplelistExport samplelistExport;

        public frmSamplelistExport(SamplelistExport samplelistExport)
        {
            this.InitializeComponent();

            this.samplelistExport = samplelistExport;

            this.InitCbExportLocation();
            this.RefreshForm();
        }

        #region Form

        private void InitCbExportLocation()
        {
            // The add order must match LocationType, because SelectedIndex is cast to and from
            // that enum.
            this.cbExportLocationType.Items.Add(SamplelistExport.LocationType.prepASH.ToString());
            this.cbExportLocationType.Items.Add(SamplelistExport.LocationType.Drive.ToString());

            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so nothing is
            // written back to samplelistExport here.
            this.cbExportLocationType.SelectedIndex = (int)this.samplelistExport.GetLocationType();
        }

        private void RefreshForm()
        {
            // Only the file name part of the location is shown; an empty label counts as no
            // location chosen, which disables both the author button and Export.
            this.lblLocation.Text = System.IO.Path.GetFileName(this.samplelistExport.GetLocation());
            // Setting these texts raises their TextChanged handlers, which write the same values
            // back to samplelistExport.
            this.tbSamplelistName.Text = this.samplelistExport.GetSamplelistName();
            this.tbAuthor.Text = this.samplelistExport.GetAuthor();

            // On the instrument the author is one of its users (SelectAuthor). A file holds no
            // users, so there the author is typed.
            bool isDrive = this.samplelistExport.GetLocationType() == SamplelistExport.LocationType.Drive;
            this.tbAuthor.ReadOnly = !isDrive;
            this.btnSelectAuthor.Enabled = !isDrive && (this.lblLocation.Text.Length > 0);
            this.RefreshButtons();
        }

        private void RefreshButtons()
        {
            this.btnExport.Enabled = (this.lblLocation.Text.Length > 0) && (this.tbSamplelistName.Text.Length > 0) && (this.tbAuthor.Text.Length > 0);
        }

        #endregion

        #region Events

        private void cbExportLocationType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The cast works only because the items were added in LocationType order; RefreshForm
            // then switches the author box between typed and selected.
            this.samplelistExport.SetLocationType((SamplelistExport.LocationType)this.cbExportLocationType.SelectedIndex);
            this.RefreshForm();
        }

        private void btnSelectLocation_Click(object sender, EventArgs e)
        {
            // The out value is discarded; RefreshForm reads the new location from samplelistExport
            // instead.
            this.samplelistExport.SelectLocation(out _);
            this.RefreshForm();
        }

        private void btnSelectAuthor_Click(object sender, EventArgs e)
        {
            this.samplelistExport.SelectAuthor(this.samplelistExport.GetAuthor());
            this.RefreshForm();
        }

        private void tbSamplelistName_TextChanged(object sender, EventArgs e)
        {
            this.samplelistExport.SetSamplelistName(this.tbSamplelistName.Text);
            this.RefreshButtons();
        }

        private void tbAuthor_TextChanged(object sender, EventArgs e)
        {
            this.samplelistExport.SetAuthor(this.tbAuthor.Text);
            this.RefreshButtons();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // On a false result the form stays open so the user can change the name or the
            // location and retry.
            if (this.samplelistExport.ExportSamplelist())
            {
                // OK is set only here, so the caller can tell a finished export from a plain
                // close.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
