/*
 * Hosts an audit trail grid whose import and export work is handed to an AuditTrailViewer built in
 * the constructor, and the two menu items only await that object's methods. Database settings are
 * saved before the viewer is created and restored when the form closes, so the two calls bracket
 * the form's whole lifetime. ShowProgressPanel switches the busy state and Load_DataGrivView binds
 * a result table.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using prepDATA20.Module;
using prepDATA20.Module.Tools;
using prepDATA20.Utility;

namespace prepDATA20.Tools.AuditTrail
{
    public partial class frmAuditTrailViewer : Form
    {
        private AuditTrailViewer auditTrailViewer;

        public frmAuditTrailViewer(ref DatabaseData databaseData)
        {
            this.InitializeComponent();

            // Runs before AuditTrailViewer is constructed, so the snapshot holds the settings as
            // they were before the viewer exists.
            DatabaseManager.SaveCurrentSettings();

            this.auditTrailViewer = new AuditTrailViewer(this, ref databaseData);

            // Keeps the hidden panel above the docked grid so it is visible whenever
            // ShowProgressPanel shows it.
            progressPanelAuditTrail.BringToFront();
            SystemTools.Set_Double_Buffering(gdcAuditTrail);
        }

        private void frmAuditTrailViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the constructor's SaveCurrentSettings on every close, including the Close
            // button bound as CancelButton.
            DatabaseManager.RestoreSavedSettings();
        }

        private async void miAuditTrail_Import_Click(object sender, EventArgs e)
        {
            await this.auditTrailViewer.ImportAsync();
        }

        private async void miAuditTrail_Export_Click(object sender, EventArgs e)
        {
            await this.auditTrailViewer.ExportAsync();
        }

        /// <summary>
        /// Passing true disables Close and the grid and shows the panel with descriptionText, and
        /// false reverses this. Refresh paints the panel at once instead of waiting for the next
        /// message loop pass.
        /// </summary>
        public void ShowProgressPanel(bool enabled, string descriptionText = "")
        {
            this.btnClose.Enabled = !enabled;
            this.gdcAuditTrail.Enabled = !enabled;
            this.progressPanelAuditTrail.Description = descriptionText;
            this.progressPanelAuditTrail.Visible = enabled;
            this.progressPanelAuditTrail.Refresh();
        }

        /// <summary>
        /// Binding makes the grid build columns from the table, and the lookups below expect entry,
        /// datetime and msg columns in it.
        /// </summary>
        public void Load_DataGrivView(DataTable dtDataSource, string sourceInfo)
        {
            this.lblSource.Text = sourceInfo;

            this.gdcAuditTrail.DataSource = dtDataSource;

            GridView gdvMain = this.gdcAuditTrail.MainView as GridView;

            if (gdvMain != null)
            {
                gdvMain.Columns["entry"].Caption = "Entry";
                gdvMain.Columns["entry"].OptionsColumn.FixedWidth = true;

                gdvMain.Columns["datetime"].Caption = "Date";
                gdvMain.Columns["datetime"].OptionsColumn.FixedWidth = true;

                gdvMain.Columns["msg"].Caption = "Message";

                // Entry and datetime are fixed at 60 and 150 pixels and cannot be resized, leaving
                // Message to take up width changes.
                gdvMain.Columns["entry"].Width = 60;
                gdvMain.Columns["datetime"].Width = 150;

                // Left-aligns every column, including numeric ones the grid would otherwise
                // right-align.
                foreach (DevExpress.XtraGrid.Columns.GridColumn gdcColumn in gdvMain.Columns)
                {
                    gdcColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                }

                gdvMain.Columns["entry"].OptionsColumn.AllowSize = false;
                gdvMain.Columns["datetime"].OptionsColumn.AllowSize = false;
            }
        }
    }
}
