/*
 * Lists serial ports that can be offered for a new device. It starts from the ports
 * UsbDeviceHelper reports within three seconds, then drops the ports already saved for the balance
 * and the prepSTATION and any port that cannot be opened.
 */
using prepDATA20.Properties;
using prepDATA20.Utility;
using System;
using System.Collections.Generic;

namespace prepDATA20.Tools.WeighingTool.Source
{
    internal static class ComPortInfo
    {
        public static List<string> GetAvailablePorts()
        {
            List<string> ports = new List<string>();
            var usbDevices = UsbDeviceHelper.GetDevicesWithTimeout(TimeSpan.FromSeconds(3));
            // A null result from the helper gives an empty list.
            if(usbDevices == null)
            {
                return ports;
            }

            foreach (var port in usbDevices)
            {
                if (port != Settings.Default.balancePortName
                    && port != Settings.Default.prepStationPortName
                    && !IsPortBlocked(port))
                {
                    ports.Add(port);
                }
            }
            return ports;
        }

        /// <summary>
        /// Tests the port by opening and closing it. Any exception, not only an access conflict,
        /// counts as blocked, so a port that has disappeared also drops out.
        /// </summary>
        private static bool IsPortBlocked(string portName)
        {
            // checks if the port is blocked by another application
            try
            {
                using (var serialPort = new System.IO.Ports.SerialPort(portName))
                {
                    serialPort.Open();
                    serialPort.Close();
                }
                return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
