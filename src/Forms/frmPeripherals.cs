using System;
using System.Linq;
using System.Windows.Forms;
using prepDATA20.Tools.WeighingTool.Source;

namespace prepDATA20.Forms
{
    /// <summary>
    /// A serial device of the weighing tool as frmPeripherals shows and chooses it.
    /// </summary>
    public interface IPeripherals
    {
        string GetPortName();
        string GetModel();
        string GetFirmwareVersion();
        string GetSerialNumber();
        /// <summary>
        /// Probes the device on the port and stores port and device info; false when none answers.
        /// </summary>
        bool Select(string portName);
        void Remove();
    }

    /// <summary>
    /// Shows the chosen port and device info, and chooses a free port for the device or removes it.
    /// </summary>
    public class frmPeripherals : Form
    {
        private readonly IPeripherals device;
        private readonly Label lblInfo = new Label { AutoSize = true, Left = 12, Top = 12 };
        private readonly ComboBox cbPort = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 12, Top = 100, Width = 180 };
        private readonly Button btnSelect = new Button { Text = "Select", Left = 200, Top = 99 };
        private readonly Button btnRemove = new Button { Text = "Remove", Left = 12, Top = 140 };
        private readonly Button btnClose = new Button { Text = "Close", Left = 200, Top = 140, DialogResult = DialogResult.Cancel };

        public frmPeripherals(string caption, IPeripherals device)
        {
            this.device = device;
            Text = caption;
            ClientSize = new System.Drawing.Size(290, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { lblInfo, cbPort, btnSelect, btnRemove, btnClose });

            btnSelect.Click += (s, e) =>
            {
                Cursor = Cursors.WaitCursor;
                device.Select(cbPort.Text);
                Cursor = Cursors.Default;
                ShowDevice();
            };
            btnRemove.Click += (s, e) => { device.Remove(); ShowDevice(); };
            Shown += (s, e) => ShowDevice();
        }

        /// <summary>
        /// Lists the ports not taken by a device; model, firmware and serial show only while a port is chosen.
        /// </summary>
        private void ShowDevice()
        {
            bool chosen = !string.IsNullOrEmpty(device.GetPortName());
            lblInfo.Text = $"Port:\t\t{device.GetPortName()}\r\nModel:\t\t{(chosen ? device.GetModel() : "")}\r\n" +
                $"Firmware:\t{(chosen ? device.GetFirmwareVersion() : "")}\r\nSerial number:\t{(chosen ? device.GetSerialNumber() : "")}";
            cbPort.Items.Clear();
            cbPort.Items.AddRange(ComPortInfo.GetAvailablePorts().ToArray<object>());
            if (cbPort.Items.Count > 0)
            {
                cbPort.SelectedIndex = 0;
            }
            btnSelect.Enabled = cbPort.Items.Count > 0;
            btnRemove.Enabled = chosen;
        }
    }
}
