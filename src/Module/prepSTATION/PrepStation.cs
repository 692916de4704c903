/*
 * Keeps the station's identity in application settings and opens its serial port on demand. Select
 * probes a given port with ID1 and ID2, stores device ID, model and firmware, and closes the port
 * again. Connect finds the stored device's current port, reopens it and repeats the identity
 * query. The LED indicator and encoder get the same ComPort, so they act on the port that Connect
 * opens.
 */
using prepDATA20.Forms;
using System;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;
using prepDATA20.Utility;

namespace prepDATA20.Module.prepSTATION
{
    /// <summary>
    /// Rotating plate station on a serial port at 9600 8N1 (older version, out of the build). Its
    /// plate position, LED and encoder code moved to Tools/WeighingTool/Source/Plate.cs.
    /// </summary>
    public class PrepStation : IPeripherals
    {
        public LedIndicator ledIndicator;
        private Encoder encoder;

        private ComPort comPort = new ComPort();

        public PrepStation()
        {
            ledIndicator = new LedIndicator(comPort);
            encoder = new Encoder(comPort);
        }

        public string GetPortName()
        {
            return ComPortInfo.GetPortName(GetDeviceID());
        }
        public string GetDeviceID()
        {
            return Properties.Settings.Default.prepStationDeviceID;
        }
        public string GetModel()
        {
            return "prepSTATION";
        }
        public string GetFirmwareVersion()
        {
            return Properties.Settings.Default.prepStationFirmwareVersion;
        }
        /// <summary>
        /// No serial number is read from this station; an empty string is returned.
        /// </summary>
        public string GetSerialNumber()
        {
            return "";
        }

        /// <summary>
        /// GetPrepStationInfo throws on an empty reply, so settings are saved only when both model
        /// and firmware answered.
        /// </summary>
        private void UpdatePrepStationInfo(string deviceID)
        {
            GetPrepStationInfo(out string model, out string softwareVersion);
            Properties.Settings.Default.prepStationDeviceID = deviceID;
            Properties.Settings.Default.prepStationModel = model;
            Properties.Settings.Default.prepStationFirmwareVersion = softwareVersion;
            Properties.Settings.Default.Save();
        }

        public bool Select(String portName)
        {
            try
            {
                // The port is open only for the query and finally closes it, so Select does not
                // leave the station connected.
                comPort.SetNameAndBaudrate(portName, 9600);
                comPort.Open();

                string deviceID = ComPortInfo.GetDeviceID(portName);
                UpdatePrepStationInfo(deviceID);

                // Any failure in opening or identifying ends in the catch, so true means both ID
                // replies were non-empty.
                return true;
            }
            catch (Exception)
            {
                MessageBox.Show("No prepSTATION detected. Please select another port.", "Select prepSTATION", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                comPort.Close();
            }
            return false;
        }

        public void Remove()
        {
            // Only the device ID is cleared; model and firmware stay stored.
            Properties.Settings.Default.prepStationDeviceID = String.Empty;
            Properties.Settings.Default.Save();
        }

        public bool Connect()
        {
            // An open port is taken as connected without a new query.
            if (comPort.IsOpen()) { return true; }

            try
            {
                // Each step throws on failure with a message that the general catch shows, so the
                // first failing check stops the sequence.
                GetSelectedDevice(out string deviceID);
                IsDevicePluggedIn(in deviceID);
                OpenPort(in deviceID);
                UpdatePrepStationInfo(deviceID);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // SerialPort.Open throws UnauthorizedAccessException when another process holds
                // the port.
                MessageBox.Show("The port of the prepSTATION is blocked by another application.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // A station that failed its checks does not stay connected, so the next Connect checks
            // it anew.
            Disconnect();
            return false;
        }

        private void GetSelectedDevice(out string deviceID)
        {
            deviceID = Properties.Settings.Default.prepStationDeviceID;
            if (string.IsNullOrEmpty(deviceID))
            {
                throw new Exception("No prepSTATION is selected.");
            }
        }

        private void IsDevicePluggedIn(in string deviceID)
        {
            if (!ComPortInfo.IsUSBDevicePluggedIn(deviceID))
            {
                throw new Exception("PrepSTATION is not plugged in.");
            }
        }

        private void OpenPort(in string deviceID)
        {
            string portName = ComPortInfo.GetPortName(deviceID);
            comPort.SetNameAndBaudrate(portName, 9600);
            comPort.Open();
        }

        private void GetPrepStationInfo(out string model, out string softwareVersion)
        {
            model = comPort.SendReceiveLine("ID1");
            softwareVersion = comPort.SendReceiveLine("ID2");

            // Either reply being empty, as after a read timeout, counts as no station.
            if (model == string.Empty || softwareVersion == string.Empty)
            {
                throw new Exception("No prepSTATION detected.");
            }
        }

        public void Disconnect()
        {
            if (comPort.IsOpen())
            {
                comPort.Close();
            }
        }
    }
}
