using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents hardware device information for device discovery and configuration.
    /// </summary>
    /// <remarks>
    /// This class is used to identify and configure specific hardware devices during
    /// the discovery process. It combines hardware identification information from a
    /// vendor database with authentication credentials required to access the device.
    /// The class is primarily used to filter device discovery to specific hardware
    /// models and provide the necessary authentication for device access.
    /// </remarks>
    public class HardwareInfo
    {
        /// <summary>
        /// Gets or sets the manufacturer's unique identifier for this hardware model.
        /// This ID is sourced from the ONVIF vendor database and is used to identify
        /// specific hardware models during device discovery.
        /// </summary>
        /// <value>
        /// The manufacturer ID from the ONVIF vendor database.
        /// </value>
        [XmlAttribute("Id")]
        public string ManufacturerId { get; set; }

        /// <summary>
        /// Gets or sets the username credential required to access this hardware device.
        /// This username will be used when connecting to the device during discovery
        /// and subsequent operations.
        /// </summary>
        /// <value>
        /// The username for device authentication, or <see cref="Server.NoUser"/>
        /// if no authentication is required.
        /// </value>
        [XmlAttribute("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password credential required to access this hardware device.
        /// This password will be used in conjunction with the username when connecting
        /// to the device during discovery and subsequent operations.
        /// </summary>
        /// <value>
        /// The password for device authentication, or <see cref="Server.NoPassword"/>
        /// if no authentication is required.
        /// </value>
        [XmlAttribute("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the internal identification number for this hardware model.
        /// This ID is used internally by the system to track and reference specific
        /// hardware models during the discovery process.
        /// </summary>
        /// <value>
        /// The internal hardware model ID.
        /// </value>
        [XmlIgnore]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the human-readable name of this hardware model.
        /// This name represents the specific device model and is used for
        /// identification and display purposes during device discovery.
        /// </summary>
        /// <value>
        /// The human-readable hardware model name.
        /// </value>
        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareInfo"/> class with default values.
        /// All properties are initialized to empty strings with no user credentials configured.
        /// </summary>
        public HardwareInfo()
        {
            // Empty strings keep attribute serialization from dropping UserName and Password; Id
            // keeps its default of 0.
            ManufacturerId = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            // Name and Id are XmlIgnore, so they survive only in memory and are lost on a round
            // trip through XML.
            Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareInfo"/> class with the specified manufacturer ID
        /// and default (empty) authentication credentials.
        /// </summary>
        /// <param name="manufacturerId">
        /// The manufacturer ID from the ONVIF vendor database that identifies the hardware model.
        /// </param>
        public HardwareInfo(string manufacturerId)
        {
            // ManufacturerId is taken as given; a null value makes the Id attribute disappear from
            // the XML.
            ManufacturerId = manufacturerId;
            UserName = string.Empty;
            Password = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareInfo"/> class with the specified manufacturer ID
        /// and authentication credentials.
        /// </summary>
        /// <param name="manufacturerId">
        /// The manufacturer ID from the ONVIF vendor database that identifies the hardware model.
        /// </param>
        /// <param name="userName">
        /// The username required to access the device. Use <see cref="Server.NoUser"/>
        /// if the device does not require authentication.
        /// </param>
        /// <param name="password">
        /// The password required to access the device. Use <see cref="Server.NoPassword"/>
        /// if the device does not require authentication.
        /// </param>
        public HardwareInfo(string manufacturerId, string userName, string password)
        {
            // Credentials pass through unchanged, so a null password produces no Password
            // attribute for ToXmlRemovePasswords to clear.
            ManufacturerId = manufacturerId;
            UserName = userName;
            Password = password;
            // Name is never set from arguments; it is filled in elsewhere after construction.
            Name = string.Empty;
        }
    }
}
