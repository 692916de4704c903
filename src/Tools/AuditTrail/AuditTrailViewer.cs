using MySqlConnector;
using prepDATA20.Module;
using prepDATA20.Tools.AuditTrail.Forms;
using prepDATA20.Tools.AuditTrail.Source;
using prepDATA20.Utility;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace prepDATA20.Tools.AuditTrail
{
    public class AuditTrailViewer
    {
        private DatabaseData databaseData;
        private readonly frmAuditTrailViewer frmAuditTrailViewer;
        private readonly AuditTrailImport import;
        private readonly AuditTrailExport export;

        public AuditTrailViewer(
            frmAuditTrailViewer frmAuditTrailViewer,
            ref DatabaseData databaseData)
        {
            this.frmAuditTrailViewer = frmAuditTrailViewer;
            // Only the value is stored. Later reassignments of this field by the ref calls do not
            // reach the caller's variable.
            this.databaseData = databaseData;

            import = new AuditTrailImport();
            export = new AuditTrailExport();
        }

        /// <summary>
        /// Imports audit trail data based on user selections from a form, processes it, and displays the results.
        /// </summary>
        /// <remarks>
        /// This method shows a modal form to collect import parameters from the user. If the form
        /// is accepted, it retrieves audit trail data matching the specified criteria and updates the main view with the
        /// results. Progress is displayed during the import operation. Exceptions are logged and reported to the user.
        /// </remarks>
        /// <returns>A task that represents the asynchronous import operation.</returns>
        public async Task ImportAsync()
        {
            using (frmAuditTrailImport frmAuditTrailImport = new frmAuditTrailImport(import))
            {
                if (frmAuditTrailImport.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            frmAuditTrailViewer.ShowProgressPanel(true, "Importing...");

            try
            {
                DataTable dtDataSource = null;
                string dataSourceInfo = string.Empty;

                // The database reads run on a worker thread so the form stays responsive. Results
                // come back through captured locals, and the grid is loaded after the await, back
                // on the UI thread.
                await Task.Run(() =>
                {
                    dataSourceInfo = import.GetDtInfo(ref databaseData);
                    dtDataSource = import.GetDtAuditTrail(ref databaseData);
                });

                frmAuditTrailViewer.Load_DataGrivView(dtDataSource, dataSourceInfo);
            }
            catch (Exception ex)
            {
                // Error number 1042 only gets a network hint and is not logged. Every other
                // failure is logged.
                if (ex is MySqlException mysqlException && mysqlException.Number == 1042)
                {
                    System.Windows.Forms.MessageBox.Show("Please check your network connection and restart the prepASH search function.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while loading the audit trail.");
                }
            }
            finally
            {
                // This runs on success, failure and error alike. A cancelled dialog returns before
                // the panel is shown, so there is nothing to hide then.
                frmAuditTrailViewer.ShowProgressPanel(false, "");
            }
        }

        /// <summary>
        /// Exports the current audit trail data to a file selected by the user.
        /// </summary>
        /// <remarks>
        /// If there is no data available to export or if the user does not select a file path,
        /// the export operation is canceled. During the export process, a progress indicator is displayed. Upon
        /// successful completion, the viewer window is activated and a notification confirms the export. Any errors that
        /// occur during export are logged and reported to the user.
        /// </remarks>
        /// <returns>A task that represents the asynchronous export operation.</returns>
        public async Task ExportAsync()
        {
            bool success = false;

            // This holds whatever the last import loaded, so export needs a prior successful
            // import.
            DataTable dtExport = import.GetDtExport();
            // The empty check comes before the file dialog, so the user is never asked for a path
            // with nothing to save.
            if (dtExport.IsNullOrEmpty())
            {
                System.Windows.Forms.MessageBox.Show("There is no data to export.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!export.Select_FilePath())
            {
                return;
            }

            try
            {
                frmAuditTrailViewer.ShowProgressPanel(true, "Exporting...");

                await Task.Run(() =>
                {
                    export.ExportAuditTrail(dtExport, import.deviceName);
                });

                // This is reached only if ExportAuditTrail returned without throwing.
                success = true;
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while exporting the audit trail.");
            }
            finally
            {
                frmAuditTrailViewer.ShowProgressPanel(false, "");

                if (success)
                {
                    // The panel is hidden first, then the viewer is brought to front so the
                    // confirmation appears over it.
                    frmAuditTrailViewer.Activate();
                    System.Windows.Forms.MessageBox.Show("Audit trail was exported successfully.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
