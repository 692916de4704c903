/*
 * Wraps one SerialPort at a time, set to 8N1, ASCII and a 100 ms read timeout, for line-based
 * command traffic. Lines arrive two ways: OnDataReceived reads one line per DataReceived event and
 * raises DataReceived to subscribers, while SendReceiveLine and ReceiveLine read directly. The
 * shared ignoreReceiveEvent flag decides which path gets the bytes, because the event handler
 * returns without reading while it is true. SetNameAndBaudrate must run before Open, and a new
 * name replaces the previous port.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace prepDATA20.Tools.WeighingTool.Source
{
    public class ComPort
    {
        public event EventHandler<String> DataReceived;
        /// <summary>
        /// Public so that callers can run multi-line reads through ReceiveLine without the event
        /// handler taking their lines. SendReceiveLine sets it and clears it in finally rather than
        /// restoring any earlier value.
        /// </summary>
        public bool ignoreReceiveEvent = false;

        private SerialPort serialPort;


        public void SetNameAndBaudrate(string portName, int baudRate)
        {
            // A null or empty name leaves the current port and its settings unchanged.
            if (!String.IsNullOrEmpty(portName))
            {
                // A previous port still open is closed, not left held.
                Close();
                serialPort = new SerialPort(portName, baudRate)
                {
                    Parity = Parity.None,
                    DataBits = 8,
                    StopBits = StopBits.One,
                    Handshake = Handshake.None,
                    Encoding = Encoding.ASCII
                };
                // Limits every ReadLine in this class to 100 ms. SendReceiveLine and ReceiveLine
                // rely on this timeout to return an empty string when nothing answers.
                serialPort.ReadTimeout = 100;
                serialPort.DataReceived += OnDataReceived;
            }
        }

        public bool IsOpen()
        {
            return ((serialPort != null) && serialPort.IsOpen);
        }

        public void Open()
        {
            if (serialPort != null)
            {
                // Closing first lets Open reopen a port that is already open; SerialPort.Open
                // would throw on an open port. A port shut by this class's Close has lost its
                // receive handler; it is attached once again.
                serialPort.Close();
                serialPort.DataReceived -= OnDataReceived;
                serialPort.DataReceived += OnDataReceived;
                serialPort.Open();
                // Mono never raises SerialPort.DataReceived; there a thread polls for input instead.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // The port is captured so that the thread follows this instance and ends when
                    // it closes, even if serialPort is replaced later.
                    var port = serialPort;
                    new System.Threading.Thread(() => PollDataReceived(port)) { IsBackground = true }.Start();
                }
            }
        }

        /// <summary>
        /// Stands in for the DataReceived event on Mono until the port closes; reading is left to
        /// OnDataReceived, one line per call, and paused while ignoreReceiveEvent is set.
        /// </summary>
        private void PollDataReceived(SerialPort port)
        {
            while (port.IsOpen)
            {
                try
                {
                    if (!ignoreReceiveEvent && port.BytesToRead > 0)
                    {
                        OnDataReceived(port, null);
                        // continue skips the 20 ms sleep, so buffered lines are read back to back.
                        continue;
                    }
                }
                catch (Exception)
                {
                    // The port was closed meanwhile; the loop ends.
                }
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Close()
        {
            // A port that is not open is left alone, including its handler.
            if (serialPort?.IsOpen == true)
            {
                // The handler is detached here; Open attaches it again.
                serialPort.DataReceived -= OnDataReceived;
                try
                {
                    serialPort.Close();
                }
                catch (Exception ex)
                {
                    SessionLogger.LogError(ex, $"An error occurred while closing {serialPort.PortName}: + {ex.Message}");
                }
            }
        }

        public void SendLine(String data)
        {
            // Writes are dropped silently while the port is closed. Environment.NewLine is
            // appended as the line terminator.
            if (serialPort?.IsOpen == true)
            {
                serialPort.Write(data + Environment.NewLine);
                ConsoleWriteComData(data, "");
            }
        }

        /// <summary>
        /// Sends one command and returns its one-line reply without CR/LF. Returns an empty string
        /// if the port is closed, no line arrives within the read timeout, or anything fails (the
        /// error is logged). The input buffer is discarded first so that an earlier unread line is
        /// not taken as the reply, and events are suppressed so the handler cannot read the reply
        /// first.
        /// </summary>
        public String SendReceiveLine(String sendData)
        {
            var receiveData = String.Empty;
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    ignoreReceiveEvent = true;

                    serialPort.DiscardInBuffer();
                    serialPort.Write(sendData + Environment.NewLine);
                    receiveData = serialPort.ReadLine().TrimEnd('\r', '\n');
                    ConsoleWriteComData(sendData, receiveData);
                }
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, "An error occurred while com port write and read line.");
            }
            finally
            {
                ignoreReceiveEvent = false;
            }
            return receiveData;
        }

        /// <summary>
        /// Returns an empty string on a closed port or a read timeout; other exceptions reach the
        /// caller. Unlike the other reads, the line is not trimmed.
        /// </summary>
        public String ReceiveLine()
        {
            try
            {
                var receiveData = serialPort?.IsOpen == true ? serialPort.ReadLine() : String.Empty;
                ConsoleWriteComData("", receiveData);
                return receiveData;
            }
            catch (TimeoutException)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Reads exactly one line per event. While ignoreReceiveEvent is set it returns without
        /// reading, leaving the bytes for the direct read. Read errors, including a timeout on a
        /// partial line, are logged rather than raised.
        /// </summary>
        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (ignoreReceiveEvent)
            {
                return;
            }

            try
            {
                var data = serialPort.ReadLine().TrimEnd('\r', '\n');
                ConsoleWriteComData("", data);
                DataReceived?.Invoke(this, data);
            }
            catch (Exception ex)
            {
                SessionLogger.LogError(ex, $"An error occurred while reading {serialPort.PortName}: + {ex.Message}");
            }
        }

        /// <summary>
        /// Writes traffic to the console, tagged with the port name and direction; an empty side is
        /// omitted.
        /// </summary>
        private void ConsoleWriteComData(String tx, String rx)
        {
            if (!String.IsNullOrEmpty(tx))
            {
                Console.WriteLine($"{serialPort.PortName} (Tx): {tx}");
            }
            if (!String.IsNullOrEmpty(rx))
            {
                Console.WriteLine($"{serialPort.PortName} (Rx): {rx}");
            }
        }
    }
}
