using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Utilities.Network;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of inclusive address or port intervals that defines the address
    /// and port ranges that should be included in a device discovery.
    /// </summary>
    [XmlRoot("AddressIntervals")]
    public class AddressIntervals
    {
        /// <summary>
        /// Gets or sets the collection of address/port intervals that defines the address
        /// and port ranges that should be included in a device discovery.
        /// </summary>
        [XmlElement("AddressInterval")]
        public AddressIntervalCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressIntervals" /> class with an empty
        /// address interval collection.
        /// </summary>
        public AddressIntervals()
        {
            // Starts empty; LoadMachineDefaults adds to it rather than replacing its contents.
            Items = new AddressIntervalCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns>A string containing the XML representation of the current AddressIntervals instance.</returns>
        public string ToXml()
        {
            // Each interval is written as an AddressInterval element directly under the
            // AddressIntervals root.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns>A new instance of AddressIntervals created from the provided XML string.</returns>
        public static AddressIntervals FromXml(string xml)
        {
            // Intervals from XML go through InputParametersRaw, so their input parameters come
            // from the stored JSON.
            return XmlSerializationHelper.FromXml<AddressIntervals>(xml);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public AddressIntervals Clone()
        {
            // A deep copy made through XML; anything marked XmlIgnore is rebuilt only from
            // InputParametersRaw.
            return AddressIntervals.FromXml(ToXml());
        }

        /// <summary>
        /// Adds the address and port intervals taken from the machine configuration.
        /// </summary>
        public void LoadMachineDefaults()
        {
            // Uses WMI and so needs Windows; only adapters with IP enabled are listed.
            using (ManagementObjectSearcher aManagementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE"))
            {
                foreach (ManagementObject aManagementObject in aManagementObjectSearcher.Get())
                {
                    // IPAddress and IPSubnet are parallel arrays; an IPv6 address's subnet sits at
                    // the same index.
                    string[] ipAddresses = (string[])aManagementObject["IPAddress"];
                    string[] subnets = (string[])aManagementObject["IPSubnet"];
                    // Adapters with no address data are skipped instead of throwing.
                    if (ipAddresses != null && subnets != null)
                    {
                        // Subnets are indexed by address position, so a subnet array shorter than
                        // the address array would throw here.
                        for (int index = 0; index < ipAddresses.Length; ++index)
                        {
                            IPAddress firstAddress;
                            IPAddress lastAddress;
                            string ipAddressText = ipAddresses[index];
                            string ipSubnetText = subnets[index];
                            // Only IPv4 addresses are used, and a zero address or mask is skipped.
                            if (IPAddress.TryParse(ipAddressText, out IPAddress ipAddress) && ipAddress.AddressFamily == AddressFamily.InterNetwork && IPAddress.TryParse(ipSubnetText, out IPAddress ipSubnet) && !ipAddress.Equals(IPAddress.Any) && !ipSubnet.Equals(IPAddress.Any))
                            {
                                IPAddress startIPAddress = new IPAddress((uint)ipAddress.Address & (uint)ipSubnet.Address);
                                firstAddress = IPHelper.IncrementIPAddress(startIPAddress);
                                lastAddress = IPHelper.DecrementIPAddress(new IPAddress((uint)startIPAddress.Address | ~(uint)ipSubnet.Address));
                                // Masks /31 and /32 give no usable range and are skipped. A range
                                // with the same first and last address as an existing one is not
                                // added twice.
                                if (firstAddress.Address < lastAddress.Address && !Items.Any(a => string.Equals(a.FirstIPAddress, firstAddress.ToString()) && string.Equals(a.LastIPAddress, lastAddress.ToString())))
                                {
                                    // Added without https; only the address range is set, so no
                                    // port interval is given.
                                    Items.Add(firstAddress.ToString(), lastAddress.ToString(), false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An inclusive address or port interval that defines the address and port ranges that should be included
    /// in a device discovery.
    /// </summary>
    public class AddressInterval
    {
        /// <summary>
        /// Gets or sets the name (including the domain name) of a host (e.g., "cisco.com" or "localhost", but not "http://cisco.com" or "cisco.com:80").
        /// </summary>
        [XmlElement("DNS")]
        [DefaultValue("")]
        public string DnsHostName { get; set; }

        /// <summary>
        /// Gets or sets the first IP address in the interval (e.g., "10.4.24.1").
        /// </summary>
        [XmlElement("FirstIpAddress")]
        [DefaultValue("")]
        public string FirstIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the last IP address in the interval (e.g, "10.4.24.100").
        /// </summary>
        [XmlElement("LastIpAddress")]
        [DefaultValue("")]
        public string LastIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the interval of ports to be scanned.
        /// </summary>
        [XmlElement("PortInterval")]
        public PortIntervalCollection PortIntervals { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether TCP port scanning should be used, no later than v20.2 R2.
        /// No longer relevant.
        /// Required to read old content.
        /// </summary>
        [XmlElement("UseTcpPortScanning")]
        [DefaultValue(true)]
        public bool UseTcpPortScanning { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the secure port (https) should be used.
        /// </summary>
        [XmlElement("UseSecurePort")]
        public bool UseSecurePort { get; set; }

        /// <summary>
        /// Gets or sets additional driver input parameters.
        /// </summary>
        [XmlElement("InParams")]
        public string InputParametersRaw
        {
            // Serialized as JSON inside InParams; null parameters are written as an empty string.
            get => InputParameters?.ToJson() ?? string.Empty;
            // Every read from XML goes through FromJson, so what it returns for an empty or
            // missing element decides InputParameters.
            set => InputParameters = DiscoveryInputParameters.FromJson(value);
        }

        /// <summary>
        /// Gets or sets additional driver input parameters.
        /// </summary>
        [XmlIgnore]
        public DiscoveryInputParameters InputParameters { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class.
        /// </summary>
        public AddressInterval()
        {
            PortIntervals = new PortIntervalCollection();
            // By default factory-default detection is on, and an instance from XML gets this until
            // InParams overrides it.
            InputParameters = new DiscoveryInputParameters { DetectFactoryDefault = true };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with a host DNS name for rediscovery.
        /// </summary>
        /// <param name="dnsHostName">The DNS host name (e.g., "cisco.com" or "localhost").</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string dnsHostName, bool useSecurePort)
            : this()
        {
            DnsHostName = dnsHostName;
            UseSecurePort = useSecurePort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with a host DNS name and a port for rediscovery.
        /// </summary>
        /// <param name="dnsHostName">The DNS host name (e.g., "cisco.com" or "localhost").</param>
        /// <param name="port">The port number (e.g., 80).</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string dnsHostName, ushort port, bool useSecurePort)
            : this()
        {
            DnsHostName = dnsHostName;
            // Port intervals are added to the list made by the chained parameterless constructor.
            PortIntervals.Add(new PortInterval(port));
            UseSecurePort = useSecurePort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with an interval of IP addresses for rediscovery.
        /// </summary>
        /// <param name="firstIPAddress">The first IP address in the intervals (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last IP address in the intervals (e.g, "10.4.24.100").</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string firstIPAddress, string lastIPAddress, bool useSecurePort)
            : this()
        {
            FirstIPAddress = firstIPAddress;
            LastIPAddress = lastIPAddress;
            UseSecurePort = useSecurePort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with an interval of IP addresses and a port
        /// number for rediscovery.
        /// </summary>
        /// <param name="firstIPAddress">The first IP address in the intervals (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last IP address in the intervals (e.g, "10.4.24.100").</param>
        /// <param name="port">The port number (e.g., 8000).</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string firstIPAddress, string lastIPAddress, ushort port, bool useSecurePort)
            : this()
        {
            FirstIPAddress = firstIPAddress;
            LastIPAddress = lastIPAddress;
            PortIntervals.Add(new PortInterval(port));
            UseSecurePort = useSecurePort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with a host DNS name and an interval of ports for rediscovery.
        /// </summary>
        /// <param name="dnsHostName">The DNS host name (e.g., "cisco.com" or "localhost").</param>
        /// <param name="firstPort">The first port in the intervals (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the intervals (e.g., 9000).</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string dnsHostName, ushort firstPort, ushort lastPort, bool useSecurePort)
            : this()
        {
            DnsHostName = dnsHostName;
            // The order of firstPort and lastPort is not checked here.
            PortIntervals.Add(new PortInterval(firstPort, lastPort));
            UseSecurePort = useSecurePort;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInterval"/> class with ip address and port intervals for rediscovery.
        /// </summary>
        /// <param name="firstIPAddress">The first IP address in the intervals (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last IP address in the intervals (e.g, "10.4.24.100").</param>
        /// <param name="firstPort">The first port in the intervals (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the intervals (e.g., 9000).</param>
        /// <param name="useSecurePort">If set to <c>true</c>, https should be used to contact devices at the specified device discovery address.</param>
        public AddressInterval(string firstIPAddress, string lastIPAddress, ushort firstPort, ushort lastPort, bool useSecurePort)
            : this()
        {
            FirstIPAddress = firstIPAddress;
            LastIPAddress = lastIPAddress;
            // The IP range strings are not validated here.
            PortIntervals.Add(new PortInterval(firstPort, lastPort));
            UseSecurePort = useSecurePort;
        }
    }

    /// <summary>
    /// A collection of inclusive address intervals that defines the address and port ranges that should be included
    /// in a device discovery.
    /// </summary>
    /// <seealso cref="Collection&lt;AddressInterval&gt;" />
    public class AddressIntervalCollection : Collection<AddressInterval>
    {
        /// <summary>
        /// Adds the specified DNS host name.
        /// </summary>
        /// <param name="dnsHostName">The DNS host name.</param>
        /// <param name="useSecurePort"></param>
        public void Add(string dnsHostName, bool useSecurePort)
        {
            Add(new AddressInterval(dnsHostName, useSecurePort));
        }

        /// <summary>
        /// Adds the specified DNS host name and port.
        /// </summary>
        /// <param name="dnsHostName">Name of the DNS host.</param>
        /// <param name="port">The port number (e.g., 80).</param>
        /// <param name="useSecurePort"></param>
        public void Add(string dnsHostName, ushort port, bool useSecurePort)
        {
            Add(new AddressInterval(dnsHostName, port, useSecurePort));
        }

        /// <summary>
        /// Adds the interval of the IP device_ addresses to the collection.
        /// </summary>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="useSecurePort"></param>
        public void Add(string firstIPAddress, string lastIPAddress, bool useSecurePort)
        {
            Add(new AddressInterval(firstIPAddress, lastIPAddress, useSecurePort));
        }

        /// <summary>
        /// Adds the specified IP address interval and the specified port number to the collection.
        /// </summary>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="port">The port number (e.g., 80).</param>
        /// <param name="useSecurePort"></param>
        public void Add(string firstIPAddress, string lastIPAddress, ushort port, bool useSecurePort)
        {
            Add(new AddressInterval(firstIPAddress, lastIPAddress, port, useSecurePort));
        }

        /// <summary>
        /// Adds the specified host name and port interval to the collection.
        /// </summary>
        /// <param name="dnsHostName">Name of the DNS host.</param>
        /// <param name="firstPort">The first port in the interval (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the interval (e.g., 9000).</param>
        /// <param name="useSecurePort"></param>
        public void Add(string dnsHostName, ushort firstPort, ushort lastPort, bool useSecurePort)
        {
            Add(new AddressInterval(dnsHostName, firstPort, lastPort, useSecurePort));
        }

        /// <summary>
        /// Adds the specified interval of IP device_ addresses with the specified interval of ports.
        /// </summary>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="firstPort">The first port in the interval (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the interval (e.g., 9000).</param>
        /// <param name="useSecurePort"></param>
        public void Add(string firstIPAddress, string lastIPAddress, ushort firstPort, ushort lastPort, bool useSecurePort)
        {
            Add(new AddressInterval(firstIPAddress, lastIPAddress, firstPort, lastPort, useSecurePort));
        }
    }
}
