/*
 * A thin dialog over a SamplelistImport object that holds all the state: location type, location
 * and sample list name. Each control event calls one method on that object, and RefreshForm then
 * reads the state back into the labels and the enabled state of the buttons, so the form keeps no
 * copy of its own. Import closes the dialog with OK only when ImportSamplelist reports success.
 */
using System;
using System.Windows.Forms;

using prepDATA20.Module.Tools.SamplelistEditor;

namespace prepDATA20.Tools.SamplelistEditor.Forms
{
    public partial class frmSamplelistImport : Form
    {
        private SamplelistImport samplelistImport;

        public frmSamplelistImport(SamplelistImport samplelistImport)
        {
            this.InitializeComponent();

            this.samplelistImport = samplelistImport;

            this.InitCbImportLocation();
            this.RefreshForm();
        }

        #region Form   

        /// <summary>
        /// Replaces the designer's items with the enum names. Because SelectedIndex comes from
        /// casting the enum, the item order must match the enum's underlying values.
        /// </summary>
        private void InitCbImportLocation()
        {
            this.cbImportLoactionType.Items.Clear();
            this.cbImportLoactionType.Items.Add(SamplelistImport.LocationType.prepASH.ToString());
            this.cbImportLoactionType.Items.Add(SamplelistImport.LocationType.Drive.ToString());

            this.cbImportLoactionType.SelectedIndex = (int)this.samplelistImport.GetLocationType();
        }

        private void RefreshForm()
        {
            // Only the last path segment is shown. An empty location gives an empty label, which
            // disables both sample list selection and Import in RefreshButtons.
            this.lblLocation.Text = System.IO.Path.GetFileName(this.samplelistImport.GetLocation());
            this.tbSamplelistName.Text = this.samplelistImport.GetSamplelistName();
            this.RefreshButtons();
        }

        /// <summary>
        /// A sample list can be chosen only once a location is shown, and importing needs both a
        /// location and a name.
        /// </summary>
        private void RefreshButtons()
        {
            this.btnSelectSamplelist.Enabled = this.lblLocation.Text.Length > 0;
            this.btnImport.Enabled = (this.lblLocation.Text.Length > 0) && (this.tbSamplelistName.Text.Length > 0);
        }

        #endregion

        #region Events 

        private void cbImportSource_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Casts the index back to the enum, so it relies on the same order used in
            // InitCbImportLocation.
            this.samplelistImport.SetLocationType((prepDATA20.Module.Tools.SamplelistEditor.SamplelistImport.LocationType)this.cbImportLoactionType.SelectedIndex);
            this.RefreshForm();
        }

        private void btnSelectLocation_Click(object sender, EventArgs e)
        {
            this.samplelistImport.SelectLocation();
            this.RefreshForm();
        }

        private void btnSelectSamplelist_Click(object sender, EventArgs e)
        {
            // The out value is discarded because RefreshForm reads the name back from the object.
            this.samplelistImport.SelectSamplelist(out _);
            this.RefreshForm();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open so the selection can be changed. On success, OK
            // tells the caller an import happened.
            if(this.samplelistImport.ImportSamplelist())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }  

        private void btnClose_Click(object sender, EventArgs e)
        {
            // When the form is shown modally, closing without setting DialogResult makes
            // ShowDialog report Cancel.
            this.Close();
        }

        #endregion
    }
}
