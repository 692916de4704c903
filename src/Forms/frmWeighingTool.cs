/*
 * Runs a weighing session for a sample list. The user picks a prepASH, a sample plate, a sample
 * list, a list name, a user and a method; each pick goes through SelectOrEdit into the
 * WeighingTool data object, which also decides when Start is enabled. Start hands control to
 * WeighingTool, which raises events that move the grid's selected row, show instructions and
 * deliver measured sample values. The event handlers run their UI work through InvokeIfRequired
 * and write results into the bound DataTable. Save unlocks once the list is complete, and database
 * settings saved at construction are restored when the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using prepDATA20.Module;
using prepDATA20.Module.Tools.WeighingTool;
using prepDATA20.Utility;

namespace prepDATA20.Forms {
    public partial class frmWeighingTool : Form {

        /// <summary>
        /// Created once in the constructor and used by every handler; it holds the selection data,
        /// the weighing list table and the peripherals.
        /// </summary>
        WeighingTool weighingTool;

        public frmWeighingTool(ref DatabaseData databaseData) {

            InitializeComponent();

            // Paired with RestoreSavedSettings in FormClosing, so any settings changed while the
            // tool is open are rolled back on close.
            DatabaseManager.SaveCurrentSettings();
            weighingTool = new WeighingTool(databaseData);

            // Handlers subscribe before anything else happens, so no WeighingTool event can reach
            // the form before the grid and labels exist.
            weighingTool.InsertSampleEvent += OnInsertSampleEventHandler;
            weighingTool.MoveFirstRowEvent += OnSetFirstRowEventHandler;
            weighingTool.MoveNextRowEvent += OnSetNextRowEventHandler;
            weighingTool.MovePreviousRowEvent += OnSetPreviousRowEventHandler;
            weighingTool.ShowInstructionEvent += OnShownstructionEventHandler;

            // Focused row, focused cell and selected row share one colour, so the sample being
            // weighed shows as a single band.
            Set_GridView_SelectedRowBackColor(SystemColors.GradientActiveCaption);

            // Starts with every selection disabled except the prepASH button and all labels empty.
            ClearForm();
        }

        void ClearForm() {

            ClearControls();
            ClearCheckweigherInfo();
        }

        private void frmSamplelistWeigher_FormClosing(object sender, FormClosingEventArgs e) {

            // Abort runs on every close, even when no session was started, and before the settings
            // are restored.
            weighingTool.Abort();
            DatabaseManager.RestoreSavedSettings();
        }

        /// <summary>
        /// Tests if invoke is required and creates safe delegat.
        /// </summary>
        void InvokeIfRequired(Action action) {

            // prohibits "System.Invalid-OperationException: "Invoke or BeginInvoke cannot be called on a control until the window handle has been created."
            if (IsDisposed) {
                return;
            }

            // Invoke blocks the calling thread until the UI thread has run the action; an
            // ObjectDisposedException raised while the form is being torn down is swallowed, so
            // the action is simply dropped.
            if (InvokeRequired) {

                // prohibits exception "System.Invalid-Object-Exception: "Cannot access a disposed object."" while closing the form, application end
                // see https://stackoverflow.com/q/1874728
                try {
                    Invoke(action);
                }
                catch (ObjectDisposedException) {
                }
            }
            else {
                action();
            }
        }

        private void miPeripherals_Balance_Click(object sender, EventArgs e) {
            weighingTool.peripherals.SelectBalance();
        }

        private void miPeripherals_PrepStation_Click(object sender, EventArgs e) {
            weighingTool.peripherals.SelectPrepStation();
        }

        private void miPeripherals_Service_Click(object sender, EventArgs e) {

            // The service dialog opens only if Connect returns true; otherwise nothing is shown.
            if (weighingTool.peripherals.prepStation.Connect()) {
                
                var frmService = new Tools.WeighingTool.Forms.frmService(weighingTool.peripherals.prepStation);
                frmService.ShowDialog();
            }
        }

        private void btnSelectPrepASH_Click(object sender, EventArgs e) {

            try {

                // A new prepASH resets everything chosen after it: the grid is unbound, the form
                // cleared, and the plate choices refilled from the data.
                if (SelectOrEdit(() => weighingTool.data.SelectPrepAsh())) {

                    GdvWeighinglist_Delete();
                    ClearForm();

                    cbSamplePlate.Items.Clear();
                    cbSamplePlate.Items.AddRange(weighingTool.data.GetSamplePlateSelection());
                    cbSamplePlate.Enabled = true;

                    lblPrepASH.Text = weighingTool.data.prepAshName;
                }
            }
            catch (Exception ex) {
                // SelectOrEdit already catches failures in the selection itself, so this catch
                // covers the later steps such as filling the plate list; all of them are reported
                // as no prepASH found.
                SessionLogger.LogError(ex, $"An error occurred selecting the prepASH.");
                MessageBox.Show("No prepASH was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void cbSamplePlate_SelectionChangeCommitted(object sender, EventArgs e) {

            // The result is ignored: the other selection buttons are enabled and the shown sample
            // list name is emptied whether or not the plate selection succeeded.
            _ = SelectOrEdit(() => weighingTool.data.SelectSamplePlate(cbSamplePlate.Text));
            EnableControls(true);
            lblSamplelist.Text = string.Empty;
        }

        private void btnSelectSamplelist_Click(object sender, EventArgs e) {

            // Only a changed sample list rebuilds the grid; a cancelled or failed pick leaves the
            // current grid as it is.
            if (SelectOrEdit(() => weighingTool.data.SelectSamplelist())) {

                lblSamplelist.Text = weighingTool.data.samplelistName;
                GdvWeighinglist_Create();
            }
        }

        private void btnEditWeighinglistName_Click(object sender, EventArgs e) {

            // Edit mode: the box turns writable and white, and its Validating handler then keeps
            // focus inside until tbWeighinglistName_Close makes it read-only again.
            tbWeighinlistName.BackColor = panel6.BackColor = Color.White;
            tbWeighinlistName.ReadOnly = false;
            tbWeighinlistName.Focus();
        }

        private void tbWeighinlistName_KeyDown(object sender, KeyEventArgs e) {

            // Enter stores the trimmed name only if it is a valid Windows file name. Enter and
            // Escape both close editing, which reloads the stored name, so an invalid name typed
            // before Enter is discarded.
            if (e.KeyCode == Keys.Enter && tbWeighinlistName.Text.Trim().IsValidWindowsFileName()) {
                SetWeighinglistName();
            }

            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) {
                tbWeighinglistName_Close();
            }
        }

        private void tbWeighinlistName_TextChanged(object sender, EventArgs e) {

            string weighinglistName = tbWeighinlistName.Text;

            // Colouring: read-only gives Control grey, a valid name gives Window, invalid
            // non-empty text gives light red (255, 220, 220), and empty editable text keeps its
            // previous colour. This check uses the untrimmed text, while storing uses the trimmed
            // text.
            if (tbWeighinlistName.ReadOnly) {

                tbWeighinlistName.BackColor = panel6.BackColor = SystemColors.Control;
                return;
            }

            if (weighinglistName.IsValidWindowsFileName()) {

                tbWeighinlistName.BackColor = panel6.BackColor = SystemColors.Window;
                return;
            }

            if (tbWeighinlistName.Text.Length > 0) {
                tbWeighinlistName.BackColor = panel6.BackColor = Color.FromArgb(255, 220, 220);
            }
        }

        private void tbWeighinlistName_Leave(object sender, EventArgs e) {

            // Leaving stores the name under the same check as Enter.
            if (tbWeighinlistName.Text.Trim().IsValidWindowsFileName()) {
                SetWeighinglistName();
            }

            tbWeighinglistName_Close();
        }

        private bool SetWeighinglistName() {

            // Returns whether EditListName reported a change; both callers ignore the result.
            return SelectOrEdit(() => weighingTool.data.EditListName(tbWeighinlistName.Text.Trim()));
        }

        private void tbWeighinglistName_Close() {

            // restore color and text
            tbWeighinlistName.BackColor = panel6.BackColor = SystemColors.Control;
            // The text is reloaded from weighinglistName, so after closing, the box always shows
            // what the data holds.
            tbWeighinlistName.Text = weighingTool.data.weighinglistName;
            // ReadOnly must be true before the focus moves, because tbWeighinlistName_Validating
            // cancels any focus change while the box is editable.
            tbWeighinlistName.ReadOnly = true;

            btnEditWeighinlistName.Focus();
        }

        private void tbWeighinlistName_Validating(object sender, CancelEventArgs e) {

            // Disables the cursoring out of the textbox
            if (tbWeighinlistName.ReadOnly == false)
                e.Cancel = true;
        }

        private void btnSelectUser_Click(object sender, EventArgs e) {

            // The currently shown user name is passed to SelectUser, and the label changes only
            // when the selection reports a change.
            if (SelectOrEdit(() => weighingTool.data.SelectUser(lblUser.Text))) {
                lblUser.Text = weighingTool.data.userName;
            }
        }

        private void btnSelectMethod_Click(object sender, EventArgs e) {

            if (SelectOrEdit(() => weighingTool.data.SelectMethod())) {

                // The method decides whether the CW and Tare2 columns are shown and which
                // checkweigher limits are displayed.
                colcheckweigher.Visible = weighingTool.data.checkWeigher.IsAvailable;
                coltare2.Visible = weighingTool.data.methodHasTare2;

                lblMethod.Text = weighingTool.data.methodName;

                SetCheckweigerInfo();
            }
        }

        private void ToggleSwitchCheckweigherOnOff_Toggled(object sender, EventArgs e) {

            weighingTool.SetCheckweigher(toggleSwitchCheckweigherOnOff.IsOn);
        }

        private void SetCheckweigerInfo() {

            var CheckWeigher = weighingTool.data.checkWeigher;
            bool cwAvailable = CheckWeigher.IsAvailable;

            SetCheckweigherValuesVisible(cwAvailable);
            // Chained assignment: the switch becomes enabled and on exactly when a checkweigher is
            // available, and off and disabled otherwise.
            toggleSwitchCheckweigherOnOff.IsOn = toggleSwitchCheckweigherOnOff.Enabled = cwAvailable;

            if (cwAvailable == false) {
                return;
            }

            // In percent mode the labels show the nominal weight and a tolerance; otherwise they
            // show the minimum and maximum weights.
            lblCheckweigherHeaderInfo1.Text = CheckWeigher.IsPercent ? "Nominal:" : "Min:";
            lblCheckweigherInfo1.Text = CheckWeigher.IsPercent ? CheckWeigher.strNomWeight : CheckWeigher.strMinWeight;

            lblCheckweigherHeaderInfo2.Text = CheckWeigher.IsPercent ? "Tolerance:" : "Max:";
            lblCheckweigherInfo2.Text = CheckWeigher.IsPercent ? CheckWeigher.strMaxPercent : CheckWeigher.strMaxWeight;
        }

        private void ClearCheckweigherInfo() {

            SetCheckweigherValuesVisible(false);
            toggleSwitchCheckweigherOnOff.IsOn = false;
            toggleSwitchCheckweigherOnOff.Enabled = false;
        }

        private void SetCheckweigherValuesVisible(bool visible) {

            lblCheckweigher.Visible = visible;

            lblCheckweigherHeaderInfo1.Visible = lblCheckweigherInfo1.Visible = visible;
            lblCheckweigherHeaderInfo2.Visible = lblCheckweigherInfo2.Visible = visible;
            toggleSwitchCheckweigherOnOff.Visible = visible;
        }

        private void DisableToggleSwitchCheckweigherOnOff() {

            // Used after a save, so the checkweigher cannot be toggled for a list that is already
            // stored.
            toggleSwitchCheckweigherOnOff.Enabled = false;
        }

        private void btnStartAbort_Click(object sender, EventArgs e) {

            // The button is disabled while it works, so a second click cannot start or abort twice
            // while peripherals connect; it is re-enabled at the end in every branch.
            btnStartAbort.Enabled = false;

            // The button text serves as the session state: "Start" means idle and "Abort" means
            // running; any other text does nothing.
            if (btnStartAbort.Text == "Start") {

                lblInstruction.Text = "Connecting peripherals...";

                // If Start fails, the instruction is cleared and the form stays in its idle state.
                if (weighingTool.Start()) {
                    SetControlsAbort();
                }
                else {
                    lblInstruction.Text = string.Empty;
                }
            }
            else if (btnStartAbort.Text == "Abort") {

                // Aborting discards the weighed samples only after the user answers Yes; No keeps
                // the session running.
                if (MessageBox.Show("Do you want to discard the weighed samples?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {

                    weighingTool.Abort();
                    SetControlsStart();
                }
            }

            btnStartAbort.Enabled = true;
        }

        void SetControlsAbort() {

            // While a session runs, the menu and every selection control are locked, and the
            // focused-row highlight marks the current sample.
            menuStrip1.Enabled = false;
            btnStartAbort.Text = "Abort";

            EnableControls(false);

            GdvFocusedRowEnable(true);
            gdvWeighinglist.Focus();
        }

        void SetControlsStart() {

            menuStrip1.Enabled = true;
            btnStartAbort.Text = "Start";
            EnableControls(true);

            // The grid is rebuilt through CreateWeighinglist and rebound after an abort.
            GdvWeighinglist_Create();

            GdvFocusedRowEnable(false);
            EnableSaveButton(false);
        }

        private void btnSave_Click(object sender, EventArgs e) {

            // If Save fails, nothing changes. On success the session stops, Start is disabled
            // until new selections are made, only the prepASH button is left enabled, and the
            // stored prepASH name is cleared.
            if (weighingTool.data.Save()) {

                menuStrip1.Enabled = true;
                weighingTool.Abort();
                GdvFocusedRowEnable(false);

                btnStartAbort.Text = "Start";
                btnStartAbort.Enabled = false;
                btnSave.Enabled = false;

                btnSelectPrepASH.Enabled = true;
                weighingTool.data.prepAshName = String.Empty;

                DisableToggleSwitchCheckweigherOnOff();
            }
        }

        private void btnClose_Click(object sender, EventArgs e) {

            if (MessageBox.Show($"Do you want to close the {this.Text} tool?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                this.Close();
            }
        }

        void OnShownstructionEventHandler(object sender, string instruction) {

            // This handler and the three row-move handlers below may be raised off the UI thread,
            // so each marshals through InvokeIfRequired.
            InvokeIfRequired(() => { 
                
                lblInstruction.Text = instruction;
            });
        }

        void OnSetFirstRowEventHandler(object sender, EventArgs e) {

            InvokeIfRequired(() => {
                gdvWeighinglist.MoveFirst();
            });
        }

        void OnSetNextRowEventHandler(object sender, EventArgs e) {

            InvokeIfRequired(() => {
                gdvWeighinglist.MoveNext();
            });
        }

        void OnSetPreviousRowEventHandler(object sender, EventArgs e) {

            InvokeIfRequired(() => {
                gdvWeighinglist.MovePrev();
            });
        }

        void OnInsertSampleEventHandler(object sender, SampleData sampleData) {

            InvokeIfRequired(() => {

                // The grid's selected view row is mapped to its data source index, because sorting
                // by position or group reorders view rows. Example: with a descending sort, view
                // row 0 may be table row 11, and the values must go to row 11.
                int index = gdvWeighinglist.GetDataSourceRowIndex(gdvWeighinglist.GetSelectedRows()[0]);

                weighingTool.data.dtWeighinglist.Rows[index]["tare"] = sampleData.tare;
                weighingTool.data.dtWeighinglist.Rows[index]["tare2"] = sampleData.tare2;
                weighingTool.data.dtWeighinglist.Rows[index]["net"] = sampleData.net;
                weighingTool.data.dtWeighinglist.Rows[index]["cw"] = sampleData.cw;
            });

            // EnableSaveButton marshals on its own; Save is enabled only once
            // IsWeighinglistComplete returns true.
            EnableSaveButton(weighingTool.data.IsWeighinglistComplete());
        }

        /// <summary>
        /// Removes weighinglist table from grid
        /// </summary>
        void GdvWeighinglist_Delete() {

            colcheckweigher.Visible = false;
            coltare2.Visible = false;

            // All three bindings are cleared, so the grid and navigator show nothing; Start is
            // disabled because no list exists.
            bdsWeighinglist.DataSource = null;
            bdnWeighinglist.BindingSource = null;
            gdcWeighinglist.DataSource = null;

            btnStartAbort.Enabled = false;
            GdvFocusedRowEnable(false);
        }

        void GdvFocusedRowEnable(bool enabled) {
            gdvWeighinglist.OptionsSelection.EnableAppearanceFocusedRow = enabled;
        }

        /// <summary>
        /// Table with weighing list information
        /// </summary>
        void GdvWeighinglist_Create() {

            // Binding happens only when CreateWeighinglist returns true; otherwise the previous
            // binding, if any, stays in place.
            if (weighingTool.data.CreateWeighinglist()) {

                // The grid and the navigator share one BindingSource over the DataTable, so the
                // navigator position follows the grid.
                bdsWeighinglist.DataSource = weighingTool.data.dtWeighinglist;
                bdnWeighinglist.BindingSource = bdsWeighinglist;
                gdcWeighinglist.DataSource = bdsWeighinglist;
                // Each call derives a bold font from the current header font.
                gdvWeighinglist.Appearance.HeaderPanel.Font = new Font(gdvWeighinglist.Appearance.HeaderPanel.Font, FontStyle.Bold);
                gdvWeighinglist.BestFitColumns();
                gdvWeighinglist.MoveFirst();

                SystemTools.Set_Double_Buffering(gdcWeighinglist);

                GdvFocusedRowEnable(false);
            }
        }

        private void gdvWeighinglist_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e) {

            // Only the first selected row is reported, as a data source index rather than a view
            // handle; with no selection, WeighingTool is not told anything.
            int[] rowHandles = gdvWeighinglist.GetSelectedRows();

            if (rowHandles.Length > 0) {

                int dataSourceHandle = gdvWeighinglist.GetDataSourceRowIndex(rowHandles[0]);

                weighingTool.RowSelectionChanged(dataSourceHandle);
            }
        }

        private void gdvWeighinglist_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e) {

            // Position and group columns are forced to a descending sort order. Only position gets
            // a custom comparison; group leaves Handled false and falls back to the default
            // comparison.
            if (e.Column.FieldName == "position" || e.Column.FieldName == "cluster") {
                e.Column.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }

            if (e.Column.FieldName == "position") {

                // Positions compare by their first run of digits, giving numeric order. Example:
                // "A10" vs "A9" compares 10 with 9 and returns 1, whereas a text comparison would
                // put "A10" first.
                int number1 = ExtractNumber(e.Value1.ToString());
                int number2 = ExtractNumber(e.Value2.ToString());

                e.Result = number1.CompareTo(number2);
                e.Handled = true;
            }
        }

        private int ExtractNumber(string value) {

            // Takes the first digit run, so "P12-3" yields 12. A value with no digits yields 0,
            // and a digit run too long for an int makes int.Parse throw OverflowException.
            var match = Regex.Match(value, @"\d+");

            if (!match.Success)
                return 0;

            return int.Parse(match.Value);
        }

        private void Set_GridView_SelectedRowBackColor(Color color) {

            gdvWeighinglist.Appearance.FocusedRow.BackColor = color;
            gdvWeighinglist.Appearance.FocusedCell.BackColor = color;
            gdvWeighinglist.Appearance.SelectedRow.BackColor = color;
        }

        private void gdvWeighinglist_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) {

            // Only the CW column is coloured: a cell containing ✘ turns red, one containing ✔
            // turns green, and empty or other values keep the default colour.
            if (e.Column.FieldName != "cw") {
                return;
            }

            var cellValue = e.CellValue?.ToString();

            if (string.IsNullOrEmpty(cellValue)) {
                return;
            }

            if (cellValue.Contains("✘")) {
                e.Appearance.ForeColor = Color.Red;
            }
            else if (cellValue.Contains("✔")) {
                e.Appearance.ForeColor = Color.Green;
            }
        }

        /// <summary>
        /// Safe invoke of select or edit functions with alocation of samplelist and its state
        /// </summary>
        private bool SelectOrEdit(Func<bool> action) {

            try {

                // The caller receives whatever the selection reports as changed.
                bool changed = action();

                // After every attempt, even one that changed nothing, Start is enabled exactly
                // when the data reports all information complete.
                btnStartAbort.Enabled = weighingTool.data.IsInfoComplete();

                return changed;
            }
            catch (Exception ex) {
                // A failure is logged and returned as "no change", and the Start button keeps its
                // previous state.
                SessionLogger.LogError(ex, $"An error occurred while select or edit controls.");
                return false;
            }
        }

        void ClearControls() {

            // EnableControls(false) also disables the prepASH button; it is re-enabled below, so
            // prepASH stays the only way to begin.
            EnableControls(false);
            btnStartAbort.Enabled = false;
            EnableSaveButton(false);
            ClearCheckweigherInfo();
            ClearTextBoxes();

            btnSelectPrepASH.Enabled = true;
            tbWeighinlistName.ReadOnly = true;
        }

        void EnableControls(bool enabled) {

            // Covers only the selection controls; Start and Save are managed separately.
            btnSelectPrepASH.Enabled = enabled;
            btnSelectSamplelist.Enabled = enabled;
            btnSelectMethod.Enabled = enabled;
            btnEditWeighinlistName.Enabled = enabled;
            btnSelectUser.Enabled = enabled;

            btnSelectPrepASH.Enabled = enabled;
            cbSamplePlate.Enabled = enabled;
        }

        void ClearTextBoxes() {

            lblPrepASH.Text = string.Empty;
            lblSamplelist.Text = string.Empty;
            lblMethod.Text = string.Empty;

            tbWeighinlistName.Text = string.Empty;
            lblUser.Text = string.Empty;
        }

        void EnableSaveButton(bool enabled) {
            // Marshalled because OnInsertSampleEventHandler can call this off the UI thread.
            InvokeIfRequired(() => btnSave.Enabled = enabled);
        }
    }
}
