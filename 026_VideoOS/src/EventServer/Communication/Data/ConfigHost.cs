using System;
using System.Net;

namespace VideoOS.EventServer.Communication.Data
{
    /// <summary>
    /// Contains the configuration needed to communicate with a Server in the system.
    /// For Automatic Switching there will be more than one way to contact a server (the URIs collection),
    /// for Connection Switching there will be more than one ConfigHost instance to use.
    /// The structure is flat, i.e. only one level supported. (master.URIs)
    /// </summary>
    public class ConfigHost : IEquatable<ConfigHost>
    {
        #region Server Types
        /// <summary>
        /// Enum to define types of Servers existing in the system.
        /// </summary>
        public enum ServerType
        {
            /// <summary>
            /// The Event Server in a Master configuration
            /// </summary>
            XPServer = 0x02,

            /// <summary>
            /// The Event Server in a Standard configuration with the catalog database
            /// </summary>
            XPRecorder = 0x03,

            /// <summary>
            /// The Event Server in a Slave configuration
            /// </summary>
            XPEventServerSlave = 0x05,

            /// <summary>
            /// The Event Server in a Access Control configuration
            /// </summary>
            XPAccessControlSystem = 0x06,
        }
        #endregion Server Types

        #region Internal properties
        /// <summary>
        /// User readable name of the configuration.
        /// </summary>
        public string EngineName { get; set; }

        /// <summary>
        /// Defines the type of Server this Configuration is for.
        /// </summary>
        public ServerType Type { get; set; }

        /// <summary>
        /// The credentials provided for Network Credentials instead of username and password. If this property is set, the username and password are ignored.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// The GUID for the Server/Host as seen by the Central Manager.
        /// </summary>
        public Guid GuidHost { get; set; }

        /// <summary>
        /// The GUID for a physical Server where the Host is running, if this is a virtualized host.
        /// To be used in user interface to show correct physical hosts on the same computer.
        /// </summary>
        public Guid GuidParent { get; set; }

        /// <summary>
        /// The username to authenticate to the server. Format DOMAIN\\Username (uses regular \ and not Uri encoded \\)
        /// </summary>
        /// <value>Username</value>
        public string UserName { get; set; }

        /// <summary>
        /// The password to authenticate to the server
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// All URIs with priority order (multiple addresses for each host is used for Automatic Switching).
        /// </summary>
        public ConfigHostAddressCollection URIs { get; set; }
        #endregion Internal properties

        #region Constructors
        /// <summary>
        /// Construct a Config Host instance
        /// </summary>
        /// <param name="guid">The GUID used when Registered with the system. Must match to function properly!</param>
        /// <param name="URIs">ALL URIs and their priority order.</param>
        /// <param name="userName">Username to authenticate</param>
        /// <param name="password">Password for the supplied user name</param>
        /// <param name="engineName">User readable name of configuration</param>
        /// <param name="serverType">The type of Event server configuration. XpServer when this is the Master. (Recordings are handled by System not by Host)</param>
        public ConfigHost(Guid guid, ConfigHostAddressCollection URIs, string userName, string password, string engineName, ServerType serverType)
        {
            GuidHost = guid;
            this.URIs = URIs;
            UserName = userName;
            Password = password;
            EngineName = engineName;
            // Assigned before EngineName so the fallback to Address below can read the default
            // URI; with a null collection the fallback leaves EngineName null.
            if (EngineName == null || EngineName == "")
                EngineName = Address;
            Type = serverType;
            GuidParent = Guid.Empty;
            Credentials = null;
        }
        /// <summary>
        /// Construct a Config Host instance
        /// </summary>
        /// <param name="guid">The GUID used when Registered with the system. Must match to function properly!</param>
        /// <param name="address">Master IP address</param>
        /// <param name="port">Master IP port</param>
        /// <param name="userName">Username to authenticate</param>
        /// <param name="password">Password for the supplied user name</param>
        /// <param name="engineName">User readable name of configuration</param>
        /// <param name="serverType">The type of Event server configuration. XpServer when this is the Master. (Recordings are handled by System not by Host)</param>
        public ConfigHost(Guid guid, string address, int port, string userName, string password, string engineName, ServerType serverType)
            : this(guid, new ConfigHostAddressCollection(new ConfigHostAddress(new Uri(String.Format("http://{0}:{1}/", address, port)))), userName, password, engineName, serverType)
        {
        }
        /// <summary>
        /// Construct a Config Host instance
        /// </summary>
        /// <param name="guid">The GUID used when Registered with the system. Must match to function properly!</param>
        /// <param name="URIs">ALL URIs and their priority order.</param>
        /// <param name="networkCredentials">Network Credentials instance for user credentials.</param>
        /// <param name="engineName">User readable name of configuration</param>
        /// <param name="serverType">The type of Event server configuration. XpServer when this is the Master. (Recordings are handled by System not by Host)</param>
        public ConfigHost(Guid guid, ConfigHostAddressCollection URIs, NetworkCredential networkCredentials, string engineName,
            ServerType serverType)
            : this(guid, URIs, null, null, engineName, serverType)
        {
            // Set after the chained constructor, which stored null username and password, so
            // CreateCredentials returns this instance instead of building one.
            Credentials = networkCredentials;
        }
        /// <summary>
        /// Construct a Config Host instance
        /// </summary>
        /// <param name="guid">The GUID used when Registered with the system. Must match to function properly!</param>
        /// <param name="address">Master IP address</param>
        /// <param name="port">Master IP port</param>
        /// <param name="networkCredentials">Network Credentials instance for user credentials.</param>
        /// <param name="engineName">User readable name of configuration</param>
        /// <param name="serverType">The type of Event server configuration. XpServer when this is the Master. (Recordings are handled by System not by Host)</param>
        public ConfigHost(Guid guid, string address, int port, NetworkCredential networkCredentials, string engineName, ServerType serverType)
            : this(guid, new ConfigHostAddressCollection(new ConfigHostAddress(new Uri(String.Format("http://{0}:{1}/", address, port)))), networkCredentials, engineName, serverType)
        {
        }
        /// <summary>
        /// Construct a Config Host instance
        /// </summary>
        /// <param name="guid">The GUID used when Registered with the system. Must match to function properly!</param>
        /// <param name="serverType">The type of Event server configuration. XpServer when this is the Master. (Recordings are handled by System not by Host)</param>
        /// <param name="configHost">ConfigHost</param>
        public ConfigHost(Guid guid, ServerType serverType, ConfigHost configHost)
        {
            GuidHost = guid;
            Type = serverType;
            // A new collection is built so moving its default address does not move the source's,
            // though the ConfigHostAddress entries still share the same Uri objects.
            URIs = new ConfigHostAddressCollection(configHost.URIs);
            UserName = configHost.UserName;
            Password = configHost.Password;
            EngineName = configHost.EngineName;
            // GuidParent is not copied from the source and always starts empty here.
            GuidParent = Guid.Empty;
            Credentials = configHost.Credentials;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Get Scheme for currently active Uri, i.e. http
        /// </summary>
        public virtual String Scheme { get { return URIs != null ? URIs.Default.Scheme : Uri.UriSchemeHttp; } }

        /// <summary>
        /// Get TCP Address of the connected Server.
        /// </summary>
        public virtual String Address { get { return URIs != null ? URIs.Default.Host : null; } }

        /// <summary>
        /// Get TCP Port of the connected Server.
        /// </summary>
        public virtual Int32 Port { get { return URIs != null ? URIs.Default.Port : 0; } }
        #endregion Properties

        #region Public methods

        /// <summary>
        /// Creates an instance of NetworkCredential based on the username and password supplied.
        /// If username is missing null is returned.
        /// </summary>
        /// <returns>NetworkCredentials</returns>
        public virtual ICredentials CreateCredentials()
        {
            // Explicit credentials win over UserName and Password, which are then ignored.
            if (Credentials != null)
                return Credentials;
            
            if (string.IsNullOrWhiteSpace(UserName))
                return null;

            string domain = "";
            string username = "";

            // Example: "CORP\jdoe" gives domain "CORP" and user "jdoe"; a plain "jdoe" gives an
            // empty domain.
            string[] split = UserName.Split('\\');
            // With three or more parts, the first part is the domain and the third is the user, so
            // "A\\B" written with a doubled backslash splits into "A", "", "B".
            if (split.Length > 2)
            {
                username = split[2];
                domain = split[0];
            }
            else if (split.Length > 1)
            {
                username = split[1];
                domain = split[0];
            }
            else
            {
                username = split[0];
            }

            return new NetworkCredential(username, Password, domain);
        }
        #endregion Public methods

        /// <summary>
        /// serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Reference hash, so two instances that Equals calls equal can still hash differently;
            // hashed collections treat them as different keys.
            return base.GetHashCode();
        }
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            ConfigHost other = obj as ConfigHost;
            if ((object)other == null)
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Determines whether two Object instances are equal.
        /// </summary>
        /// <param name="other">The configHost to compare.</param>
        /// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
        public virtual bool Equals(ConfigHost other)
        {
            if ((object)other == null)
                return false;

            // Ordinal comparison; a null and an empty name count as different.
            if (EngineName != other.EngineName || (EngineName != null && !EngineName.Equals(other.EngineName)))
                return false;

            if (!Type.Equals(other.Type))
                return false;

            // Credentials match only when both are null or both point to the same object, so two
            // NetworkCredential objects with the same values do not match.
            if ((Credentials == null && other.Credentials != null) || (Credentials != null && (object)Credentials != (object)other.Credentials))
                return false;

            if (!GuidHost.Equals(other.GuidHost))
                return false;

            if (!GuidParent.Equals(other.GuidParent))
                return false;

            if (UserName != other.UserName || (UserName != null && !UserName.Equals(other.UserName)))
                return false;

            if (Password != other.Password || (Password != null && !Password.Equals(other.Password)))
                return false;

            // The order of the URIs and the current default must both match, as the collection's
            // Equals checks.
            if ((URIs == null && other.URIs != null) || (URIs != null && (URIs.Equals(other.URIs) == false)))
                return false;

            return true;
        }

        /// <summary>
        /// op equal
        /// </summary>
        /// <param name="first">first to compare</param>
        /// <param name="second">second to compare</param>
        /// <returns>true if equal</returns>
        public static Boolean operator ==(ConfigHost first, ConfigHost second)
        {
            // Casts to object avoid calling this operator again and recursing forever.
            if ((object)first == (object)second)
                return true;
            if ((object)first == null || (object)second == null)
                return false;
            return first.Equals(second);
        }

        /// <summary>
        /// op not equal
        /// </summary>
        /// <param name="first">first to compare</param>
        /// <param name="second">second to compare</param>
        /// <returns>true if not equal</returns>
        public static Boolean operator !=(ConfigHost first, ConfigHost second)
        {
            return (!(first == second));

        }
    }
}
