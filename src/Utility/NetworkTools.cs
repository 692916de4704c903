using System.Linq;
using System.Net.NetworkInformation;

namespace prepDATA20.Utility
{
    internal static class NetworkTools
    {
        /// <summary>
        /// MAC address of the first running non-loopback network interface as "00:1A:2B:3C:4D:5E",
        /// or an empty string when there is none.
        /// </summary>
        public static string GetPhysicalAddressString()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? string.Empty : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }
}
