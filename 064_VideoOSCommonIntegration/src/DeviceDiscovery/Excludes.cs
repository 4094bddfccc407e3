using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of IP addresses and/or port numbers that should be excluded from a device discovery.
    /// </summary>
    [XmlRoot("Excludes")]
    public class Excludes
    {
        /// <summary>
        /// Gets or sets the the collection of IP addresses and/or port numbers that should be excluded from a device discovery.
        /// </summary>
        [XmlElement("Exclude")]
        public ExcludeCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Excludes"/> class.
        /// </summary>
        public Excludes()
        {
            // Starts empty, which means nothing is excluded.
            Items = new ExcludeCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns></returns>
        public static Excludes FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<Excludes>(xml);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public Excludes Clone()
        {
            // A deep copy made through XML, so no entries are shared with the original.
            return Excludes.FromXml(ToXml());
        }
    }

    /// <summary>
    /// An IP address and/or port number that should be excluded from a device discovery.
    /// </summary>
    public class Exclude
    {
        /// <summary>
        /// Indicates that the entire IP address should not be scanned during a device discovery.
        /// </summary>
        public const ushort AllPorts = 0;

        /// <summary>
        /// Gets or sets the device or IP address that should be excluded from a device discovery.
        /// </summary>
        [XmlElement("IpAddress")]
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the port number of the IP address that should be excluded from a device discovery.
        /// </summary>
        [XmlElement("Port")]
        [DefaultValue(0)]
        public ushort Port { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exclude"/> class.
        /// </summary>
        public Exclude()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exclude"/> class to specify a device.
        /// </summary>
        /// <param name="ipAddress">The IP address that should be excluded from a device discovery.</param>
        public Exclude(string ipAddress)
        {
            // Port 0 (AllPorts) excludes the whole address.
            IPAddress = ipAddress;
            // Because of DefaultValue(0), this port is left out of the XML and reads back as 0.
            Port = AllPorts;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exclude"/> class to specify a port on a device.
        /// </summary>
        /// <param name="ipAddress">The IP address that should be excluded from a device discovery.</param>
        /// <param name="port">The port number of the IP address that should be excluded from a device discovery.</param>
        public Exclude(string ipAddress, ushort port)
        {
            IPAddress = ipAddress;
            // Port 0 passed here also means every port.
            Port = port;
        }
    }

    /// <summary>
    /// A collection of device/IP address and port numbers that that should be excluded from a device discovery.
    /// </summary>
    /// <seealso cref="Collection&lt;Exclude&gt;" />
    public class ExcludeCollection : Collection<Exclude>
    {
        /// <summary>
        /// Adds the IP address to the collection.
        /// Adds the IP address to the collection of devices that whose IP addressed and all port numbers should be excluded from a device discovery.
        /// </summary>
        /// <param name="ipAddress">The IP address that should be excluded from a device discovery.</param>
        public void Add(string ipAddress)
        {
            // Duplicate addresses are not checked.
            Add(new Exclude(ipAddress));
        }

        /// <summary>
        /// Adds the device to the collection.
        /// Adds the device to the collection of devices that whose IP addressed and specific port number should be excluded from a device discovery.
        /// </summary>
        /// <param name="ipAddress">The IP address that should be excluded from a device discovery.</param>
        /// <param name="port">The port number of the IP address that should be excluded from a device discovery.</param>
        public void Add(string ipAddress, ushort port)
        {
            // The same address can appear both with a specific port and with AllPorts.
            Add(new Exclude(ipAddress, port));
        }
    }
}
