/*
 * Lists every IPv4 and IPv6 unicast address on adapters that are up and have a non-empty name,
 * pairing each address with its adapter index. An adapter with several addresses yields several
 * entries that share one index. The result is an empty list when nothing matches.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace VideoOS.Mobile.Portable.Net
{
    public class NetworkInterfacesImplementer : INetworkInterface
    {
        public IEnumerable<NetworkInterfaceProperties> GetAllNetworkInterfaces()
        {
            var result = new List<NetworkInterfaceProperties>();
            var interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            foreach (var @interface in interfaces)
            {
                // Adapters that are down or nameless contribute nothing, whatever addresses they
                // hold.
                if (!@interface.Name.Equals(string.Empty) && @interface.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (var ifap in @interface.GetIPProperties().UnicastAddresses)
                    {
                        // Other families are skipped, so each entry is one of the two families the
                        // portable type knows.
                        if (ifap.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ||
                            ifap.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                        {
                            var af = (ifap.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                ? global::VideoOS.Mobile.Portable.Net.AddressFamily.InterNetwork
                                : global::VideoOS.Mobile.Portable.Net.AddressFamily.InterNetworkV6;

                            // This string becomes the client key in MulticastClientProvider; for
                            // IPv6 link-local addresses it can include a scope suffix such as %4.
                            var addressString = ifap.Address.ToString();

                            // An adapter without IPv4 configuration has no IPv4 properties: the lookup gives
                            // null, or throws on .NET Framework. Its index then comes from the IPv6 properties
                            // (both give the interface's one index).
                            int? ipv4Index;
                            try
                            {
                                ipv4Index = @interface.GetIPProperties().GetIPv4Properties()?.Index;
                            }
                            catch (NetworkInformationException)
                            {
                                ipv4Index = null;
                            }

                            // Each entry gets its own portable address object, so changing one
                            // entry leaves the others untouched.
                            var properties = new NetworkInterfaceProperties()
                            {
                                Index = ipv4Index ?? @interface.GetIPProperties().GetIPv6Properties().Index,
                                Address =
                                    new global::VideoOS.Mobile.Portable.Net.IPAddress()
                                    {AddressFamily = af, Address = addressString}
                            };

                            result.Add(properties);
                        }
                    }
                }
            }

            return result;
        }
    }
}
