using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;

namespace prepDATA20.Utility
{
    /// <summary>
    /// The serial ports of plugged-in devices, as the runtime lists them (COMn on Windows,
    /// /dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM* under Mono).
    /// </summary>
    internal static class UsbDeviceHelper
    {
        /// <summary>
        /// Null when the listing does not finish within the timeout or fails.
        /// </summary>
        public static string[] GetDevicesWithTimeout(TimeSpan timeout)
        {
            var listing = Task.Run(() => SerialPort.GetPortNames());
            try
            {
                return listing.Wait(timeout) ? listing.Result : null;
            }
            catch (AggregateException ex)
            {
                SessionLogger.LogError(ex.InnerException, "An error occurred while listing the serial ports.");
                return null;
            }
        }

        public static bool IsComPortPluggedIn(string portName)
        {
            return GetDevicesWithTimeout(TimeSpan.FromSeconds(3))?.Contains(portName) == true;
        }
    }
}
