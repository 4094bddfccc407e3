using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using VideoOS.Utilities.Network;

namespace VideoOS.IO.Drivers.Utility
{
    /// <summary>
    /// Helper definitions to query network connection information.
    /// </summary>
    internal static class Network
    {
        /// <summary>
        /// Return the network MAC address by specifying an IP Address
        /// </summary>
        /// <param name="uri">IP Address in URI format</param>
        /// <returns>MAC Address as a string (hex numbers separated with minus character)</returns>
        internal static string GetMACAddress(Uri uri)
        {
            // Only IPv4 addresses are tried, since SendARP takes a 32-bit address; the first one
            // that answers wins.
            foreach (var ipAddress in IPHelper.DnsGetHostEntry(uri.DnsSafeHost).AddressList)
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    // Six bytes hold an Ethernet MAC; SendARP updates macAddressLen with the
                    // length it actually wrote.
                    var macAddress = new byte[6];
                    int macAddressLen = macAddress.Length;
                    // The address bytes are packed into an int in memory order, as SendARP
                    // expects; a source of 0 lets Windows pick the interface. A return of 0 means
                    // success.
                    if (NativeMethods.SendARP(BitConverter.ToInt32(ipAddress.GetAddressBytes(), 0), 0, macAddress, ref macAddressLen) == 0)
                    {
                        // Formats as "00-1A-2B-3C-4D-5E": upper-case hex pairs joined by '-'.
                        return BitConverter.ToString(macAddress, 0, 6);
                    }
                }
            }

            // Null when no IPv4 address resolved or ARP failed for all of them.
            return null;
        }

        /// <summary>
        /// Test whether the specified IP address is in use by testing if it is possible to open a TCP/IP port.
        /// </summary>
        /// <param name="uri">IP Address in URI format</param>
        /// <returns>true if possible to open a IP socket, false otherwise.</returns>
        internal static bool HardwareLocatededAtIPAddress(Uri uri)
        {
            // Opening and closing a TCP connection to the URI's host and port counts as "hardware
            // present"; nothing is sent.
            try
            {
                using (var tcpClient = new TcpClient(uri.DnsSafeHost, uri.Port))
                {
                    tcpClient.Close();
                }
            }
            catch (OutOfMemoryException)
            {
                // Out of memory is passed on so it is not reported as an unreachable host.
                throw;
            }
            catch // A lot of different exceptions can be thrown if the IP address is not reachable
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pings the specified host.
        /// The method sends a 3 second timeout to the Send method.
        /// </summary>
        /// <param name="hostname">The host name.</param>
        /// <returns><c>true</c> if the specified host can be reached. The method will return <c>false</c> when an exception is thrown.</returns>
        internal static bool Ping(string hostname)
        {
            try
            {
                using (var pingSender = new System.Net.NetworkInformation.Ping())
                {
                    // Timeout is in milliseconds.
                    System.Net.NetworkInformation.PingReply result = pingSender.Send(hostname, 3000); // Send 3 seconds timeout.
                    
                    // Any status other than Success, such as TimedOut, gives false.
                    return result.Status == System.Net.NetworkInformation.IPStatus.Success;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Native methods
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// See <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/aa366845(v=vs.85).aspx">SendARP function</see>
            /// </summary>
            [DllImport("iphlpapi.dll", ExactSpelling = true)]
            internal static extern int SendARP(
                int DestIP,
                int SrcIP,
                [Out] byte[] pMacAddr,
                ref int PhyAddrLen);
        }
    }
}
