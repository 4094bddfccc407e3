/*
 * Lists the IPv4 and IPv6 unicast addresses of the machine's named network adapters that are up,
 * pairing each address with the index of its adapter. One entry is made per address, so an adapter
 * with several addresses appears several times with the same index. Down or unnamed adapters, and
 * addresses of other families, are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.Windows.Net
{
    public class NetworkInterfacesImplementer : INetworkInterface
    {
        public IEnumerable<NetworkInterfaceProperties> GetAllNetworkInterfaces()
        {
            List<NetworkInterfaceProperties> networkInterfacesProperties = new List<NetworkInterfaceProperties>();

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // An adapter with an empty name, or any status other than Up, adds nothing.
                if (!networkInterface.Name.Equals(String.Empty) && networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (var ip in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ||
                            ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                        {
                            // Maps the framework's address family onto the portable enum; the
                            // check above lets only these two values reach here.
                            AddressFamily addressFamily = ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ? AddressFamily.InterNetwork : AddressFamily.InterNetworkV6;

                            string ipAddress = ip.Address.ToString();

                            // Index comes from the IPv4 properties, or from the IPv6 properties on an
                            // adapter without IPv4 configuration, where the IPv4 lookup gives null or throws
                            // (both give the interface's one index).
                            int? ipv4Index;
                            try
                            {
                                ipv4Index = networkInterface.GetIPProperties().GetIPv4Properties()?.Index;
                            }
                            catch (NetworkInformationException)
                            {
                                ipv4Index = null;
                            }
                            // The IP properties are fetched again here, so one adapter with an
                            // IPv4 and an IPv6 address yields two entries sharing an index.
                            networkInterfacesProperties.Add(new NetworkInterfaceProperties() { Index = ipv4Index ?? networkInterface.GetIPProperties().GetIPv6Properties().Index, Address = new Portable.Net.IPAddress() { Address = ipAddress, AddressFamily = addressFamily } }); 
                        }
                    }
                }
            }
            // If no adapter qualifies, the result is an empty list rather than null.
            return networkInterfacesProperties;
        }
    }
}
