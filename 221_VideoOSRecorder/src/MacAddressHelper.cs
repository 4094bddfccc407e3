/*
 * Looks up the MAC address of an IPv4 address with an ARP request and returns it as a hex string,
 * or null when the address is not IPv4 or the lookup does not succeed.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Help class for retrieving the MAC address from an IP address.
    /// </summary>
    internal static class MacAddressHelper
    {
        internal static string QueryMacAddress(string ipAddress)
        {
            IPAddress ip;

            //Only support IPv4 ( for now )
            if (IPAddress.TryParse(ipAddress, out ip) && ip.AddressFamily == AddressFamily.InterNetwork)
            {
                // The four address bytes are packed, in their network order, into one integer for
                // the native call.
                int intAddress = BitConverter.ToInt32(ip.GetAddressBytes(), 0);
                var macAddress = new byte[6];
                int macAddressLength = macAddress.Length;
                var dest = NativeMethods.SendArp(intAddress, 0, macAddress, ref macAddressLength);

                if (dest == 0)
                {
                    var physicalAddress = new PhysicalAddress(macAddress);
                    return physicalAddress.ToString();
                }
            }

            return null;
        }
    }
}
