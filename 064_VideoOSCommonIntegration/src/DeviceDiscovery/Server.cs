using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents a server configuration for device discovery and communication.
    /// </summary>
    /// <remarks>
    /// This class defines the connection parameters and authentication details for
    /// servers that host devices (such as cameras, sensors, or other IoT devices) that need to be
    /// discovered and managed. It supports different server types and includes
    /// authentication credentials for accessing hosted devices.
    /// </remarks>
    public class Server
    {
        /// <summary>
        /// Indicates no specified user for device hosting credentials.
        /// </summary>
        public const string NoUser = "";

        /// <summary>
        /// Indicates no specified password for device hosting credentials.
        /// </summary>
        public const string NoPassword = "";

        /// <summary>
        /// Gets or sets the type of server hosting the devices.
        /// This should match one of the constants defined in <see cref="HostingTypes"/>.
        /// </summary>
        /// <value>
        /// The server hosting type (e.g., HostingTypes.AxisOneClickCameraType).
        /// </value>
        [XmlElement("Type")]
        public string HostingType { get; set; }

        /// <summary>
        /// Gets or sets the network address of the server hosting the devices.
        /// This can be an IP address, hostname, or domain name.
        /// </summary>
        /// <value>
        /// The server's network address (e.g., "192.168.1.100", "camera.example.com").
        /// </value>
        [XmlElement("Address")]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the network port number for connecting to the hosting server.
        /// </summary>
        /// <value>
        /// The port number used to establish communication with the server (e.g., 80, 443, 554).
        /// </value>
        [XmlElement("Port")]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the username for accessing devices hosted on this server.
        /// </summary>
        /// <value>
        /// The username for device authentication, or <see cref="NoUser"/> if no authentication is required.
        /// </value>
        [XmlElement("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password for accessing devices hosted on this server.
        /// </summary>
        /// <value>
        /// The password for device authentication, or <see cref="NoPassword"/> if no authentication is required.
        /// </value>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the collection of specific hardware devices to include in the scan.
        /// When empty, all discovered devices from this server will be considered.
        /// </summary>
        /// <value>
        /// A collection of <see cref="HardwareInfo"/> objects specifying particular devices of interest.
        /// </value>
        [XmlArray("HardwareCollection")]
        [XmlArrayItem("Hardware")]
        public HardwareInfoCollection Hardware { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Server"/> class with default values.
        /// </summary>
        /// <remarks>
        /// Default values:
        /// - HostingType: Empty string
        /// - Address: Empty string
        /// - Port: 80
        /// - UserName: No user (empty string)
        /// - Password: No password (empty string)
        /// - Hardware: Empty collection
        /// </remarks>
        public Server()
        {
            // Members start non-null so serialization writes empty elements instead of leaving
            // them out.
            HostingType = string.Empty;
            Address = string.Empty;
            // Port 80 is used when no port is given; the parameterised constructors take the
            // caller's value unchecked.
            Port = 80;
            UserName = NoUser;
            Password = NoPassword;
            // A fresh collection per server, so hardware lists are never shared between servers.
            Hardware = new HardwareInfoCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Server"/> class with basic connection parameters.
        /// </summary>
        /// <param name="hostingType">
        /// The type of server hosting the devices. Should match a constant from <see cref="HostingTypes"/>.
        /// </param>
        /// <param name="address">
        /// The network address of the hosting server (IP address, hostname, or domain name).
        /// </param>
        /// <param name="port">
        /// The network port number for connecting to the hosting server.
        /// </param>
        /// <remarks>
        /// The server is configured without authentication credentials. Use the full constructor
        /// <see cref="Server(string, string, int, string, string)"/> if authentication is required.
        /// </remarks>
        public Server(string hostingType, string address, int port)
        {
            // Values are stored as given with no null or range check; a null address or type is
            // left out when serialized.
            HostingType = hostingType;
            Address = address;
            Port = port;
            // Credentials default to the empty-string markers, so "no authentication" means empty,
            // not null.
            UserName = NoUser;
            Password = NoPassword;
            Hardware = new HardwareInfoCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Server"/> class with complete connection parameters and authentication.
        /// </summary>
        /// <param name="hostingType">
        /// The type of server hosting the devices. Should match a constant from <see cref="HostingTypes"/>.
        /// </param>
        /// <param name="address">
        /// The network address of the hosting server (IP address, hostname, or domain name).
        /// </param>
        /// <param name="port">
        /// The network port number for connecting to the hosting server.
        /// </param>
        /// <param name="userName">
        /// The username for authenticating with the hosting server. Use <see cref="NoUser"/> for no authentication.
        /// </param>
        /// <param name="password">
        /// The password for authenticating with the hosting server. Use <see cref="NoPassword"/> for no authentication.
        /// </param>
        public Server(string hostingType, string address, int port, string userName, string password)
        {
            // Unlike the defaults, the credential arguments are stored as passed, so null can
            // reach UserName and Password here.
            HostingType = hostingType;
            Address = address;
            Port = port;
            UserName = userName;
            Password = password;
            Hardware = new HardwareInfoCollection();
        }
    }
}
