/*
 * Connects a DataManager's three events to the form's grids and chart. A clear empties the grids
 * in Grids and the chart. A full update refills every view in dependency order. A live-watch
 * update refreshes the data info and, only when new data arrived, the measurement grid and chart.
 * The isRefreshing flag is held during each rebuild so that change events raised by filling the
 * grids return without recalculating. Edits in the result and group editors rerun results and
 * statistics, and unticked legend series hide statistic rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Module;
using prepDATA20.Module.DataGrid;

namespace prepDATA20
{
    /// <summary>
    /// The main window: hosts the views that the Module classes fill when DataManager loads or
    /// clears an analysis, and starts the jobs from its menu.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Shared by ref with the DataManager and with the sample list editor, weighing tool and
        /// audit trail dialogs opened from the menu.
        /// </summary>
        private DatabaseData databaseData = new DatabaseData();
        private DataManager dataManager;
        private Chart chart;
        /// <summary>
        /// Set while the views are rebuilt, so the grids' change events raised by filling them
        /// don't start another recalculation.
        /// </summary>
        private bool isRefreshing;

        public frmMain()
        {
            // The handles are forced right after InitializeComponent and before any DataManager
            // event is wired, so every grid in Grids has its handle before a module first fills
            // it.
            InitializeComponent();
            // Mono binds a grid anew when its handle is made, which drops the column settings the
            // modules made before; so the grids on the hidden tabs get their handles now.
            foreach (DataGridView dgv in Grids)
                _ = dgv.Handle;

            // The three handlers are attached here, before any menu item can open data, so the
            // first load already reaches the views.
            dataManager = new DataManager(ref databaseData);
            dataManager.ClearDgvAndChartEvent += DataManager_ClearDgvAndChartEvent;
            dataManager.UpdateDgvAndChartEvent += DataManager_UpdateDgvAndChartEvent;
            dataManager.UpdateLiveWatchDgvAndChartEvent += DataManager_UpdateLiveWatchDgvAndChartEvent;

            // The same chartControl and dataManager are passed to Chart, Report and SessionLogger,
            // so all three work on one chart and one loaded analysis.
            chart = new Chart(ref chartControl);
            chart.LegendEditedEvent += Chart_LegendEditedEvent;
            Report.Initialize(ref chartControl, ref dataManager);

            SessionLogger.Initialize(ref dataManager);
            SessionLogger.LogApplicationStarted();
        }

        #region DataManager events

        /// <summary>
        /// A new array is built on each access. It holds the grids given handles in the constructor
        /// and emptied on a clear, but not the grids inside splitContainerStatistic's second panel.
        /// </summary>
        private DataGridView[] Grids => new[] { dgvDataInfo, dgvMeasurement, dgvMethodInfo, dgvMethod, dgvSamplelistInfo, dgvSamplelist,
            dgvWeighinginListInfo, dgvWeighinginList, dgvResult, dgvResultEditor, dgvResultEditorAdditional, dgvStatisticEditor,
            dgvVolatilecorrection, dgvCalibrationinformation, dgvMeasurementstop, dgvPowerblackout, dgvSystemInfo };

        private void DataManager_ClearDgvAndChartEvent(object sender, EventArgs e)
        {
            foreach (DataGridView dgv in Grids)
            {
                // Unbinding and then clearing the columns leaves each grid with no columns, so the
                // next Refresh lays them out from scratch.
                dgv.DataSource = null;
                dgv.Columns.Clear();
            }
            Statistic.Clear();
            chart.Chart_Clear();
        }

        /// <summary>
        /// The order matters: results read the weighing-in list and both result editors,
        /// statistics read the results and the group editor.
        /// </summary>
        private void DataManager_UpdateDgvAndChartEvent(object sender, EventArgs e)
        {
            // Set before the first module fills a grid, so the editors' CellValueChanged events
            // raised while they are refilled return at once instead of recalculating views that
            // are only half built.
            isRefreshing = true;
            try
            {
                DataInfo.Refresh(ref dgvDataInfo, ref dataManager);
                Measurement.Refresh(ref dgvMeasurement, ref dataManager);
                MethodInfo.Refresh(ref dgvMethodInfo, ref dataManager);
                Method.Refresh(ref dgvMethod, ref dataManager);
                Samplelistinformation.Refresh(ref dgvSamplelistInfo, ref dataManager);
                Samplelist.Refresh(ref dgvSamplelist, ref dataManager);
                Weighinginlistinfo.Refresh(ref dgvWeighinginListInfo, ref dataManager);
                Weighinginlist.Refresh(ref dgvWeighinginList, ref dataManager);
                ResultEditor.Refresh(ref dataManager, ref dgvResultEditor);
                ResultEditorAdditional.Refresh(ref dataManager, ref splitContainerResultEditor);
                Result.Refresh(ref dgvResult, ref dataManager);
                StatisticEditor.Refresh(ref dataManager, ref splitContainerStatistic);
                Statistic.Refresh(ref dataManager, ref splitContainerStatistic);
                Volatilecorrection.Refresh(dataManager, dgvVolatilecorrection);
                Calibrationinformation.Refresh(dataManager, dgvCalibrationinformation);
                Measurementstop.Refresh(dataManager, dgvMeasurementstop);
                Powerblackout.Refresh(dataManager, dgvPowerblackout);
                SystemInfo.Refresh(dataManager, dgvSystemInfo);
                // The chart comes after all grid modules, and AutoResizeRows runs last because it
                // measures the values already written into the result and statistic grids.
                chart.Refresh(ref dataManager);
                AutoResizeRows();
            }
            finally
            {
                // Reset in finally so that a module that throws does not leave the flag set;
                // otherwise every later editor change would be ignored by
                // RefreshResultAndStatistic.
                isRefreshing = false;
            }
        }

        /// <summary>
        /// Mono does not size rows to the lines of their cells as they are added, so the grids
        /// with several lines per cell get their row heights after each refresh.
        /// </summary>
        private void AutoResizeRows()
        {
            // Takes each grid directly inside a control of the statistic panel, plus dgvResult.
            // Height is the largest line count among a row's cells times (font height + 2) plus 8;
            // a cell "a\nb\nc" with a 13 px font gives 3 × 15 + 8 = 53. A null value counts as one
            // line.
            foreach (DataGridView dgv in splitContainerStatistic.Panel2.Controls.Cast<Control>().SelectMany(panel => panel.Controls.OfType<DataGridView>()).Append(dgvResult))
                foreach (DataGridViewRow row in dgv.Rows)
                    row.Height = row.Cells.Cast<DataGridViewCell>().Max(cell => (cell.Value?.ToString() ?? "").Split('\n').Length) * (dgv.Font.Height + 2) + 8;
        }

        /// <summary>
        /// No isRefreshing guard is set here; only the data info, the measurement grid and the
        /// chart are touched, and the editor grids are left as they are.
        /// </summary>
        private void DataManager_UpdateLiveWatchDgvAndChartEvent(object sender, bool hasNewData)
        {
            DataInfo.Refresh(ref dgvDataInfo, ref dataManager);
            if (hasNewData)
            {
                Measurement.Refresh(ref dgvMeasurement, ref dataManager);
                chart.Refresh(ref dataManager);
            }
        }

        /// <summary>
        /// Positions whose weight series is unticked leave the statistics, as they leave the
        /// report's result rows.
        /// </summary>
        private void Chart_LegendEditedEvent(object sender, EventArgs e)
        {
            // Clearing the current cell first lets any row be hidden, including the one that held
            // it.
            dgvStatisticEditor.CurrentCell = null;
            foreach (DataGridViewRow row in dgvStatisticEditor.Rows)
                row.Visible = Utility.DtTools.IsCheckedInLegend(chartControl.Series, row.Cells["position"].Value?.ToString());
            // Only the statistics are recomputed; the result grid is not refreshed, because the
            // legend only changes which rows are visible.
            Statistic.Refresh(ref dataManager, ref splitContainerStatistic);
            AutoResizeRows();
        }

        #endregion

        #region Grid events

        /// <summary>
        /// Shared by both editor grids. The guard both skips work during a full update and stops a
        /// nested call if refreshing Result or Statistic raises another editor change.
        /// </summary>
        private void RefreshResultAndStatistic()
        {
            if (isRefreshing) return;
            isRefreshing = true;
            try
            {
                Result.Refresh(ref dgvResult, ref dataManager);
                Statistic.Refresh(ref dataManager, ref splitContainerStatistic);
                AutoResizeRows();
            }
            finally
            {
                isRefreshing = false;
            }
        }

        private void dgvDataInfo_CellContentClick(object sender, DataGridViewCellEventArgs e) => DataInfo.CellContentClick(ref dataManager, sender, e);

        /// <summary>
        /// Mono formats a new row's cells before their values are set; such a pass is skipped,
        /// the row is formatted again when it is painted.
        /// </summary>
        private void dgvResult_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null) Result.CellFormatting(ref dgvResult, e);
        }

        private void dgvResult_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) => Result.CellPainting(ref dgvResult, e);

        private void dgvResult_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) => Result.EditingControlShowing(ref dgvResult, e);

        private void dgvResultEditor_CurrentCellDirtyStateChanged(object sender, EventArgs e) => ResultEditor.CurrentCellDirtyStateChanged(ref dgvResultEditor, e);

        private void dgvResultEditorAdditional_CurrentCellDirtyStateChanged(object sender, EventArgs e) => ResultEditorAdditional.CurrentCellDirtyStateChanged(ref dgvResultEditorAdditional, e);

        private void dgvResultEditorAdditional_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) => ResultEditorAdditional.CellFormatting(ref dgvResultEditorAdditional, e);

        /// <summary>
        /// Every committed value change in the result editor reruns results and statistics; changes
        /// raised while the grid is being filled are dropped by the flag.
        /// </summary>
        private void dgvResultEditor_CellValueChanged(object sender, DataGridViewCellEventArgs e) => RefreshResultAndStatistic();

        private void dgvStatisticEditor_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null) StatisticEditor.CellFormatting(ref dgvStatisticEditor, e);
        }

        /// <summary>
        /// A new group name goes to the weighing-in list and the sample list before results and
        /// statistics are worked out again.
        /// </summary>
        private void dgvStatisticEditor_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The flag is checked here as well because RefreshGroupNames runs before
            // RefreshResultAndStatistic's own guard. RowIndex below zero means a header cell, not
            // a group entry.
            if (isRefreshing || e.RowIndex < 0) return;
            Weighinginlist.RefreshGroupNames();
            Samplelist.RefreshGroupNames();
            RefreshResultAndStatistic();
        }

        private void dgvWeighinginList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null) Weighinginlist.CellFormatting(ref dgvWeighinginList, e);
        }

        #endregion

        #region Menu

        /// <summary>
        /// Only the data source is chosen here; the views change solely through the DataManager
        /// events wired in the constructor.
        /// </summary>
        private void tsmiOpenFromDrive_Click(object sender, EventArgs e) => dataManager.Open(DataManager.DataSource.DRIVE);

        private void tsmiOpenFromPrepAsh_Click(object sender, EventArgs e) => dataManager.Open(DataManager.DataSource.PREPASH);

        private void tsmiLiveWatch_Click(object sender, EventArgs e) => dataManager.Open(DataManager.DataSource.LIVEWATCH);

        private void tsmiReport_Click(object sender, EventArgs e) => Report.Create();

        /// <summary>
        /// A new exporter is built on each click, taking the currently loaded analysis from
        /// dataManager.
        /// </summary>
        private void tsmiExportXls_Click(object sender, EventArgs e) => new ExportXLS(ref dataManager).Export();

        private void tsmiExit_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// The tool dialogs are modal and owned by this form, and they work on the same
        /// databaseData as the DataManager.
        /// </summary>
        private void tsmiSamplelistEditor_Click(object sender, EventArgs e) => new Tools.SamplelistEditor.Forms.frmSamplelistEditor(ref databaseData).ShowDialog(this);

        private void tsmiWeighingTool_Click(object sender, EventArgs e) => new Forms.frmWeighingTool(ref databaseData).ShowDialog(this);

        private void tsmiAuditTrail_Click(object sender, EventArgs e) => new Tools.AuditTrail.frmAuditTrailViewer(ref databaseData).ShowDialog(this);

        private async void tsmiCheckForUpdates_Click(object sender, EventArgs e)
        {
            // The version refresh is checked first; any result other than Success shows a warning
            // and ends the click, and values not listed fall to the generic message.
            FirmwareUpdate.UpdateCheckResult result = await FirmwareUpdate.RefreshVersionsAsync();
            if (result != FirmwareUpdate.UpdateCheckResult.Success)
            {
                string reason = result switch
                {
                    FirmwareUpdate.UpdateCheckResult.NoInternetConnection => "There is no connection to the update server.",
                    FirmwareUpdate.UpdateCheckResult.Timeout => "The update server did not answer in time.",
                    FirmwareUpdate.UpdateCheckResult.RateLimitExceeded => "The update server refused too many requests; try again later.",
                    FirmwareUpdate.UpdateCheckResult.InvalidResponse => "The update server sent an answer that could not be read.",
                    _ => "An unknown error occurred.",
                };
                MessageBox.Show($"The check for updates failed.\r\n{reason}", "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Asked only after a successful refresh; the message reads latestVersion and
            // currentVersion from FirmwareUpdate after the awaits have finished.
            MessageBox.Show(await FirmwareUpdate.IsNewerVersionAvailableAsync()
                    ? $"A newer version is available: {FirmwareUpdate.latestVersion}\r\nInstalled: {FirmwareUpdate.currentVersion}"
                    : $"prepDATA is up to date.\r\nInstalled: {FirmwareUpdate.currentVersion}",
                "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private async void tsmiReleaseNotes_Click(object sender, EventArgs e)
        {
            string filePath;
            try
            {
                // Any exception is logged and shown and ends the click, so filePath is used only
                // after a successful fetch.
                filePath = await FirmwareUpdate.GetReleaseNotesAsync();
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "The release notes could not be fetched. Check the connection to the internet.");
                return;
            }
            // The viewer is modeless but owned by this form, so the main window stays usable while
            // the notes are open.
            new Forms.frmPdfViewer(filePath, "Release Notes").Show(this);
        }

        #endregion
    }
}
