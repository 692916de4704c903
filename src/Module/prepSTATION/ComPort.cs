/*
 * Finds and opens serial ports for the station's devices. ComPortInfo maps between a COM port name
 * and the Windows Plug and Play device ID through WMI queries on Win32_PnPEntity, so a device
 * stored by ID can be found again on whatever port it appears. It also lists ports free for
 * selection. ComPort wraps one SerialPort at 8N1 ASCII with a 100 ms read timeout and reads in two
 * ways: synchronous request and reply reads, during which ignoreReceiveEvent is set, and an event
 * that forwards each line the background handler reads. Errors in the WMI lookups and most port
 * reads are swallowed and become empty results.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;

namespace prepDATA20.Module.prepSTATION
{
    internal static class ComPortInfo
    {
        public static bool IsUSBDevicePluggedIn(string deviceId)
        {
            try
            {
                // Matches the device ID as a substring among entries whose name contains "(COM"; a
                // query failure also reports the device as not plugged in.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
                {
                    foreach (ManagementObject device in searcher.Get())
                    {
                        string currentDeviceId = device["DeviceID"]?.ToString();
                        if (currentDeviceId != null && currentDeviceId.Contains(deviceId))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        public static string GetPortName(string deviceId)
        {
            string portName = string.Empty;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity"))
                {
                    foreach (ManagementBaseObject searcherResult in searcher.Get())
                    {
                        // Unlike the plugged-in check, this compares the device ID exactly.
                        if (searcherResult["DeviceID"]?.ToString() == deviceId)
                        {
                            string name = searcherResult["Name"]?.ToString();
                            if (name == null || !name.Contains("(")) break;
                            // The port name is the text inside the last parentheses of the entry
                            // name, so "Device (COM3)" gives "COM3"; with no closing parenthesis
                            // after it the result stays empty.
                            int start = name.LastIndexOf('(') + 1;
                            int end = name.LastIndexOf(')');
                            if (start <= 0 || end <= start) break;
                            portName = name.Substring(start, end - start);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return portName;
        }

        public static string GetDeviceID(string portName)
        {
            string deviceId = string.Empty;
            try
            {
                // Backslashes and single quotes are escaped for the WQL string literal; for "COM3"
                // the query looks for names containing "(COM3)".
                string escapedPortName = (portName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    $"SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%({escapedPortName})%'"))
                {
                    foreach (ManagementBaseObject result in searcher.Get())
                    {
                        // With several matches the last one wins, and an entry without a DeviceID
                        // yields "Unknown".
                        deviceId = result["DeviceID"]?.ToString() ?? "Unknown";
                    }
                }
            }
            catch (Exception)
            {
            }
            return deviceId;
        }
        
        public static List<string> GetAvailablePorts()
        {
            List<string> availablePorts = new List<string>();

            foreach (var (portName, deviceID) in GetComPortInfo())
            {
                // Ports already stored as the balance or the prepSTATION are left out, as are
                // ports that cannot be opened right now.
                if (deviceID != Properties.Settings.Default.balanceDeviceID
                    && deviceID != Properties.Settings.Default.prepStationDeviceID
                    && !IsPortBlocked(portName))
                    availablePorts.Add(portName);
            }

            return availablePorts;
        }
        
        private static List<(string portName, string deviceID)> GetComPortInfo()
        {
            var comPortInfo = new List<(string, string)>();

            foreach (string port in SerialPort.GetPortNames())
            {
                // One WMI query runs per port, so listing slows as the port count grows.
                string deviceID = GetDeviceID(port);
                comPortInfo.Add((port, deviceID));
            }
            return comPortInfo;
        }
        
        private static bool IsPortBlocked(string portName)
        {
            try
            {
                // Opening and closing a test port is the check; any exception, such as the port
                // being in use, counts as blocked.
                using (SerialPort testPort = new SerialPort(portName))
                {
                    testPort.Open();
                    testPort.Close();
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

    }
    public class ComPort
    {
        /// <summary>
        /// While true, OnDataReceived returns without reading, leaving incoming lines in the buffer
        /// for SendReceiveLine, ReceiveLine or a caller's own read loop.
        /// </summary>
        public bool ignoreReceiveEvent = false;
        private SerialPort serialPort;
        public event EventHandler<string> DataReceived;

        public void SetNameAndBaudrate(string portName, int baudRate)
        {
            if (!string.IsNullOrEmpty(portName))
            {
                // A previous port still open is closed, not left held.
                Close();
                serialPort = new SerialPort(portName, baudRate)
                {
                    Parity = Parity.None,
                    DataBits = 8,
                    StopBits = StopBits.One,
                    Handshake = Handshake.None,
                    Encoding = System.Text.Encoding.ASCII
                };
                // ReadLine throws TimeoutException after 100 ms without a line end, which
                // SendReceiveLine and ReceiveLine turn into an empty string.
                serialPort.ReadTimeout = 100;
                serialPort.DataReceived += OnDataReceived;
            }
        }

        public bool IsOpen()
        {
            return serialPort != null && serialPort.IsOpen;
        }
        public void Open()
        {
            if (serialPort != null && !serialPort.IsOpen)
            {
                // A port shut by Close has lost its receive handler; it is attached once again.
                serialPort.DataReceived -= OnDataReceived;
                serialPort.DataReceived += OnDataReceived;
                serialPort.Open();
            }
        }
        public void Close()
        {
            if (serialPort?.IsOpen ?? false)
            {
                serialPort.DataReceived -= OnDataReceived;
                try
                {
                    serialPort.Close();
                }
                catch (Exception)
                {

                }
            }
        }
        public void SendLine(string data)
        {
            if (serialPort?.IsOpen ?? false)
            {
                // Nothing is written when no port is set or the port is closed; each line ends
                // with Environment.NewLine.
                serialPort.Write(data + Environment.NewLine);
                ConsoleWriteComData(data, "");
            }
        }
        public string SendReceiveLine(string sendData)
        {
            string receiveData = string.Empty;
            try
            {
                // With no port set, this access throws and the catch returns an empty string.
                if (serialPort.IsOpen)
                {
                    ignoreReceiveEvent = true;
                    // Discarding buffered input first makes the next line read the reply to this
                    // command rather than an earlier unsolicited line.
                    serialPort.DiscardInBuffer();
                    serialPort.Write(sendData + Environment.NewLine);
                    receiveData = serialPort.ReadLine().TrimEnd('\r', '\n');
                    ConsoleWriteComData(sendData, receiveData);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                ignoreReceiveEvent = false;
            }
            return receiveData;
        }
        public string ReceiveLine()
        {
            try
            {
                // Unlike SendReceiveLine, this leaves the line end untrimmed and catches only a
                // timeout, so other read errors reach the caller.
                string rxData = serialPort?.IsOpen == true ? serialPort.ReadLine() : string.Empty;
                ConsoleWriteComData("", rxData);
                return rxData;
            }
            catch (TimeoutException)
            {
                return string.Empty;
            }
        }

        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises DataReceived on a worker thread, so DataReceived subscribers run
            // off the UI thread; read errors here are dropped.
            if (ignoreReceiveEvent)
                return;
            
            try
            {
                string rxData = serialPort.ReadLine().TrimEnd('\r', '\n');
                ConsoleWriteComData("", rxData);
                DataReceived?.Invoke(this, rxData);
            }
            catch (Exception)
            {

            }
        }

        private void ConsoleWriteComData(string tx, string rx)
        {
            // An empty direction is skipped, so a pure send or a pure receive logs one line.
            if ((!string.IsNullOrEmpty(tx)))
            {
                Console.WriteLine(serialPort.PortName + " (Tx): " + tx);
            }
            if ((!string.IsNullOrEmpty(rx)))
            {
                Console.WriteLine(serialPort.PortName + " (Rx): " + rx);
            }
        }
    }

}
