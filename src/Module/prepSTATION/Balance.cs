/*
 * Drives a balance over a serial port at 9600 baud. Select probes a port and stores the balance's
 * device ID, model, firmware and serial number in the application settings. Connect later reopens
 * the port of that stored device, checks its identity again and subscribes to incoming lines. Each
 * received line goes first to Keys, which consumes KEYn lines and raises key events, and otherwise
 * to ReceiveMeasurement, which raises MeasurementReceivedEvent with the cleaned reading. Commands
 * for display text, sound, tare and checkweigher limits are written as single lines, each followed
 * by a 50 ms pause, and the stored model decides how key numbers map to keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using prepDATA20.Forms;
using prepDATA20.Module.Tools.WeighingTool;
using prepDATA20.Utility;

namespace prepDATA20.Module.prepSTATION
{
    public class Balance : IPeripherals
    {
        private ComPort comPort;
        /// <summary>
        /// Created with this class's SendLine, so the key enable command goes through the same
        /// paced write as every other command.
        /// </summary>
        public Keys keys;
        /// <summary>
        /// Set by UpdateLastAdjustment from the calibration history; reset to 0 at the start of
        /// each identity check, and it stays 0 when no matching entry is read.
        /// </summary>
        public long lastAdjustment { get; set; }

        public Balance()
        {
            comPort = new ComPort();
            keys = new Keys(SendLine);
        }

        public String GetPortName()
        {
            return ComPortInfo.GetPortName(GetDeviceID());
        }
        public String GetDeviceID()
        {
            return Properties.Settings.Default.balanceDeviceID;
        }
        public String GetModel()
        {
            return Properties.Settings.Default.balanceModel;
        }
        public String GetFirmwareVersion()
        {
            return Properties.Settings.Default.balanceFirmwareVersion;
        }
        public String GetSerialNumber()
        {
            return Properties.Settings.Default.balanceSerialNumber;
        }

        /// <summary>
        /// Settings are written and saved only when the balance answers with a supported model, so
        /// a failed check keeps the previously stored balance.
        /// </summary>
        private bool UpdateBalanceInfo(string deviceID)
        {
            if (GetBalanceInfo(out string model, out string softwareVersion, out string serialnumber))
            {
                Properties.Settings.Default.balanceDeviceID = deviceID;
                Properties.Settings.Default.balanceModel = model;
                Properties.Settings.Default.balanceFirmwareVersion = softwareVersion;
                Properties.Settings.Default.balanceSerialNumber = serialnumber;
                Properties.Settings.Default.Save();
                return true;
            }
            return false;
        }

        public bool Select(String portName)
        {
            try
            {
                // The port is opened only for the identity query and closed again in finally, so
                // Select records the balance without leaving it connected; Connect opens it later.
                comPort.SetNameAndBaudrate(portName, 9600);
                comPort.Open();
                string deviceID = ComPortInfo.GetDeviceID(portName);
                return UpdateBalanceInfo(deviceID);
            }
            catch (Exception)
            {
                MessageBox.Show("No balance detected. Set balance baud rate to 9600 8N1, or select a different port.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                comPort.Close();
            }
            return false;
        }

        /// <summary>
        /// Only the device ID is cleared; model, firmware and serial number stay in settings, so
        /// GetModel and the key mapping still see the old model.
        /// </summary>
        public void Remove()
        {
            Properties.Settings.Default.balanceDeviceID = String.Empty;
            Properties.Settings.Default.Save();
        }
        
        public bool Connect()
        {
            // An open port counts as connected without any new check of the device.
            if (IsBalanceConnected()){
                return true;
            }

            try
            {
                // The checks run in the order selected, plugged in, port open, identity; the first
                // failure shows its own message and returns false.
                if (!IsBalanceSelected(out string deviceID))
                { 
                    return false;
                }

                if (!IsBalancePluggedIn(in deviceID))
                {
                    return false;
                }

                OpenPort(in deviceID);

                if (UpdateBalanceInfo(deviceID))
                {
                    return true;
                }
                // A balance that failed its checks does not stay connected, so the next Connect
                // checks it anew.
                Disconnect();
            }
            catch (UnauthorizedAccessException)
            {
                // SerialPort.Open throws UnauthorizedAccessException when another process holds
                // the port.
                MessageBox.Show("The port of the balance is blocked by another application.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch
            {
                MessageBox.Show("Failed to connect to the balance.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        private bool IsBalanceConnected()
        {
            return comPort.IsOpen();
        }

        private bool IsBalanceSelected(out string deviceID)
        {
            deviceID = Properties.Settings.Default.balanceDeviceID;
            if (string.IsNullOrEmpty(deviceID))
            {
                MessageBox.Show("No balance is selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private bool IsBalancePluggedIn(in string deviceID)
        {
            if (!ComPortInfo.IsUSBDevicePluggedIn(deviceID))
            {
                MessageBox.Show("Balance is not plugged in.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void OpenPort(in string deviceID)
        {
            string portName = ComPortInfo.GetPortName(deviceID);
            comPort.SetNameAndBaudrate(portName, 9600);
            comPort.Open();
            // The handler is added after each open and removed in Disconnect, so OnDataReceived is
            // attached once per connection.
            comPort.DataReceived += OnDataReceived;
        }

        private bool GetBalanceInfo(out string model, out string softwareVersion, out string serialnumber)
        {
            lastAdjustment = 0;
            // SendReceiveLine returns an empty string on timeout or error, not null, so the
            // Contains calls below need no null check on a silent port.
            model = comPort.SendReceiveLine("BID2");
            softwareVersion = comPort.SendReceiveLine("BID3");
            serialnumber = comPort.SendReceiveLine("BID4");
            // For example, a model reply containing "220A" passes, while one containing neither
            // "120A" nor "220A" gets the unsupported message.
            bool supported = model.Contains("120A") || model.Contains("220A");

            // The empty check comes first, so a silent port reports no balance rather than an
            // unsupported one.
            if (model == string.Empty)
            {
                MessageBox.Show("No balance detected. Select a different port.", "Select Balance", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (!supported)
            {
                MessageBox.Show("This balance is not supported.", "Select Balance", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            
            UpdateLastAdjustment(); 
            return true;
        }

        private void UpdateLastAdjustment()
        {
            try
            {
                // Suppressing the receive event keeps the background handler from taking the
                // calibration lines that the loop below reads itself; finally turns it back on
                // even when reading throws.
                comPort.ignoreReceiveEvent = true;
                comPort.SendLine("CALINFO");
                string rx;
                // ReceiveLine returns empty after the 100 ms read timeout, so the loop ends once
                // the balance stops sending lines; a later matching line overwrites the value from
                // an earlier one.
                while (!string.IsNullOrEmpty(rx = comPort.ReceiveLine()))
                {
                    // Only a line containing "  1:  " is parsed for the adjustment time; when one
                    // is found, FN is sent and the code waits 100 ms before parsing it.
                    if (rx.Contains("  1:  "))
                    {
                        comPort.SendLine("FN");
                        System.Threading.Thread.Sleep(100);
                        lastAdjustment = DateTimeTools.Convert_CalinfoDate_ToUnixTime(rx);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Could not read the scale's calibration history.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                comPort.ignoreReceiveEvent = false;
            }
        }

        public void Disconnect()
        {
            if (comPort.IsOpen())
            {
                comPort.Close();
                comPort.DataReceived -= OnDataReceived;
            }
        }

        /// <summary>
        /// Turns KEYn lines from the balance into Up, Down and Tare events; callers subscribe to
        /// the events and call ReceiveKeyEnable to send SENDKEY1.
        /// </summary>
        public class Keys
        {
            private Action<string> SendLine;
            public Keys(Action<string> SendLine)
            {
                this.SendLine = SendLine;
            }

            public void ReceiveKeyEnable()
            {
                SendLine("SENDKEY1");
            }

            public event EventHandler TareKeyPressedEvent;
            public event EventHandler DownKeyPressedEvent;
            public event EventHandler UpKeyPressedEvent;

            private enum Key { Up, Down, Tare, None }
            /// <summary>
            /// Returns true for any trimmed line from KEY0 to KEY10, even when the number maps to
            /// no key, so such lines never reach measurement parsing; "KEY10" gives 10, while
            /// "KEY11" does not match.
            /// </summary>
            public bool ReceiveKey(string data)
            {
                data = data.Trim();
                Match keyMatch = Regex.Match(data, @"^KEY(10|[0-9])$");
                if (keyMatch.Success)
                {
                    int keyNumber = int.Parse(keyMatch.Groups[1].Value);
                    Key key = GetKey(keyNumber);
                    switch (key)
                    {
                        case Key.Up:
                            // The events carry null event arguments and run on the thread that
                            // delivered the line.
                            UpKeyPressedEvent?.Invoke(this, null);
                            break;
                        case Key.Down:
                            DownKeyPressedEvent?.Invoke(this, null);
                            break;
                        case Key.Tare:
                            TareKeyPressedEvent?.Invoke(this, null);
                            break;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Returns the key from a series whose code the stored model name contains and whose
            /// table lists the number; for a model containing "PB", key 6 gives Up and key 10 gives
            /// None, while for "ES" key 10 gives Tare.
            /// </summary>
            private Key GetKey(int keyNumber)
            {
                var mappings = new Dictionary<string, Dictionary<int, Key>>
                {
                    { "ES", new Dictionary<int, Key> { { 3, Key.Up }, { 4, Key.Down }, { 7, Key.Tare }, { 10, Key.Tare } } },
                    { "PB", new Dictionary<int, Key> { { 6, Key.Up }, { 9, Key.Down }, { 7, Key.Tare } } }
                };

                foreach (var series in mappings)
                {
                    if (Properties.Settings.Default.balanceModel.Contains(series.Key)
                        && series.Value.TryGetValue(keyNumber, out Key key))
                    {
                        return key;
                    }
                }
                return Key.None;
            }
        }

        /// <summary>
        /// Every command written here is followed by a 50 ms sleep on the calling thread, so
        /// back-to-back commands are spaced at least that far apart.
        /// </summary>
        private void SendLine(string data)
        {
            comPort.SendLine(data);
            System.Threading.Thread.Sleep(50);
        }


        public event EventHandler<string> MeasurementReceivedEvent;
        /// <summary>
        /// Key lines are consumed first; anything else goes to ReceiveMeasurement, which ignores
        /// lines without a decimal number.
        /// </summary>
        private void OnDataReceived(object sender, string data)
        {
            if (keys.ReceiveKey(data))
                return;

            ReceiveMeasurement(data);
        }
        /// <summary>
        /// Holds the last text sent with @, so SetDisplay writes only when the text changes.
        /// </summary>
        private string lastText = string.Empty;
        public void ClearDisplay()
        {
            SendLine("@N");
            // Resetting lastText lets the next SetDisplay send even the text that was shown before
            // clearing.
            lastText = string.Empty;
        }
        public void SetDisplay(string text)
        {
            // With the port closed nothing is sent and lastText is left unchanged, so the same
            // text is sent once the port is open.
            if (lastText != text && comPort.IsOpen())
            {
                SendLine("@" + text);
                lastText = text;
            }
        }
        public void Sound(int ms)
        {
            // For example, Sound(200) sends SOUND200.
            SendLine("SOUND" + ms);
        }
        public void SetCheckweigher(CheckWeigher cw)
        {
            // A null or inactive checkweigher switches the balance's checkweigher off with
            // SETCHECK0.
            if (cw?.IsActive ?? false)
            {
                int typ = cw.IsPercent ? 1 : 0;
                int unloadCheck = 1;
                double nom = cw.NomWeight;
                double min = cw.MinWeight;
                double max = cw.MaxWeight;
                if (cw.IsPercent)
                {
                    min = cw.MaxPercent;
                    max = cw.MaxPercent;
                }
                // The doubles are formatted with the current culture; for IsPercent false,
                // NomWeight 10, MinWeight 9.5 and MaxWeight 10.5 under a dot-decimal culture, the
                // command is SETCHECK1 0 1 10 9.5 10.5.
                string command = $"SETCHECK1 {typ} {unloadCheck} {nom} {min} {max}";
                SendLine(command);
            }
            else
            { 
                SetCheckweigerOff();
            }            
        }
        public void SetCheckweigerOff()
        {
            SendLine("SETCHECK0");
        }

        private bool ReceiveMeasurement(string data)
        {
            // A reading needs digits on both sides of a dot or comma, so status text without such
            // a number returns false and raises nothing.
            Regex measurementPattern = new Regex(@"-?\s*\d+[.,]\d+");
            Match match = measurementPattern.Match(data);
            if (match.Success)
            {
                // For example, "-   12.345 g" becomes "-12.345 ": the plus sign is dropped and the
                // text trimmed, spaces around the minus are closed up, then every g is removed,
                // leaving the space that stood before the unit.
                data = data.Replace("+", "").Trim();
                data = Regex.Replace(data, @"\s*-\s*", "-");
                data = data.Replace("g", "");
                MeasurementReceivedEvent?.Invoke(this, data);
                return true;
            }
            return false;
        }

        public void Tare()
        {
            SendLine("T");
        }
        public void Reset()
        {
            SendLine("FN");
            // Blocks the caller for 100 ms on top of the 50 ms pause in SendLine.
            System.Threading.Thread.Sleep(100);
        }
    }
}
