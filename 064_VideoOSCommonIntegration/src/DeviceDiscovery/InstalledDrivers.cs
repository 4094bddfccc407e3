using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of installed device drivers.
    /// </summary>
    [XmlRoot("Drivers")]
    public class InstalledDrivers
    {
        /// <summary>
        /// Gets or sets the collection of installed device drivers.
        /// </summary>
        [XmlElement("Driver")]
        public InstalledDriverCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstalledDrivers"/> class.
        /// </summary>
        public InstalledDrivers()
        {
            // Starts empty; entries come from the XML or are added by the caller.
            Items = new InstalledDriverCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns></returns>
        public static InstalledDrivers FromXml(string xml)
        {
            // The Driver elements map to InstalledDriver through DeviceId and DeviceTypeString.
            return XmlSerializationHelper.FromXml<InstalledDrivers>(xml);
        }
    }

    /// <summary>
    /// Represents an installed device driver.
    /// </summary>
    [DebuggerDisplay("Driver: {Name} ({Number})")]
    public class InstalledDriver
    {
        /// <summary>
        /// Gets or sets the driver device identifier, that is, the driver number.
        /// </summary>
        [XmlElement("DeviceId")]
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        [XmlElement("DeviceTypeString")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the device DLL name.
        /// </summary>
        [XmlElement("DeviceDllName")]
        public string DllName { get; set; }

        /// <summary>
        /// Gets or sets the name of the group in which this driver should appear in user interface.
        /// </summary>
        [XmlElement("DriverGroupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the identifier capabilities cache xml.
        /// </summary>
        [XmlElement("CachedXml")]
        public string CachedXml { get; set; }
    }

    /// <summary>
    /// A collection of installed device drivers.
    /// </summary>
    public class InstalledDriverCollection : Collection<InstalledDriver>
    {
    }
}
