/*
 * Drives a balance on a serial port at 9600 baud through a ComPort. Select checks a port once and
 * saves the balance's identity in the application settings. Connect reopens the saved port and
 * keeps it open so that events arrive. Each incoming line goes from ComPort.DataReceived to
 * OnDataReceived, which first offers it to Keys as a key press and otherwise parses it as a weight
 * for MeasurementReceivedEvent. Every outgoing command goes through SendLine, which pauses briefly
 * after each write. Identity and calibration-history reads suppress receive events so that their
 * replies are read directly.
 */
using prepDATA20.Forms;
using prepDATA20.Module.Tools.WeighingTool;
using prepDATA20.Properties;
using prepDATA20.Utility;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace prepDATA20.Tools.WeighingTool.Source
{
    public class Balance : IPeripherals
    {
        /// <summary>
        /// Time of the newest calibration entry read from CALINFO, as returned by
        /// DateTimeTools.Convert_CalinfoDate_ToUnixTime. It is reset to 0 at the start of every
        /// identity read and stays 0 when no entry is found.
        /// </summary>
        public long lastAdjustment { get; set; }

        private ComPort comPort;
        /// <summary>
        /// Public so callers can subscribe to key events and call ReceiveKeyEnable. It sends
        /// through this balance's SendLine, so key commands get the same pause.
        /// </summary>
        public Balance.Keys keys;

        /// <summary>
        /// Text most recently sent to the display. SetDisplay compares new text against it to skip
        /// repeated writes.
        /// </summary>
        String lastText = string.Empty;

        public Balance()
        {
            comPort = new ComPort();
            keys = new Balance.Keys(SendLine);
        }

        #region Peripherals

        /// <summary>
        /// This getter and the three below return values saved by UpdateBalanceInfo, so they
        /// reflect the last successful Select or Connect rather than a live query. They keep their
        /// values after Remove, which clears only the port name.
        /// </summary>
        public string GetPortName()
        {
            return Settings.Default.balancePortName;
        }

        public string GetModel()
        {
            return Settings.Default.balanceModel;
        }

        public string GetFirmwareVersion()
        {
            return Settings.Default.balanceFirmwareVersion;
        }

        public string GetSerialNumber()
        {
            return Settings.Default.balanceSerialNumber;
        }

        /// <summary>
        /// Needs an open port. GetBalanceInfo throws before any assignment when the balance is
        /// missing or unsupported, so the settings are only saved after all checks have passed.
        /// </summary>
        private void UpdateBalanceInfo(String portName)
        {
            GetBalanceInfo(out var Model, out var Software, out var Serialnumber);
            Settings.Default.balancePortName = portName;
            Settings.Default.balanceModel = Model;
            Settings.Default.balanceFirmwareVersion = Software;
            Settings.Default.balanceSerialNumber = Serialnumber;
            Settings.Default.Save();
        }

        /// <summary>
        /// Checks a port without keeping it: the port is closed in finally whatever happens, and
        /// OnDataReceived is not subscribed here. Returns true only if the identity checks pass. A
        /// BalanceException (no reply or unsupported model) is logged and shown, while any other
        /// failure, such as a port that cannot be opened, shows the baud-rate hint.
        /// </summary>
        public bool Select(String portName)
        {
            try
            {
                comPort.SetNameAndBaudrate(portName, 9600);
                comPort.Open();
                UpdateBalanceInfo(portName);

                return true;
            }
            catch(BalanceException ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, $"An error occurred while selecting balance on port {portName}.");
            }
            catch // on != balance or busy
            {
                MessageBox.Show("No balance detected. Set balance baud rate to 9600 8N1, or select a different port.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                comPort.Close();
            }
            return false;
        }

        /// <summary>
        /// Forgets the selection only. Model, firmware and serial number stay in the settings, and
        /// an open port is not closed here.
        /// </summary>
        public void Remove()
        {
            Settings.Default.balancePortName = String.Empty;
            Settings.Default.Save();
        }

        /// <summary>
        /// Unlike Select, this leaves the port open and subscribes OnDataReceived so that
        /// measurements and keys arrive as events; Disconnect undoes both. Every failure shows a
        /// message and returns false. An UnauthorizedAccessException from a port held elsewhere
        /// gets its own message.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (!GetBalancePortName(out var portName))
                {
                    MessageBox.Show("No balance is selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Throws BalanceException when the saved port is not among the plugged-in devices,
                // so no open is attempted.
                CheckBalancePluggedIn(in portName);
                OpenPort(in portName);
                // Identity is read again on every connect. The handler is already attached at this
                // point, but SendReceiveLine and UpdateLastAdjustment suppress events while they
                // read.
                UpdateBalanceInfo(portName);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("The port of the balance is blocked by another application.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while connecting to balance.");
            }
            return false;
        }
        private bool GetBalancePortName(out String portName)
        {
            portName = Settings.Default.balancePortName;
            return !String.IsNullOrEmpty(portName);
        }

        private void CheckBalancePluggedIn(in String portName)
        {
            if (!UsbDeviceHelper.IsComPortPluggedIn(portName))
            {
                throw new BalanceException("Balance is not plugged in.");
            }
        }

        private void OpenPort(in String portName)
        {
            comPort.SetNameAndBaudrate(portName, 9600);
            comPort.Open();
            comPort.DataReceived += OnDataReceived;
        }

        /// <summary>
        /// Sends three identity queries in turn. SendReceiveLine returns an empty string on timeout
        /// or error, so a silent port yields an empty model. The empty check runs before the model
        /// check so that a missing balance gets its own message. Example: a reply containing "120A"
        /// passes, while any other non-empty reply throws "not supported".
        /// </summary>
        private void GetBalanceInfo(out String model, out String softwareVersion, out String serialnumber)
        {
            lastAdjustment = 0;

            model = comPort.SendReceiveLine("BID2");
            softwareVersion = comPort.SendReceiveLine("BID3");
            serialnumber = comPort.SendReceiveLine("BID4");
            var isSupportedModel = model.Contains("120A");
            if (model == String.Empty)
            {
                throw new BalanceException("No balance detected.");
            }
            if (!isSupportedModel)
            {
                throw new BalanceException("This balance is not supported.");
            }
            UpdateLastAdjustment();
        }

        /// <summary>
        /// Reads the calibration history line by line with receive events suppressed, so
        /// ComPort.OnDataReceived cannot take the lines. The loop ends at the first empty result,
        /// which ReceiveLine returns after its 100 ms read timeout once the balance stops sending.
        /// Errors are logged and shown but not rethrown, so the identity read still succeeds.
        /// </summary>
        private void UpdateLastAdjustment()
        {
            try
            {
                comPort.ignoreReceiveEvent = true;
                comPort.SendLine("CALINFO");
                while (true)
                {
                    var data = comPort.ReceiveLine();
                    if (String.IsNullOrEmpty(data))
                    {
                        break;
                    }

                    // Only lines containing this marker are converted; if several match, the last
                    // one sets lastAdjustment. Before converting, "FN" is sent (the same command
                    // Reset sends), followed by a 100 ms pause.
                    if (data.Contains("  1:  "))
                    {
                        comPort.SendLine("FN");
                        Thread.Sleep(100);
                        lastAdjustment = DateTimeTools.Convert_CalinfoDate_ToUnixTime(data);
                    }
                }
            }
            catch(Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while reading the scale's calibration history.");
            }
            finally
            {
                // Cleared in finally so that live events resume even after an error.
                comPort.ignoreReceiveEvent = false;
            }
        }

        /// <summary>
        /// Does nothing when the port is not open. The display is blanked before closing, and the
        /// 100 ms pause lets that command leave first. SetDisplay skips the write if the last text
        /// sent was already empty.
        /// </summary>
        public void Disconnect()
        {
            if (comPort.IsOpen())
            {
                SetDisplay("");
                Thread.Sleep(100);
                comPort.Close();
                comPort.DataReceived -= OnDataReceived;
            }
        }

        /// <summary>
        /// Every balance command passes through here, and the 50 ms pause spaces out consecutive
        /// commands. Writes are dropped silently when the port is closed, because ComPort.SendLine
        /// checks that the port is open.
        /// </summary>
        private void SendLine(string data)
        {
            comPort.SendLine(data);
            Thread.Sleep(50);
        }

        #endregion
        #region receive

        /// <summary>
        /// The Event that is triggered when the balance transmits a new measured value.
        /// </summary>
        public event EventHandler<String> MeasurementReceivedEvent;

        /// <summary>
        /// Reads the data received from the balance and decides what to do with it.
        /// </summary>
        /// <param name="data">The data received from serial port.</param>
        private void OnDataReceived(object sender, String data)
        {
            // A line matching the KEY pattern is consumed here even if it maps to no key, so it
            // never reaches measurement parsing.
            if (keys.ReceiveKey(data))
            {
                return;
            }

            // Runs on the thread that raised ComPort.DataReceived (the SerialPort event thread, or
            // the polling thread on Mono), so measurement and key handlers run off the UI thread.
            // Lines matching neither pattern are dropped, because the return value is ignored.
            ReceiveMeasurement(data);
        }

        #endregion
        #region Send

        #region replica display

        /// <summary>
        /// Clears the display of the balance.
        /// </summary>
        public void ClearDisplay()
        {
            // After clearing, lastText is empty. A later SetDisplay("") is therefore skipped,
            // while any non-empty text is sent.
            SendLine("@N");
            lastText = String.Empty;
        }

        /// <summary>
        /// Sets the given text on the display of the balance.
        /// </summary>
        /// <param name="text">The text to be displayed.</param>
        public void SetDisplay(String text)
        {
            // Skips the write when the text equals the last text sent. For example, calling
            // SetDisplay("12.3") twice sends only one "@12.3" command.
            if (lastText == text)
            {
                return;
            }

            SendDisplayText(text);
        }

        public void RefreshDisplay()
        {
            // Bypasses the SetDisplay comparison and writes the cached lastText again.
            SendDisplayText(lastText);
        }

        private void SendDisplayText(String text)
        {
            // When the port is closed, nothing is sent and lastText keeps its old value, so the
            // same text is tried again on the next SetDisplay.
            if (comPort.IsOpen())
            {
                SendLine($"@{text}");
                lastText = text;
            }
        }

        #endregion
        #region General


        /// <summary>
        /// Sends a sound to the balance.
        /// </summary>
        /// <param name="ms">The duration of the tone in milliseconds (1000 = 1 second).</param>
        public void Sound(int ms)
        {
            // ms is inserted without a range check: Sound(500) sends "SOUND500".
            SendLine($"SOUND{ms}");
        }

        #endregion
        #region Checkweigher


        public void SetCheckweigherOn(CheckWeigher cw)
        {

            // Limits are sent only when the checkweigher exists and both flags are exactly true.
            // IsActive is set only after sending.
            if (cw != null && cw.IsAvailable == true && cw.IsToggleSwitchIsOn == true)
            {
                int ctype = ((cw.IsPercent == true) ? 1 : 0);
                int link = 0; //da user die Toleranz nicht einstellen kann, ist das hart codiert verlinkt
                double target = cw.NomWeight;
                double lower = cw.MinWeight;
                double upper = cw.MaxWeight;
                // In percent mode both bounds are taken from MaxPercent, and MinWeight and
                // MaxWeight are not sent.
                if (cw.IsPercent == true)
                {
                    lower = cw.MaxPercent;
                    upper = cw.MaxPercent;
                }

                // Example without percent mode: NomWeight 100, MinWeight 99.5 and MaxWeight 100.5
                // give "SETCHECK1 0 0 100 99.5 100.5". The doubles are formatted with the current
                // culture, so the decimal separator follows that culture.
                SendLine(String.Format("SETCHECK1 {0} {1} {2} {3} {4}", ctype, link, target, lower, upper));
                cw.IsActive = true;
            }
        }

        public void SetCheckweigerOff(CheckWeigher cw)
        {

            // Turns checking off whenever the checkweigher is available, regardless of the toggle
            // switch.
            if (cw != null && cw.IsAvailable == true)
            {
                cw.IsActive = false;
                SendLine($"SETCHECK0");
            }

        }

        #endregion
        #region Keys

        /// <summary>
        /// This class contains the key codes of the different balance types for the SENDKEY events.
        /// The keys can be activated with ReceiveKeyEnable().
        /// When the keys are activated, the events below are triggered when a user presses a key on the balance.
        /// </summary>
        public class Keys
        {
            /// <summary>
            /// Holds Balance.SendLine, passed in through the constructor so this nested class can
            /// send without a reference to the Balance.
            /// </summary>
            private Action<string> SendLine;

            public Keys(Action<string> SendLine)
            {
                this.SendLine = SendLine;
            }

            public event EventHandler OnOffKeyPressedEvent;
            public event EventHandler TareKeyPressedEvent;
            public event EventHandler DownKeyPressedEvent;
            public event EventHandler UpKeyPressedEvent;

            private enum Key
            {
                OnOff,
                Up,
                Down,
                Tare,
                None,
            }

            //Gets triggered if the balance detects that a key is pressed, matched to the key index, and starts the corresponding event.
            public bool ReceiveKey(String data)
            {
                // Trimmed because the pattern is anchored: " KEY7 " becomes "KEY7" and yields code
                // 7. Only KEY0 to KEY10 match; "KEY11" fails and returns false.
                data = data.Trim();
                var match = Regex.Match(data, @"^KEY(10|[0-9])$");
                if (!match.Success)
                {
                    return false;
                }

                var keyCode = int.Parse(match.Groups[1].Value);
                switch (GetKey(keyCode))
                {
                    case Key.Up:
                        UpKeyPressedEvent?.Invoke(this, null);
                        break;
                    case Key.Down:
                        DownKeyPressedEvent?.Invoke(this, null);
                        break;
                    case Key.Tare:
                        TareKeyPressedEvent?.Invoke(this, null);
                        break;
                    case Key.OnOff:
                        OnOffKeyPressedEvent?.Invoke(this, null);
                        break;
                    default:
                        break;
                }
                // Returns true for every matched code, including codes that map to Key.None and
                // raise no event.
                return true;
            }

            /// <summary>
            /// Rebuilds the lookup on each call and resolves the code through the entry whose name
            /// appears in the saved balance model. Example: for a model containing "PB", code 7
            /// gives Tare and code 3 gives None; for "ES", codes 7 and 10 both give Tare. A model
            /// containing neither name gives None for every code.
            /// </summary>
            private Key GetKey(int keyNumber)
            {
                var keys = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, Key>>
                {
                    { "ES", new System.Collections.Generic.Dictionary<int, Key> { { 3, Key.Up }, { 4, Key.Down }, { 7, Key.Tare }, { 10, Key.Tare } } },
                    { "PB", new System.Collections.Generic.Dictionary<int, Key> { { 5, Key.OnOff }, { 6, Key.Up }, { 9, Key.Down }, { 7, Key.Tare } } },
                };

                foreach (var balanceKeys in keys)
                {
                    if (Settings.Default.balanceModel.Contains(balanceKeys.Key)
                        && balanceKeys.Value.TryGetValue(keyNumber, out var result))
                    {
                        return result;
                    }
                }

                return Key.None;
            }

            //Activates the KEY event. This allows pressing the keys.
            public void ReceiveKeyEnable()
            {
                SendLine.Invoke("SENDKEY1");
            }
        }
        #endregion

        #region Event triggers

        //Gets triggered if the balance detects a new value and starts the corresponding event.
        private bool ReceiveMeasurement(String data)
        {
            // Accepts any line containing a decimal number written with "." or ",", such as
            // "12,5". Whole numbers such as "12" do not match and the method returns false.
            // Example: "+  12,345 g" loses the "+", is trimmed to "12,345 g", loses the "g" and
            // ends as "12.345 " with a trailing space, since trimming came before the unit was
            // removed. "- 3.2 g" ends as "-3.2 ".
            if (Regex.Match(data, @"-?\s*\d+[.,]\d+").Success)
            {
                data = data.Replace("+", "").Trim();
                data = Regex.Replace(data, @"\s*-\s*", "-").Replace("g", "").Replace(",", ".");
                MeasurementReceivedEvent?.Invoke(this, data);
                return true;
            }
            return false;
        }
        #endregion
        #region Key Emulation

        /// <summary>
        /// Sends the taring key.
        /// </summary>
        public void Tare()
        {
            SendLine("T");
        }

        /// <summary>
        /// Sends the power on key.
        /// </summary>
        public void On()
        {
            SendLine("ON");
        }

        /// <summary>
        /// Sends the power off key.
        /// </summary>
        public void Off()
        {
            SendLine("OFF");
        }

        #endregion
        #region Functions

        /// <summary>
        /// Sends a reset of the balance.
        /// </summary>
        public void Reset()
        {
            SendLine("FN");
            // Adds 100 ms to SendLine's 50 ms pause before the next command can go out.
            Thread.Sleep(100);
        }
        #endregion
    }
    #endregion
}
