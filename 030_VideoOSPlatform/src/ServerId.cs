using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VideoOS.Platform.Login;

namespace VideoOS.Platform
{
    /// <summary>
    /// Contains information about a Video OS server.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerId
    {
        /// <summary>
        /// Server type for Video OS Enterprise Recording Server.
        /// </summary>
        [DataMember(Name = "Type", Order = 1, EmitDefaultValue = false)]
        public string ServerType;

        /// <summary>
        /// Server choice for Video OS server: "http" or "https".
        /// </summary>
        [DataMember(Name = "Scheme", Order = 5, EmitDefaultValue = false)]
        public string ServerScheme;

        /// <summary>
        /// Hostname or IP address for the Video OS server.
        /// </summary> 
        [DataMember(Name = "Hostname", Order = 2, EmitDefaultValue = false)]
        public string ServerHostname;

        /// <summary>
        /// Port number to use when doing communication with a Video OS server.
        /// </summary>
        [DataMember(Name = "Port", Order = 3, EmitDefaultValue = false)]
        public int Serverport;

        /// <summary>
        /// ID (Guid) of the Video OS Server.
        /// </summary>
        [DataMember(Name = "Id", Order = 4)]
        public Guid Id;

        /// <summary>
        /// Excluded from binary serialization and, through the property attributes, from XML and
        /// data contracts; a deserialized ServerId has no context.
        /// </summary>
        [NonSerialized]
        private UserContext _userContext;

        /// <summary>
        /// Server type for Video OS server.
        /// </summary>
        public const string DefaultServerType = "XP";

        /// <summary>
        /// Server type for enterprise management.
        /// </summary>
        [Obsolete("This server type is deprecated")]
        public const string EnterpriseServerType = "XPE";

        /// <summary>
        /// Server type for Video OS Corporate Management Server.
        /// </summary>
        public const string CorporateManagementServerType = "XPCO";

        /// <summary>
        /// Server type for Video OS Corporate Recording Server.
        /// </summary>
        public const string CorporateRecordingServerType = "XPCORS";

        /// <summary>
        /// Server type for Video OS Syvenex Server.
        /// </summary>
        [Obsolete("This server type is deprecated")]
        public const string SyvenexServerType = "SYVENEX";

        /// <summary>
        /// Server type for Video OS Mobile Server.
        /// </summary>
        [Obsolete("This server type is deprecated")]
        public const string MobileServerType = "MOBILE";

        /// <summary>
        /// Sever type for installation manager export. The extension for the exported file is .blk
        /// </summary>
        public const string BlkExportType = "BLK";

        /// <summary>
        /// Sever type for installation manager export. The extension for the exported file is .pqz
        /// </summary>
        public const string PqzExportType = "PQZ";

        /// <summary>
        /// Sever type for installation manager export. The extension for the exported file is .ini
        /// </summary>
        public const string IniExportType = "INI";

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServerId()
        {
            // Scheme defaults to http even when no port is given.
            ServerScheme = Uri.UriSchemeHttp;
        }

        /// <summary>
        /// Gets or sets the user context.
        /// </summary>
        /// <value>The user context.</value>
        [XmlIgnore]
        [IgnoreDataMember]
        public UserContext UserContext
        {
            get { return _userContext; }
            set { _userContext = value; }
        }

        /// <summary>
        /// Create a new ServerId without an id (Guid.Empty)
        /// </summary>
        public ServerId(string type, string hostname, int port) : this(type, hostname, port, Guid.Empty)
        {
        }

        /// <summary>
        /// Create a new ServerId of a server type only (no host, port 0, Guid.Empty)
        /// </summary>
        public ServerId(string type) : this()
        {
            ServerType = type;
        }

        /// <summary>
        /// Create a new ServerId
        /// </summary>
        public ServerId(string type, string hostname, int port, Guid id)
        {
            ServerType = type;
            ServerHostname = hostname;
            Serverport = port;
            ServerScheme = Uri.UriSchemeHttp;
            // Port 443 forces https and port 80 forces http, overriding the scheme set above;
            // other ports keep it.
            SetupDefaultPortHttpScheme();
            Id = id;
        }

        /// <summary>
        /// Create a new ServerId
        /// </summary>
        public ServerId(string type, string hostname, string port, Guid id)
        {
            ServerType = type;
            ServerHostname = hostname;
            ServerScheme = Uri.UriSchemeHttp;
            // An unparsable port leaves 0, which Equals treats as matching port 80.
            int.TryParse(port, out Serverport);
            SetupDefaultPortHttpScheme();
            Id = id;
        }

        /// <summary>
        /// Create a new ServerId
        /// </summary>
        public ServerId(string type, string scheme, string hostname, int port, Guid id)
        {
            ServerType = type;
            // Any scheme passed in is kept unless the port is 80 or 443.
            ServerScheme = scheme;
            ServerHostname = hostname;
            Serverport = port;
            SetupDefaultPortHttpScheme();
            Id = id;
        }

        /// <summary>
        /// Create a new ServerId
        /// </summary>
        public ServerId(string type, string scheme, string hostname, string port, Guid id)
        {
            ServerType = type;
            ServerScheme = scheme;
            ServerHostname = hostname;
            if (!int.TryParse(port, out Serverport))
                Serverport = 0;
            SetupDefaultPortHttpScheme();
            Id = id;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // handle deserialization from older versions of the server
            ServerScheme = Uri.UriSchemeHttp;
            SetupDefaultPortHttpScheme();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            SetupDefaultPortHttpScheme();
        }

        /// <summary>
        /// Create a new copy of this object
        /// </summary>
        /// <returns></returns>
        public ServerId Clone()
        {
            // UserContext is not copied, so the clone carries no context.
            return new ServerId(ServerType, ServerScheme, ServerHostname, Serverport, Id);
        }

        /// <summary>
        /// Get the typed Uri for the server
        /// </summary>
        public Uri Uri
        {
            get
            {
                UriBuilder u;
                // File-scheme ids keep a file path in ServerHostname, so it becomes the Uri path
                // and the port is not used.
                if (ServerScheme == Uri.UriSchemeFile)
                {
                    u = new UriBuilder();
                    u.Scheme = Uri.UriSchemeFile;
                    u.Host = "";
                    u.Path = ServerHostname;
                }
                else
                    u = new UriBuilder(ServerScheme, ServerHostname, Serverport);

                return u.Uri;
            }
        }

        private void SetupDefaultPortHttpScheme()
        {
            if (Serverport == 443)
                ServerScheme = Uri.UriSchemeHttps;
            else
            if (Serverport == 80)
                ServerScheme = Uri.UriSchemeHttp;
        }

        #region Operators

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return NormalizedHost(ServerHostname).GetHashCode() * Id.GetHashCode();
        }

        /// <summary>
        /// Return if this object is equal to given object.
        /// Using Type, Hostname and Id as comparison parameters.
        /// </summary>
        /// <param name="otherObject"></param>
        /// <returns></returns>
        public override bool Equals(object otherObject)
        {
            ServerId otherServerId = otherObject as ServerId;
            if (otherServerId == null)
                return false;
            // The server GUID must match exactly before hosts and ports are looked at.
            if (Id != otherServerId.Id)
                return false; // not equal since not the same Id
            if (Serverport != otherServerId.Serverport && Serverport != 0 && otherServerId.Serverport != 0)
                return false; // not equal if servers have different port numbers (no 0)
            // Port 0 stands for unknown and matches only port 80; for example 0 and 80 are equal,
            // 0 and 8080 are not.
            if (Serverport != otherServerId.Serverport)
            {
                if (Serverport == 0 && otherServerId.Serverport != 80)
                    return false;
                if (Serverport != 80 && otherServerId.Serverport == 0)
                    return false;
            }
            // Scheme and ServerType are not compared, so http and https ids with the same host,
            // port and GUID are equal.
            if (NormalizedHost(ServerHostname) != NormalizedHost(otherServerId.ServerHostname))
                return false; // not equal since not same Hostname

            return true;
        }

        /// <summary>
        /// Check two ServerIds for equality
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool operator ==(ServerId obj1, ServerId obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null))
            {
                return false;
            }
            if (ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Check two ServerId for inequality
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool operator !=(ServerId obj1, ServerId obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Check if ServerId object contains given match.
        /// </summary>
        /// <param name="match">Test string for match, usually a Id GUID</param>
        /// <returns>True if object contains match</returns>
        public bool Contains(string match)
        {
            if (match == null)
                return false;

            // A null ServerHostname or ServerType throws here.
            return ServerHostname.Contains(match) ||
                   ServerType.Contains(match) ||
                   match.Contains(Id.ToString());
        }

        private static string NormalizedHost(string hostName)
        {
            if (hostName == null)
                return string.Empty;

            string retVal = "";
            try
            {
                // A bare host such as "Server1:8080" is parsed as a URI so scheme and port are
                // stripped; UriBuilder also lower-cases the host.
                UriBuilder ub = new UriBuilder(hostName);

                retVal = ub.Host;
            }
            catch (Exception)
            {
                EnvironmentManager.Instance.Log(false, "ServerId.NormalizedHost", "Unable to UriBuilder for:" + hostName + " (Using default construction)");
                string h = hostName.ToLower(CultureInfo.InvariantCulture);
                if (h.StartsWith("http://")) h = h.Substring("http://".Length);
                if (h.StartsWith("https://")) h = h.Substring("https://".Length);
                int idx = h.IndexOf(":", StringComparison.InvariantCulture);
                if (idx > 0)
                    h = h.Substring(0, idx);
                retVal = h;
            }

            // Any-address and loopback are both mapped to "localhost" so they equal an id written
            // as localhost.
            if (retVal == @"0.0.0.0" || retVal == @"127.0.0.1")
                return "localhost";

            return retVal;
        }

        #endregion

        /// <summary>
        /// Is the serverId for an exported media file or configuration
        /// </summary>
        public bool IsExportType
        {
            get { return ServerType == BlkExportType || ServerType == PqzExportType || ServerType == IniExportType; }
        }

        /// <summary>
        /// The id of the device whose media a device of a recorder on this server shows. A device
        /// is its own source unless the configuration names another, and none does here.
        /// </summary>
        public string GetSourceId(Guid recorderId, Guid deviceId)
        {
            return deviceId.ToString();
        }

        /// <summary>
        /// Write as string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Port follows a dot, not a colon, so this text is for display and cannot be parsed
            // back as a URI.
            return FormattableString.Invariant($"Id: {Id} Uri: {ServerScheme}://{ServerHostname}.{Serverport}");
        }
    }
}
