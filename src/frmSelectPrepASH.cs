/*
 * Lets the user pick a prepASH device, either from a table filled by a TCP scan of the checked /24
 * subnets or by typing one static IP address. The constructor restores the last device table and
 * static-IP choice from an XML file in the user's app-data folder, drops rows whose IP no longer
 * answers, and loads the subnet grid through SubnetInfo, which saves it again when the form
 * closes. A search runs asynchronously with a CancellationTokenSource that the Close button
 * cancels while its text reads "Cancel". A chosen IP and name go to the caller's callbacks,
 * LoadData runs if given, and the selection is saved before DialogResult is set to OK.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MySqlConnector;
using prepDATA20.Module;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace prepDATA20
{
    public partial class frmSelectPrepASH : Form
    {
        /// <summary>
        /// Device table bound to the grid through bdsSelectPrepASH; a load or a scan replaces it as
        /// a whole, and Select_PrepAsh uses the binding position as a row index into it.
        /// </summary>
        private DataTable dtSelection;
        private readonly Action<string> Set_IP;
        private readonly Action<string> Set_Name;
        /// <summary>
        /// May be null; Set_IP_And_Name then skips the loading step.
        /// </summary>
        private readonly Action LoadData;
        /// <summary>
        /// Exists only while a search runs: btnSearch_Click creates it and its finally block
        /// disposes it and sets it back to null.
        /// </summary>
        private CancellationTokenSource _cts;
        private Module.Network.SubnetInfo subnetInfo;
        public frmSelectPrepASH(string text,Action<string> Set_IP , Action<string> Set_Name,Action LoadData)
        {
            InitializeComponent();
            this.Text = text;
            this.Set_IP = Set_IP;
            this.Set_Name = Set_Name;
            this.LoadData = LoadData;
            // The list holds MySqlSslMode values, so the saved setting is matched by value; a
            // value outside these three leaves the combo with no selection.
            cbSslMode.Items.AddRange(new object[] { MySqlSslMode.Preferred, MySqlSslMode.Required, MySqlSslMode.None });
            cbSslMode.SelectedItem = prepDATA20.Properties.Settings.Default.sslMode;
            subnetInfo = new Module.Network.SubnetInfo();
            progressPanel.Visible = false;
            progressPanel.BringToFront();
            tbIPAddress.Enabled = false;
            btnSelect.Enabled = false;
            btnAdd.Enabled = false;
            // load xml
            if (Load_Selection_Xml() && dtSelection.Rows.Count > 0)
            {
                GdvSelectPrepASH_LoadSelection();
                btnSelect.Enabled = true;
            }
            subnetInfo.Load_Xml(dgvSubnet);
            Refresh();
        }

        private void btnCancleClose_Click(object sender, EventArgs e)
        {
            // The text "Cancel" marks a running search. Cancel only signals the token; the button
            // stays disabled until the search's finally block, and that disabled state tells the
            // finally block to skip saving and the "not found" message.
            if (btnCancleClose.Text == "Cancel")
            {
                if (_cts != null && !_cts.IsCancellationRequested)
                {
                    _cts.Cancel();
                    btnCancleClose.Enabled = false;
                    progressPanel.Description = "Canceling...";
                    return;
                }
                return;
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmSelectPrepASH_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A search that still runs is canceled as with the Cancel button.
            if (btnCancleClose.Text == "Cancel")
                btnCancleClose_Click(sender, e);
            // Runs on every close, including after a device was chosen.
            subnetInfo.Save_Xml(dgvSubnet);
        }

        private void tbAddSubnet_TextChanged(object sender, EventArgs e) => btnAdd.Enabled = Is_IPAddress_Valid($"{tbAddSubnet.Text}.0");
       

        private void tbAddSubnet_KeyPress(object sender, KeyPressEventArgs e) => e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '.');

        /// <summary>
        /// Duplicates are found by prefix, so typing "192.168.1" is ignored when any row already
        /// starts with 192.168.1, whatever follows it in that row. New rows start checked so the
        /// next search includes them.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string input = tbAddSubnet.Text.Trim();
            if (string.IsNullOrEmpty(input)) return;

            string newPrefix = GetFirstThreeOctets(input);
            if (newPrefix == null) return;

            bool any = dgvSubnet.Rows.Cast<DataGridViewRow>().Any(r =>
                                         GetFirstThreeOctets(r.Cells["colIPAddress"].Value as string) == newPrefix);
            if (any) return;

            dgvSubnet.Rows.Add(true, input + ".0/24");
            tbAddSubnet.Clear();
        }
        private static string GetFirstThreeOctets(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            string[] parts = s.Split(new[] { '/', '(', ' ' }, 2)[0].Trim().Split('.');
            return parts.Length >= 3 ? $"{parts[0]}.{parts[1]}.{parts[2]}" : null;
        }

        private void dgvSubnet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The row for the local PC network cannot be removed; CellPainting draws its button
            // disabled to match.
            if (SubnetRowContainsLocalNetwork(e.RowIndex)) return;
            if (e.ColumnIndex == dgvSubnet.Columns["colDelete"].Index || e.ColumnIndex == dgvSubnet.Columns["colDelete"].DisplayIndex)
                dgvSubnet.Rows.RemoveAt(e.RowIndex);
        }

        //Cancel selection of cells.
        private void dgvSubnet_SelectionChanged(object sender, EventArgs e)=> dgvSubnet.ClearSelection();

        //Customize Delete button to be shown as button.
        private void dgvSubnet_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Draws the Delete cell itself so the button can look disabled on the local network
            // row; Handled stops the grid's default painting of that cell.
            if (e.RowIndex >= 0 && e.ColumnIndex == dgvSubnet.Columns["colDelete"].Index)
            {
                e.PaintBackground(e.CellBounds, true);
                ButtonRenderer.DrawButton(e.Graphics, e.CellBounds, "Delete", dgvSubnet.Font, false,
                    SubnetRowContainsLocalNetwork(e.RowIndex)
                    ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled
                    : System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                e.Handled = true;
            }
        }

        private bool SubnetRowContainsLocalNetwork(int rowIdx) =>
            (dgvSubnet.Rows[rowIdx].Cells["colIPAddress"].Value?.ToString() ?? "").Contains(subnetInfo.LOCAL_PC_NETWORK_TEXT);

        private System.Collections.Generic.List<string> GetSubnetListFromGrid()
        {
            var subnets = new System.Collections.Generic.List<string>();
            foreach (DataGridViewRow row in dgvSubnet.Rows)
            {
                if (row.IsNewRow) continue;
                bool isChecked = Convert.ToBoolean(row.Cells["colSelect"].Value);
                string ipText = row.Cells["colIPAddress"].Value?.ToString();
                if (!isChecked || string.IsNullOrWhiteSpace(ipText)) continue;

                var match = System.Text.RegularExpressions.Regex.Match(ipText, @"^(\d{1,3}\.\d{1,3}\.\d{1,3})");
                if (!match.Success) continue;

                string subnet = match.Groups[1].Value;

                if(!subnets.Contains(subnet))
                subnets.Add(subnet);
            }

            return subnets;
        }

        /// <summary>
        /// Also runs after each search, so the header font, column widths and focus style are
        /// applied again to the newly bound table.
        /// </summary>
        private void GdvSelectPrepASH_LoadSelection()
        {
            bdsSelectPrepASH.DataSource = dtSelection;
            gdcSelectPrepASH.DataSource = bdsSelectPrepASH;
            gdvSelectPrepASH.Appearance.HeaderPanel.Font = new Font(gdvSelectPrepASH.Appearance.HeaderPanel.Font, FontStyle.Bold);
            gdvSelectPrepASH.BestFitColumns();
            gdvSelectPrepASH.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        }

        private void gdvSelectPrepASH_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // A negative first handle is not a data row, so Select is disabled and the highlight
            // turned white; with no selected rows the button state stays as it was.
            int[] selectedRows = ((DevExpress.XtraGrid.Views.Grid.GridView)gdcSelectPrepASH.MainView).GetSelectedRows();
            if(selectedRows.Length > 0)
            {
                if (selectedRows[0] >= 0)
                {
                    GdvSelectPrepASH_SetBackColor(SystemColors.GradientActiveCaption);
                    btnSelect.Enabled = true;
                }
                else
                {
                    GdvSelectPrepASH_SetBackColor(Color.White);
                    btnSelect.Enabled = false;
                }
            }
        }
        private void GdvSelectPrepASH_SetBackColor(Color color)
        {
            gdvSelectPrepASH.Appearance.FocusedRow.BackColor = color;
            gdvSelectPrepASH.Appearance.FocusedCell.BackColor = color;
            gdvSelectPrepASH.Appearance.SelectedRow.BackColor = color;
            gdvSelectPrepASH.Appearance.HideSelectionRow.BackColor = color;
        }
        /// <summary>
        /// The copy is needed because a DataTable can belong to only one DataSet, and a loaded
        /// dtSelection still belongs to the DataSet it was read from. Load_Selection_Xml reads back
        /// only tables named StaticIP and TcpScan.
        /// </summary>
        private void Save_Selection_Xml()
        {
            DataSet dsTCP = new DataSet();
            DataTable dtStaticIP = new DataTable("StaticIP");
            dtStaticIP.Columns.Add("Checked",typeof(bool));
            dtStaticIP.Columns.Add("IP",typeof(string));
            dtStaticIP.Rows.Add(cbIPAddress.Checked,tbIPAddress.Text);
            dsTCP.Tables.Add(dtStaticIP);
            if (dtSelection != null)            
            dsTCP.Tables.Add(dtSelection.Copy());
            var file_name = Application.UserAppDataPath + "\\prepASHIPAddress.xml";
            dsTCP.WriteXml(file_name);

        }

        private bool Load_Selection_Xml()
        {
            // Reset first so dtSelection is never null after this call, even when the file is
            // missing or reading fails.
            dtSelection = new DataTable();
            try
            {
                DataSet dsIPAdresses = new DataSet();
                var file_name = Application.UserAppDataPath + "\\prepASHIPAddress.xml";
                if (File.Exists(file_name))
                {
                    dsIPAdresses.ReadXml(file_name);
                    if(dsIPAdresses.Tables["StaticIP"] != null)
                    {
                        // ReadXml without a schema loads values as strings, hence the comparison
                        // with the text "true"; this line expects StaticIP to have a first row.
                        cbIPAddress.Checked = dsIPAdresses.Tables["StaticIP"].Rows[0]["Checked"].Equals("true");
                        tbIPAddress.Text = dsIPAdresses.Tables["StaticIP"].Rows[0]["IP"].ToString();
                    }

                    if (dsIPAdresses.Tables["TcpScan"] != null)
                    {
                        dtSelection = dsIPAdresses.Tables["TcpScan"];
                    }
                    // Runs a reachability check per saved row while the form is being built,
                    // before it is shown.
                    CleanUpDeviceSelection();
                    return true;
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while loading the prepASH ip address from xml file.");
            }
            return false;
        }
        private void CleanUpDeviceSelection()
        {
            // Walks backwards so RemoveAt does not shift rows that are still to be checked.
            for (int i = dtSelection.Rows.Count - 1; i >= 0; i--)
            {
                if (!prepDATA20.Module.PrepASH.IsReachable(dtSelection.Rows[i]["IP"].ToString()))
                {
                    dtSelection.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Also resets the description, which clears "Canceling..." or "Loading Data..."; when
        /// switched off, the IP box is enabled again only if static-IP mode is checked.
        /// </summary>
        private void Show_Rotating_PleaseWait_Symbol(bool on)
        {
            progressPanel.Visible = on;
            var state = !on;
            btnSearch.Enabled = state;
            cbIPAddress.Enabled =state;
            gdcSelectPrepASH.Enabled = state;
            tbIPAddress.Enabled = state && cbIPAddress.Checked;
            tbAddSubnet.Enabled = state;
            dgvSubnet.Visible = state;
            progressPanel.Description = "Searching for prepASH...";
            this.Refresh();
        }

        /// <summary>
        /// The success path fills names and versions before binding, so the grid never shows a
        /// table without them. The returns in try and in the cancel handler still run the finally
        /// block, which restores the buttons after any outcome.
        /// </summary>
        private async void btnSearch_Click(object sender, EventArgs e)
        {
            Show_Rotating_PleaseWait_Symbol(true);
            btnSelect.Enabled = false;
            btnCancleClose.Text = "Cancel";
            _cts = new CancellationTokenSource();
            try
            {
                await SearchPrepAshAsync(_cts.Token);
                UpdateSelection();
                GdvSelectPrepASH_LoadSelection();
                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch(Exception ex)
            {
                // After an error other than cancellation, the finally block still saves and can
                // still report that nothing was found.
                SessionLogger.LogError(ex, "An error occurred while searching for prepASH.");
            }
            finally
            {
                Show_Rotating_PleaseWait_Symbol(false);
                
                // Show message if no prepASH was found
                if(btnCancleClose.Enabled == true)
                {
                    Save_Selection_Xml();
                    if (dtSelection == null || dtSelection.Rows.Count == 0)
                    {
                        MessageBox.Show("No prepASH was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                
                btnCancleClose.Text = "Close";
                btnCancleClose.Enabled = true;
                if (_cts != null)
                {
                    _cts.Dispose();
                    _cts = null;
                }
            }
        }

        /// <summary>
        /// Needs Name, Software and Status columns in dtSelection and queries each device in turn
        /// on the UI thread. A serial " 42 " gives "PREPASH0000042"; a null or non-numeric serial
        /// gives just "PREPASH".
        /// </summary>
        private void UpdateSelection()
        {
            foreach (DataRow dr in dtSelection.Rows)
            {
                string ip = dr["IP"].ToString();
                string serial = prepDATA20.Module.PrepASH.GetSerialNumber(in ip);
                string version = prepDATA20.Module.PrepASH.GetSoftwareVersion(in ip);
                string check = prepDATA20.Module.PrepASH.CheckSoftwareVersion(version);
                dr["Name"] = int.TryParse(serial?.Trim(), out int sn) ? $"PREPASH{sn:0000000}" : "PREPASH";
                dr["Software"] = version;
                dr["Status"] = check;
            }
        }

        private async Task SearchPrepAshAsync(CancellationToken cancellationToken)
        {
            var subnets = GetSubnetListFromGrid();
            var tcpScan = new TcpScan(subnets);
            await tcpScan.RunAsync(cancellationToken);
            // The scan's table replaces the previous selection outright; devices found earlier but
            // not this time disappear.
            dtSelection = tcpScan.dtTcpScan;
        }

        /// <summary>
        /// Checks whether TCP port 3306 answers at the address, with 1000 passed as the timeout. On
        /// success both buttons stay disabled because the dialog goes on to finish; on failure they
        /// are enabled again after the message.
        /// </summary>
        private bool Search_PrepASH_StaticIP(IPAddress ipAddress)
        {
            btnSelect.Enabled = false;
            btnCancleClose.Enabled = false;
            try
            {
               Module.StaticIP staticIP = new Module.StaticIP();
               if (staticIP.IsHostAvailable(ipAddress.ToString(), 3306, 1000))
                    return true;
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while searching for prepASH with static IP.");
            }
            MessageBox.Show("No prepASH was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            btnSelect.Enabled = true;
            btnCancleClose.Enabled = true;
            return false;
        }
        private void CkeckBoxIPAddress_CheckedChanged(object sender, EventArgs e)
        {
            btnCancleClose.Enabled = true;
            // In static-IP mode Select depends on the typed text; otherwise on whether the device
            // table has rows. Scan controls and the subnet grid are turned off while static IP is
            // checked.
            if (cbIPAddress.Checked)
                btnSelect.Enabled = Is_IPAddress_Valid(tbIPAddress.Text);
            else
                btnSelect.Enabled = dtSelection.Rows.Count > 0 ? true : false;
            tbIPAddress.Enabled = cbIPAddress.Checked;
            btnSearch.Enabled = !cbIPAddress.Checked;
            gdcSelectPrepASH.Enabled = !cbIPAddress.Checked;
            dgvSubnet.Visible = !cbIPAddress.Checked;
            panelAddSubnet.Enabled = !cbIPAddress.Checked;
        }

        private void TextBoxIPAddress_TextChanged(object sender, EventArgs e) => btnSelect.Enabled = Is_IPAddress_Valid(tbIPAddress.Text) && cbIPAddress.Checked;

        private static bool Is_IPAddress_Valid(in string input) => IPAddress.TryParse(input , out _) && (input.Split('.').Length == 4);

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (cbIPAddress.Checked)
            {
                if (Try_Parse_IPAddress(tbIPAddress.Text, out IPAddress ipAddress))
                    if (Search_PrepASH_StaticIP(ipAddress))
                    {
                        string ipString = ipAddress.ToString();
                        // A static address has no device name, so its IP text is passed as the
                        // name.
                        string name = ipString;
                        Set_IP_And_Name(ipString,name);
                    }
            }
            else
                Select_PrepAsh();
        }

        private static bool Try_Parse_IPAddress(string input, out IPAddress ipAddress) => IPAddress.TryParse(input, out ipAddress) && (input.Split('.').Length == 4);

        private void gdvSelectPrepASH_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Select_PrepAsh();
            }
        }
        private void gdvSelectPrepASH_DoubleClick(object sender, EventArgs e)
        {
            // Only mouse double-clicks over a row or cell choose a device; double-clicks on
            // headers or empty space do nothing.
            var ea = e as DevExpress.Utils.DXMouseEventArgs;
            if (ea == null)
                return;

            var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            var info = view.CalcHitInfo(ea.Location);
            if (info.InRow || info.InRowCell)
            {
                Select_PrepAsh();
            }
        }
        private void Select_PrepAsh()
        {
            // Position is -1 when the table is empty, so nothing is chosen.
            int position = bdsSelectPrepASH.Position;
            if (position >= 0)
            {
                string ip = (string)dtSelection.Rows[position]["IP"];
                string name = (string)dtSelection.Rows[position]["Name"];

                Set_IP_And_Name(ip,name);
            }
        }
        /// <summary>
        /// The callbacks run first, then LoadData with the controls locked and the progress panel
        /// showing. The selection is saved only when all of these succeed; setting DialogResult
        /// closes the dialog when it is shown modally. Any exception logs, shows the "not found"
        /// message and sets Cancel.
        /// </summary>
        private void Set_IP_And_Name(string ip, string name)
        {
            try
            {
                Set_IP(ip);
                Set_Name(name);
                if (LoadData != null)
                {
                    progressPanel.Description = "Loading Data...";
                    btnSelect.Enabled = false;
                    btnSearch.Enabled = false;
                    btnCancleClose.Enabled = false;
                    cbIPAddress.Enabled = false;
                    progressPanel.Visible = true;
                    LoadData();
                }
                Save_Selection_Xml();
                DialogResult = DialogResult.OK;

            }
            catch(Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while setting ip and name of prepASH.");
                MessageBox.Show("No prepASH was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.Cancel;
            }
        }
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(tabControl.SelectedIndex == 0) // search prepASH tab
            {
                // Search and Select belong to the device tab; Close stays visible on both tabs.
                btnSearch.Visible = true;
                btnSelect.Visible = true;
                return;
            }

            if(tabControl.SelectedIndex == 1) // subnets tab
            {
                btnSearch.Visible = false;
                btnSelect.Visible = false;
                return;
            }
        }
        private void cbSslMode_DropDownClosed(object sender, EventArgs e)
        {
            // The new mode is saved at once and all MySqlConnector pools are cleared, so later
            // connections open with it. Clearing rows keeps the columns but empties the grid, so a
            // new search is needed.
            prepDATA20.Properties.Settings.Default.sslMode = (MySqlSslMode)cbSslMode.SelectedItem;
            prepDATA20.Properties.Settings.Default.Save();
            MySqlConnection.ClearAllPools();
            dtSelection.Clear();
        }
    }
}
