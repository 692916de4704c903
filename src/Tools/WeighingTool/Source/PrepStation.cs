/*
 * Manages the prepSTATION rotary unit on one serial port shared by its Indicator, Encoder, Plate
 * and DataFlash parts. Select checks a port, saves the unit's model and firmware in the settings,
 * and closes the port again; Connect reopens the saved port and keeps it open. Both read the saved
 * zero offset from the data flash into the encoder, and SetReferencePosition writes a new one.
 * Plate's position event is raised again as this class's HasPositionReachedEvent.
 */
using prepDATA20.Forms;
using prepDATA20.Properties;
using prepDATA20.Utility;
using System;
using System.Windows.Forms;

namespace prepDATA20.Tools.WeighingTool.Source
{
    public class PrepStation : IPeripherals
    {
        public Indicator indicator;
        public Plate plate;
        public Encoder encoder;
        private DataFlash dataflash;

        /// <summary>
        /// Created once and passed to the parts in the constructor, so they all send through this
        /// instance.
        /// </summary>
        private ComPort comPort = new ComPort();

        public event System.EventHandler HasPositionReachedEvent;

        private const string rotaryUnit = "Rotary Unit";

        public PrepStation()
        {
            indicator = new Indicator(comPort);
            encoder = new Encoder(comPort);
            plate = new Plate(encoder, indicator);
            // Raised again with the prepSTATION as sender, so subscribers do not need to reach
            // into plate.
            plate.HasPositionReachedEvent += (sender, e) => HasPositionReachedEvent?.Invoke(this, e);
            dataflash = new DataFlash(comPort);
        }

        #region Peripherals

        public string GetPortName()
        {
            return Settings.Default.prepStationPortName;
        }

        public string GetModel()
        {
            return Settings.Default.prepStationModel;
        }

        public string GetFirmwareVersion()
        {
            return Settings.Default.prepStationFirmwareVersion;
        }

        /// <summary>
        /// No serial number is queried for this device, so the result is always empty.
        /// </summary>
        public string GetSerialNumber()
        {
            return string.Empty;
        }

        /// <summary>
        /// Order matters: the encoder calibrates first, then its new zeroOffset is stored in the
        /// data flash. GetPrepStationInfo restores it from there on the next Select or Connect.
        /// </summary>
        public void SetReferencePosition()
        {
            encoder.CalibrateZero();
            dataflash.WriteDataFlash(encoder.zeroOffset);
        }

        private void UpdatePrepStationInfo(String portName)
        {
            GetPrepStationInfo(out var model, out var software);
            Settings.Default.prepStationPortName = portName;
            Settings.Default.prepStationModel = model;
            Settings.Default.prepStationFirmwareVersion = software;
            Settings.Default.Save();
        }

        /// <summary>
        /// The ID1 reply must equal "Rotary Unit" exactly, so an empty reply from a silent port
        /// also fails, and the throw happens before ID2 or the flash is read. If ReadDataFlash
        /// fails, encoder.zeroOffset keeps its current value.
        /// </summary>
        private void GetPrepStationInfo(out String model, out String softwareVersion)
        {
            model = comPort.SendReceiveLine("ID1");
            if (model != rotaryUnit)
            {
                throw new Exception("No Rotary Unit detected.");
            }
            softwareVersion = comPort.SendReceiveLine("ID2");

            if (dataflash.ReadDataFlash(out int value))
            {
                encoder.zeroOffset = value;
            }
        }

        /// <summary>
        /// Any exception is logged and shown, and the port is closed in finally. True therefore
        /// only means the identity check passed and the info was saved.
        /// </summary>
        public bool Select(string portName)
        {
            try
            {
                comPort.SetNameAndBaudrate(portName, 9600);
                comPort.Open();
                UpdatePrepStationInfo(portName);

                return true;
            }
            catch(Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while selecting the prepSTATION.");
            }
            finally
            {
                comPort.Close();
            }
            return false;
        }

        public void Remove()
        {
            Settings.Default.prepStationPortName = String.Empty;
            Settings.Default.Save();
        }

        /// <summary>
        /// An already open port counts as connected, without checking the device again or reading
        /// its info again.
        /// </summary>
        public bool Connect()
        {
            if (comPort.IsOpen())
            {
                return true;
            }
            try
            {
                if (!GetSelectedDevice(out var portName))
                {
                    MessageBox.Show("No Rotary Unit is selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Throws when the port is not plugged in; the generic catch below turns that into
                // a logged message.
                IsDevicePluggedIn(portName);
                OpenPort(in portName);
                UpdatePrepStationInfo(portName);

                return true;
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("The port of the Rotary Unit is blocked by another application.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                SessionLogger.LogErrorAndShowMessageBox(ex, "An error occurred while connecting with prepSTATION");
            }
            // A port opened for a device that failed its checks is closed again, so the next
            // Connect checks anew.
            comPort.Close();
            return false;
        }

        /// <summary>
        /// The LEDs are switched off before closing, while the port can still send.
        /// </summary>
        public void Disconnect()
        {
            indicator.SetLedsOff();
            comPort.Close();
        }

        private bool GetSelectedDevice(out string portName)
        {
            portName = Settings.Default.prepStationPortName;
            return !String.IsNullOrEmpty(portName);
        }

        private void IsDevicePluggedIn(string portName)
        {
            if (!UsbDeviceHelper.IsComPortPluggedIn(portName))
            {
                throw new Exception("The Rotary Unit is not plugged in.");
            }
        }

        private void OpenPort(in string portName)
        {
            comPort.SetNameAndBaudrate(portName, 9600);
            comPort.Open();
        }
        #endregion
    }
}
