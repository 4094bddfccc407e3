using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// The collection of address and driver tuples passed as an ongoing device discovery parameter.
    /// </summary>
    [XmlRoot("AddressDriverPairs")]
    public class AddressDriverPairs
    {
        /// <summary>
        /// Gets or sets the collection of address and driver tuples passed as an ongoing device discovery parameter.
        /// </summary>
        [XmlElement("AddressDriverPair")]
        public AddressDriverPairCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressDriverPairs" /> class with an empty
        /// address final driver collection.
        /// </summary>
        public AddressDriverPairs()
        {
            Items = new AddressDriverPairCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns>A string containing the XML representation of the current AddressDriverPairs instance.</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns>A new instance of AddressDriverPairs created from the provided XML string.</returns>
        public static AddressDriverPairs FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<AddressDriverPairs>(xml);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public AddressDriverPairs Clone()
        {
            return AddressDriverPairs.FromXml(ToXml());
        }
    }

    /// <summary>
    /// Represents an address and a driver tuple which is passed as an ongoing device discovery parameter.
    /// </summary>
    public class AddressDriverPair
    {
        /// <summary>
        /// Specifies that no driver is specified.
        /// </summary>
        public const int UnspecifiedDriver = -1;

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// Gets or sets the number of the final driver that will be used when connecting to the device.
        /// </summary>
        public int DriverNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the secure port (https) should be used.
        /// </summary>
        public bool UseSecurePort { get; set; }

        /// <summary>
        /// Gets or sets the port number used for the secure port (https).
        /// </summary>
        public ushort SecurePort { get; set; }
    }

    /// <summary>
    /// A collection of address and driver tuples.
    /// </summary>
    public class AddressDriverPairCollection : Collection<AddressDriverPair>
    {
        /// <summary>
        /// Adds the specified address with the specified port number to the collection without specifying a specific driver to use.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="port">The port number.</param>
        /// <returns></returns>
        public AddressDriverPair Add(string address, ushort port)
        {
            // Uses -1 as UnspecifiedDriver, with no https and secure port 0.
            return Add(address, port, AddressDriverPair.UnspecifiedDriver, false, 0);
        }

        /// <summary>
        /// Adds the specified address with the specified port number to the collection with a specified driver number.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="port">The port number.</param>
        /// <param name="driverNumber">The driver number.</param>
        /// <param name="useSecurePort">Indicates if the port should be used to establish a new secure port.</param>
        /// <param name="securePort">If useSecurePort is <c>true</c>, the newly established secure port will be used.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">driverNumber;Must be a value &gt;= -1</exception>
        public AddressDriverPair Add(string address, ushort port, int driverNumber, bool useSecurePort, ushort securePort)
        {
            // Anything below -1 is rejected; -1 means no specific driver, and 0 and up are driver
            // numbers.
            if (driverNumber < AddressDriverPair.UnspecifiedDriver)
            {
                // Thrown before anything is added, so a bad number leaves the collection
                // unchanged.
                throw new ArgumentOutOfRangeException("driverNumber", "Must be a value >= -1");
            }

            // The address and port values are not checked.
            AddressDriverPair pair = new AddressDriverPair();
            pair.Address = address;
            pair.Port = port;
            pair.DriverNumber = driverNumber;
            pair.UseSecurePort = useSecurePort;
            pair.SecurePort = securePort;
            Add(pair);

            // Returns the stored instance so the caller can change it afterwards.
            return pair;
        }
    }
}
