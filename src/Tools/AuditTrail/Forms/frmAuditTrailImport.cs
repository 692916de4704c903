/*
 * Dialog for choosing where an audit trail is imported from and starting the import; the form
 * keeps no data of its own beyond the AuditTrailImport it is given. The combo box and the Select
 * button write the location type and location into that object, and each change is followed by
 * RefreshForm so the label and Import button match its current location. Import calls Select on
 * the object and closes with OK only when that returns true.
 */
using System;
using System.Windows.Forms;

using prepDATA20.Tools.AuditTrail.Source;

namespace prepDATA20.Tools.AuditTrail.Forms
{
    public partial class frmAuditTrailImport : Form
    {
        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        private AuditTrailImport auditTrailImport;

        public frmAuditTrailImport(AuditTrailImport auditTrailImport)
        {
            this.InitializeComponent();

            this.auditTrailImport = auditTrailImport;

            this.InitCbImportLocation();
            this.RefreshForm();
        }

        #region Form   

        private void InitCbImportLocation()
        {
            // The add order must match LocationType, because SelectedIndex is cast to and from
            // that enum.
            this.cbImportLocationType.Items.Clear();
            this.cbImportLocationType.Items.Add(AuditTrailImport.LocationType.prepASH.ToString());
            this.cbImportLocationType.Items.Add(AuditTrailImport.LocationType.Drive.ToString());

            // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so setup
            // never writes the type back.
            this.cbImportLocationType.SelectedIndex = (int)this.auditTrailImport.GetLocationType();
        }

        private void RefreshForm()
        {
            // Shows only the last path segment. An empty location disables Import.
            this.lblLocation.Text = System.IO.Path.GetFileName(this.auditTrailImport.GetLocation());
            this.btnImport.Enabled = this.lblLocation.Text.Length > 0;
        }

        #endregion

        #region Events 

        private void cbImportLocationType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.auditTrailImport.SetLocationType((AuditTrailImport.LocationType)this.cbImportLocationType.SelectedIndex);
            this.RefreshForm();
        }

        private void btnSelectLocation_Click(object sender, EventArgs e)
        {
            this.auditTrailImport.SelectLocation();
            // SelectLocation may change the location, so the label and Import state are read
            // again.
            this.RefreshForm();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // On a false result the dialog stays open so the user can change the selection.
            if (this.auditTrailImport.Select())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing this way leaves DialogResult at Cancel for a ShowDialog caller.
            this.Close();
        }

        #endregion
    }
}
