using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace VideoOS.Utilities.Network
{
    /// <summary>
    /// Helper class for some network operation
    /// </summary>
    public static class IPHelper
    {
        /// <summary>
        /// If address given as hostname, it calls Dns.GetHostEntry
        /// If address given as IPv4, it calls Dns.Resolve
        /// If address given as IPv6, it calls Dns.GetHostEntry
        /// </summary>
        /// <param name="hostNameOrAddress">hostname or IP address to resolve, for which IP addresses should be returned</param>
        /// <returns>host information, including IP addresses associated with this host</returns>
        public static IPHostEntry DnsGetHostEntry(string hostNameOrAddress)
        {
            // A string that does not parse as an address goes to a name lookup; only a parsed IPv4
            // literal takes the older Dns.Resolve path, so IPv4 literals come back without a
            // reverse lookup being required to succeed.
            IPAddress address;
            if (IPAddress.TryParse(hostNameOrAddress, out address) == false)
                return Dns.GetHostEntry(hostNameOrAddress);
            if (address.AddressFamily == AddressFamily.InterNetwork)
                return Dns.Resolve(hostNameOrAddress);
            // We assume that InterNetworkV6 specified
            return Dns.GetHostEntry(hostNameOrAddress);
        }

        /// <summary>
        /// Converts given hostname into IPAddress
        /// </summary>
        /// <param name="uri">uri which will be resolved into IP address</param>
        /// <returns>IPAddress instance for given uri</returns>
        /// <exception cref="ArgumentException">Thrown, if given address could not be converted to IP address</exception>
        public static IPAddress ConvertUriToIPAddress(Uri uri)
        {
            // Dns and Basic host types are resolved by lookup and the first IPv4 or IPv6 entry
            // wins; literal IPv4 and IPv6 hosts are parsed directly without any lookup.
            switch (uri.HostNameType)
            {
                case UriHostNameType.Dns:
                case UriHostNameType.Basic:
                    IPHostEntry hostEntry = DnsGetHostEntry(uri.DnsSafeHost);
                    foreach (IPAddress address in hostEntry.AddressList)
                    {
                        if (address.AddressFamily == AddressFamily.InterNetwork || address.AddressFamily == AddressFamily.InterNetworkV6)
                            return address;
                    }
                    // A resolved host with no IPv4 or IPv6 entry falls through to the exception
                    // below, as do all other host name types.
                    break;
                case UriHostNameType.IPv4:
                case UriHostNameType.IPv6:
                    return IPAddress.Parse(uri.DnsSafeHost);
            }
            throw new ArgumentException("Unable to convert given uri to IP address");
        }

        /// <summary>
        /// This structure contains information used in the MIB_IPFORWARDTABLE structure, and specifies a route in the IP routing table.
        /// </summary>
        public struct MIB_IPFORWARDROW
        {
            public UInt32 dwForwardDest;
            public UInt32 dwForwardMask;
            public UInt32 dwForwardPolicy;
            public UInt32 dwForwardNextHop;
            public UInt32 dwForwardIfIndex;
            public UInt32 dwForwardType;
            public UInt32 dwForwardProto;
            public UInt32 dwForwardAge;
            public UInt32 dwForwardNextHopAS;
            public UInt32 dwForwardMetric1;
            public UInt32 dwForwardMetric2;
            public UInt32 dwForwardMetric3;
            public UInt32 dwForwardMetric4;
            public UInt32 dwForwardMetric5;
        }

        /// <summary>
        /// Gets the local address of the first route that connects to the remote address
        /// </summary>
        /// <param name="remoteAddress"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        private static IPAddress GetFirstRouteIPAddress(IPAddress remoteAddress, int port)
        {
            // Finds the local address by trying a real TCP connect from each candidate address;
            // the first one that connects is returned, so the result depends on adapter
            // enumeration order and on the remote port accepting connections.
            IPAddress retVal = null;

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
                // Adapters that cannot carry the remote address family are skipped before their
                // addresses are read.
                if (remoteAddress.AddressFamily == AddressFamily.InterNetwork && !adapter.Supports(NetworkInterfaceComponent.IPv4))
                    continue;
                if (remoteAddress.AddressFamily == AddressFamily.InterNetworkV6 && !adapter.Supports(NetworkInterfaceComponent.IPv6))
                    continue;
                IPInterfaceProperties properties = adapter.GetIPProperties();
                UnicastIPAddressInformationCollection adaptersAddresses = properties.UnicastAddresses;
                if (adaptersAddresses == null) continue;
                foreach (UnicastIPAddressInformation addressInformation in adaptersAddresses)
                {
                    if (addressInformation.Address.AddressFamily != remoteAddress.AddressFamily) continue;
                    // Only addresses registered for DNS are tried, which leaves out addresses the
                    // system marks as not DNS-eligible.
                    if (!addressInformation.IsDnsEligible)
                        continue;
                    // Port 0 lets the system pick any free local port for the bind.
                    IPEndPoint localEndPoint = new IPEndPoint(addressInformation.Address, 0);
                    IPEndPoint remoteEndPoint = new IPEndPoint(remoteAddress, port);

                    try
                    {
                        // Using Internet Stream/TCP socket
                        using (Socket sock = new Socket(remoteAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                        {
                        // Binding before Connect forces the connection to leave from this
                        // particular local address, which is what makes a successful connect
                        // identify the route.
                        sock.Bind(localEndPoint);
                        sock.Connect(remoteEndPoint);
                        // if it goes through to here, this means it's successful
                        retVal = addressInformation.Address;
                        return retVal;
                        }
                    }
                    catch(OutOfMemoryException)
                    {
                        // definitely too serious not to throw!
                        throw;
                    }

                    catch (Exception)
                    {
                        // The purpose of this code is to find the way to the remote peer, 
                        // thus, an exception (usually failure to connect) is expected - although
                        // not guaranteed
                    }
                }
            }
            // Reached when no candidate address could connect, including when the remote port is
            // closed on a reachable host.
            throw new ArgumentException("Unable to find best interface IP address for remote address: "+remoteAddress.ToString());
        }

        public static IPAddress GetInterfaceIPAddress(Uri remoteUri)
        {
            // The URI port is used as the connect target, so a URI whose scheme default port is
            // not listening will make the lookup fail.
            return GetInterfaceIPAddress(ConvertUriToIPAddress(remoteUri), remoteUri.Port);
        }

        /// <summary>
        /// Gets the interface IP address.
        /// As found from computer routing table and interfaces setup.
        /// </summary>
        /// <param name="remoteAddress">The remote address (with or without port).</param>
        /// <returns></returns>
        public static IPAddress GetInterfaceIPAddress(IPAddress remoteAddress, int port)
        {
            return GetFirstRouteIPAddress(remoteAddress, port);
        }

        /// <summary>
        /// Determines if request is a NAT (does server is behind internet enabled router) request
        /// </summary>
        /// <param name="remoteAddress">The remote address as detected by the server.</param>
        /// <param name="serverHostAddress">The server host address as seen by the client. (serverHostAddress is not included if available, since client should have made the request to the server host address that it saw)</param>
        /// <returns>true, if request is a NAT request (remote request comes on external IP of the router, and serverhostaddress is not )</returns>
        public static bool IsNatRequest(string remoteAddress, string serverHostAddress)
        {
            IPAddress remoteIPAddress;

            // Only a literal IP address can be classified; host names are never treated as NAT
            // requests.
            if (!IPAddress.TryParse(remoteAddress, out remoteIPAddress))
            {
                return false;
            }

            if (IPAddress.IsLoopback(remoteIPAddress))
                return false;

            if (remoteIPAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                // Link-local, site-local and multicast IPv6 sources count as local and never as
                // NAT.
                if (remoteIPAddress.IsIPv6LinkLocal || remoteIPAddress.IsIPv6SiteLocal || remoteIPAddress.IsIPv6Multicast) return false; 
            }
            
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            if (adapters.Length < 1)
                return false;

            UnicastIPAddressInformation localAddress = null;
            foreach (NetworkInterface adapter in adapters)
            {
                // Only Ethernet adapters are searched for the server address; Wi-Fi and other
                // adapter types are ignored.
                if (adapter.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                    continue;
                IPInterfaceProperties properties = adapter.GetIPProperties();
                if (remoteIPAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // When serverHostAddress is not a parseable address, the first address of the
                    // matching family on the adapter is used.
                    localAddress = GetAddressIfMatchIPv6(properties, serverHostAddress);
                }
                else
                {
                    localAddress = GetAddressIfMatchIPv4(properties, serverHostAddress);
                }
                if (localAddress != null) break;
            }

            // If the server address was not found on any Ethernet adapter the request is not
            // reported as NAT.
            if (localAddress == null)
                return false;

            // we have found our server address in the list of adapters
            // to check if the given address is NAT, we need to compare subnets for client and server
            // if subnets do not match (not on the same subnet) - this is a NAT connection
            if (remoteIPAddress.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return IsNatRequestIPv6(remoteIPAddress, localAddress);
            }
            else
            {
                return IsNatRequestIPv4(remoteIPAddress, localAddress);
            }
        }

        private static bool IsNatRequestIPv6(IPAddress remoteIPAddress, UnicastIPAddressInformation localAddress)
        {
            // with IPv6 to determine if it is NAT situation we need to know first 4 groups (8 bytes) of the IP address (i.e. network portion)
            // and compare it to the client address supplied
            // Video Recieving server is in the same LAN environment, and all computers/ip cameras etc should be in the same LAN

            byte[] remoteArray = remoteIPAddress.GetAddressBytes();
            // The first four 16-bit groups (the first 8 bytes) of the binary address form the
            // compared network portion, independent of how the address is written as text.
            byte[] localArray = localAddress.Address.GetAddressBytes();

            if (remoteArray.Length < 8 || localArray.Length < 8)
                return false;
            // Different network portions mean different networks and the request is reported as NAT.
            for (int index = 0; index < 8; index++)
            {
                if (remoteArray[index] != localArray[index])
                    return true;
            }
            return false;
        }

        private static bool IsNatRequestIPv4(IPAddress remoteIPAddress, UnicastIPAddressInformation localAddress)
        {
            // with IPv4 to determine if it is NAT situation we need to calculate bit mask
            // and compare network portion of the IP address and client IP address supplied
            // Video Recieving server is in the same LAN environment, and all computers/ip cameras etc should be in the same LAN
            //
            // Masks that start with 1's are the ones we need for network portion
            // Masks that end with 0's are the ones we need as host portion
            // in the example: 
            //Subnet Mask:                       255.255.255.0
            //Subnet Binary Representation:      11111111.11111111.11111111.00000000
            //IP Address:                        192.168.0.1     (LocalAddress)
            //IP Address Binary Representation:  11000000.10101000.00000000.00000001
            //IP AND Subnet                      11000000.10101000.00000000.00000000


            long thismask = ConvertBytesToLong(localAddress.IPv4Mask.GetAddressBytes());
            long hostmask = ~thismask;

            long translatedLocalAddress = (ConvertBytesToLong(localAddress.Address.GetAddressBytes()) | hostmask);
            long translatedRemoteAddress = (ConvertBytesToLong(remoteIPAddress.GetAddressBytes()) | hostmask);
            if (translatedLocalAddress != translatedRemoteAddress)
            {
                // network portion are different, this is a NAT situation
                return true;
            }
            
            return false;
        }

        private static UnicastIPAddressInformation GetAddressIfMatchIPv4(IPInterfaceProperties interfaceProperties, string serverHostAddress)
        {
            foreach (UnicastIPAddressInformation unicastIPAddressInformation in interfaceProperties.UnicastAddresses)
            {
                if (unicastIPAddressInformation.Address.AddressFamily != AddressFamily.InterNetwork)
                {
                    continue;
                }
                // IPv4 entries without a mask are skipped because the subnet comparison needs one.
                if (unicastIPAddressInformation.IPv4Mask == null) continue;
                IPAddress localAddress;
                // An unparseable serverHostAddress, or one of another family, skips this filter
                // and accepts the first IPv4 entry; the compare would throw on a family mismatch,
                // so only same-family addresses reach it.
                if (IPAddress.TryParse(serverHostAddress, out localAddress) && localAddress.AddressFamily == unicastIPAddressInformation.Address.AddressFamily)
                {
                    if (IPAddressCompare(localAddress, unicastIPAddressInformation.Address) != 0)
                        continue;
                }
                return unicastIPAddressInformation;
            }
            return null;
        }

        private static UnicastIPAddressInformation GetAddressIfMatchIPv6(IPInterfaceProperties interfaceProperties, string serverHostAddress)
        {
            foreach (UnicastIPAddressInformation unicastIPAddressInformation in interfaceProperties.UnicastAddresses)
            {
                if (unicastIPAddressInformation.Address.AddressFamily != AddressFamily.InterNetworkV6)
                {
                    continue;
                }
                IPAddress localAddress;
                if (IPAddress.TryParse(serverHostAddress, out localAddress) && localAddress.AddressFamily == unicastIPAddressInformation.Address.AddressFamily)
                {
                    if (IPAddressCompare(localAddress, unicastIPAddressInformation.Address) != 0)
                        continue;
                }
                return unicastIPAddressInformation;
            }
            return null;
        }

        public enum IPValidator
        {
            ipOK = 0,
            InvalidCharacter = 1,
            InvalidAddress = 2,
        }

        /// <summary>
        /// Returns InvalidCharacter for URLs or anything with a slash, InvalidAddress for bad
        /// characters or an IPv4 literal not written as four dotted parts, otherwise ipOK.
        /// </summary>
        public static IPValidator ValidateIPorHost(string address)
        {
            if (address.Contains("/") || address.StartsWith(@"http://") || address.StartsWith(@"https://"))
            {
                return IPValidator.InvalidCharacter;
            }
            IPAddress ip;
            if (IPAddress.TryParse(address, out ip))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    // IPAddress.TryParse accepts short forms such as "10.1" or a plain number, so
                    // four dot-separated parts are required here. Example: "10.1" parses but has 2
                    // parts and is rejected.
                    if (address.Split('.').Length != 4)
                    {
                        return IPValidator.InvalidAddress;
                    }
                }
                return IPValidator.ipOK;
            }

            // For names, only letters, digits, dot and dash are allowed; label lengths and dash
            // placement are not checked here.
            string checkAddress = address.ToLower();
            string alFa = "abcdefghijklmnopqrstuvwxyz";
            string rest = "0123456789.-";
            for (int i = 0; i < checkAddress.Length; i++)
            {
                int index = alFa.IndexOf(checkAddress[i]);
                if (index != -1) continue;
                index = rest.IndexOf(checkAddress[i]);
                if (index == -1)
                {
                    return IPValidator.InvalidAddress;
                }
            }
            return IPValidator.ipOK;
        }

        public static bool IsValidHostName(string hostName, HostNameValidationType validationType)
        {
            if (hostName == null)
                throw new ArgumentNullException("hostName");
            if (hostName.Length == 0)
                throw new ArgumentException("hostName");

            // Throws on null or empty input, and any name over 255 characters is rejected before
            // the type-specific checks.
            if (hostName.Length > 255)     // overall hostname can't be longer than 255 characters
                return false;

            switch (validationType)
            {
                case HostNameValidationType.Strict:
                    // see comments here: http://forums.devx.com/showthread.php?threadid=33504
                    // these are just very simple checks, there may be unicode hostnames or other custom
                    // settings that we do not allow
                    string[] domainLabels = hostName.Split('.');
                    foreach (string domainLabelToValidate in domainLabels)
                    {
                        // each part of domain name can't be longer than 63 characters and can't be empty
                        if (domainLabelToValidate.Length < 1 || domainLabelToValidate.Length > 63)
                            return false;

                        // can't start or end with hogh (dash)
                        if (domainLabelToValidate.StartsWith("-", StringComparison.OrdinalIgnoreCase) ||
                            domainLabelToValidate.EndsWith("-", StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }

                        // has to be letters (upper case or lower case), digits or dash
                        for (int i = 0; i < domainLabelToValidate.Length; i++)
                        {
                            char c = domainLabelToValidate[i];
                            if ('a' <= c && c <= 'z')
                                continue;
                            if ('A' <= c && c <= 'Z')
                                continue;
                            if ('0' <= c && c <= '9')
                                continue;
                            if (c == '-')
                                continue;

                            return false;
                        }
                    }

                    break;
                case HostNameValidationType.Relaxed:
                    {
                        // first check string for obvious invalid characters
                        string invalidCharacters = " /\\[]:|<>+=;,?$%#@{}^";
                        // Characters that would be URI syntax are rejected before UriBuilder sees
                        // them, since UriBuilder could otherwise read them as port, path or
                        // user-info separators.
                        if (hostName.IndexOfAny(invalidCharacters.ToCharArray()) != -1)
                            return false;

                        // simple check against general URI format
                        try
                        {
                            UriBuilder builder = new UriBuilder("http", hostName);
                            // Keeps the builder referenced so its construction, which does the
                            // validation, is not treated as unused.
                            GC.KeepAlive(builder);
                            return true;
                        }
                        catch (UriFormatException)
                        {
                            return false;
                        }
                    }
                default:
                    throw new ArgumentException("Unknown validatio type specified", "validationType");
            }
            return true;
        }

        /// <summary>
        /// Compares two given ip addresses and determines if the first ip address compares to be lower or higher than second one.
        /// </summary>
        /// <param name="addressFrom">The ip address to be compared.</param>
        /// <param name="addressTo">The ip address to compare to.</param>
        /// <returns>-1 if addressFrom is 'smaller' or if addresses are the same up to index N and addressTo length >N</returns>
        /// <returns>0 if addresses are the same</returns>
        /// <returns>1 if addressFrom is 'bigger' or if addresses are the same up to index N and addressFrom length >N</returns>
        public static int IPAddressCompare(IPAddress addressFrom, IPAddress addressTo)
        {
            // Addresses of different families would have different byte lengths, so they are
            // rejected rather than compared.
            if (addressFrom.AddressFamily != addressTo.AddressFamily)
            {
                throw new ArgumentException("Cannot compare IPAddress for two addresse with different AddressFamily values");
            }

            byte[] bytesFrom = addressFrom.GetAddressBytes();
            byte[] bytesTo = addressTo.GetAddressBytes();
            for (int index = 0; index < bytesFrom.Length; index++)
            {
                if (bytesFrom[index] != bytesTo[index])
                {
                    if (bytesFrom[index] <= bytesTo[index])
                        return -1;
                    return 1;
                }
            }
            return 0;
        }


        /// <summary>
        /// Increments the given IP address value by one
        /// </summary>
        /// <param name="addr">Address to increment</param>
        /// <returns>Address incremented by one</returns>
        public static IPAddress IncrementIPAddress(IPAddress addr)
        {
            var bytes = addr.GetAddressBytes();
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] != 255)
                {
                    bytes[i]++;
                    break;
                }
                bytes[i] = 0;
            }

            return new IPAddress(bytes);
        }

        /// <summary>
        /// Decrements the given IP address value by one
        /// </summary>
        /// <param name="addr">Address to decrement</param>
        /// <returns>Address decremented by one</returns>
        public static IPAddress DecrementIPAddress(IPAddress addr)
        {
            var bytes = addr.GetAddressBytes();
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] != 0)
                {
                    bytes[i]--;
                    break;
                }

                bytes[i] = 255;
            }

            return new IPAddress(bytes);
        }

        /// <summary>
        /// For internal use - converts an address byte array into a numeric value.
        /// </summary>
        /// <param name="mask">Byte array containing one byte per IP address portion.</param>
        /// <returns>64bit numeric value containing the given IP address.</returns>
        private static long ConvertBytesToLong(byte[] mask)
        {
            long retVal = 0;

            foreach (byte b in mask)
            {
                retVal <<= 8;
                retVal += Convert.ToInt32(b);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the MAC address of the machine.
        /// </summary>
        /// <returns>MAC address of the first network interface in upper case</returns>
        public static string  GetMacAddress()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            if (adapters == null || adapters.Length < 1)
                return "";
            // Takes whatever adapter the system lists first, which may be loopback or a tunnel
            // with an empty physical address.
            PhysicalAddress physicalAddress = adapters[0].GetPhysicalAddress();
            string retVal = physicalAddress.ToString();
            return retVal.ToUpperInvariant();

        }
        /// <summary>
        /// Gets the full computer name including domain.
        /// for example: "mymachine.mydomain.com"
        /// </summary>
        /// <returns></returns>
        public static string GetFullCumputerName()
        {
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName = Dns.GetHostName();
            string retVal = "";
            // A substring test: an empty domain name is contained in every string, so the host
            // name is returned alone when there is no domain.
            if (!hostName.Contains(domainName))
            {
                retVal = hostName + "." + domainName;
            }
            else
                retVal = hostName;
            
            return retVal;

        }

        public static bool ValidateAddress(string address, out string IPorHostname, out int Port)
        {
            Port = 0;
            IPorHostname = "0.0.0.0";

            if (string.IsNullOrEmpty(address))
            {
                throw new ArgumentNullException("Input address is Null or empty");
            }

            // If illegal characters are there, we will return invalid send back the address and exit.
            if (address.Contains("/") || address.StartsWith(@"http://") || address.StartsWith(@"https://"))
            {
                return false;
            }

            //If the format matches IPv4
            var IPv4Match = System.Text.RegularExpressions.Regex.Match(address, @"^(?<ipaddress>\d+\.\d+\.\d+\.\d+)(:(?<port>\d+?))?$");
            if (IPv4Match.Success)
            {
                string _ipaddress = null;
                int _port = 0;

                _ipaddress = IPv4Match.Groups["ipaddress"].Value;
                if (IPv4Match.Groups["port"].Length > 0)
                {
                    _port = int.Parse(IPv4Match.Groups["port"].Value);
                }

                IPAddress ip;
                if (IPAddress.TryParse(_ipaddress, out ip)) 
                { 
                    // IPv4
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Split('.').Length != 4)
                        {
                            return false; // invalid IP Address
                        }
                    }

                    IPorHostname = ip.ToString();
                    Port = _port;

                    return true;
                }

                return false;
            }

            //If the format matches IPv6 (with brackets)
            var IPv6Match = System.Text.RegularExpressions.Regex.Match(address, @"^\[(?<ipaddress>[^\]]+)\](:(?<port>\d+))?$");
            if (IPv6Match.Success)
            {
                string _ipaddress = null;
                int _port = 0;

                _ipaddress = IPv6Match.Groups["ipaddress"].Value;
                if (IPv6Match.Groups["port"].Length > 0)
                {
                    _port = int.Parse(IPv6Match.Groups["port"].Value);
                }

                IPAddress ip;
                if (IPAddress.TryParse(_ipaddress, out ip))
                {
                    // IPv4
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Split('.').Length != 4)
                        {
                            return false; // invalid IP Address
                        }
                    }

                    IPorHostname = ip.ToString();
                    Port = _port;

                    return true;
                }

                return false;
            }

            // Possibly IPv6 InterNetworkV6 (without port)
            var IPv6MatchNoPort = System.Text.RegularExpressions.Regex.Match(address, @"^(?<ipaddress>(.*:){2,7}.*)$");
            if (IPv6MatchNoPort.Success)
            {
                string _ipaddress = null;
                int _port = 0;

                _ipaddress = IPv6MatchNoPort.Groups["ipaddress"].Value;

                IPAddress ip;
                if (IPAddress.TryParse(_ipaddress, out ip))
                {
                    // IPv4
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Split('.').Length != 4)
                        {
                            return false; // invalid IP Address
                        }
                    }

                    IPorHostname = ip.ToString();
                    Port = _port;

                    return true;
                }

                return false;
            }

            //If the format matches as Host - Not IP Address
            var hostMatch = System.Text.RegularExpressions.Regex.Match(address, @"^(?<host>[a-zA-Z0-9\.-]+)(:(?<port>\d+?))?$");
            if (hostMatch.Success)
            {
                string _host = null;
                int _port = 0;

                _host = hostMatch.Groups["host"].Value;
                if (hostMatch.Groups["port"].Length > 0)
                {
                    _port = int.Parse(hostMatch.Groups["port"].Value);
                }

                var ipValidator = ValidateIPorHost(_host);
                if (ipValidator == IPValidator.ipOK)
                {
                    IPorHostname = _host;
                    Port = _port;

                    return true;
                }

                return false;
            }

            return false; // Invalid address
        }
    }
}
