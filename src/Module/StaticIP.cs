/*
 * Checks whether a TCP connection to a host and port opens within a timeout. It returns false on
 * timeout, refusal or any exception, which is logged with the address.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using prepDATA20.Utility;
using System;
using System.Net.Sockets;

namespace prepDATA20.Module
{
  class StaticIP
  {
    public bool IsHostAvailable(String ipAddress, int port, int timeoutMilliseconds)
    {
      try
      {
        using (TcpClient tcpClient = new TcpClient())
        {
          tcpClient.ReceiveTimeout = timeoutMilliseconds;
          tcpClient.SendTimeout = timeoutMilliseconds;
          IAsyncResult asyncResult = tcpClient.BeginConnect(ipAddress, port, null, null);

          // WaitOne only signals that the attempt ended. Connected separates success from refusal
          // before EndConnect.
          if (asyncResult.AsyncWaitHandle.WaitOne(timeoutMilliseconds, true))
          {
            if (tcpClient.Connected)
            {
              tcpClient.EndConnect(asyncResult);
              return true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        SessionLogger.LogError(ex, "An error occurred while connecting to prepASH with ip '{0}'.", ipAddress);
      }
      return false;
    }
  }
}
