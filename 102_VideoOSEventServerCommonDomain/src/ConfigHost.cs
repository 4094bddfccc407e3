using System;
using System.Net;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Configuration host
    /// </summary>
    public class ConfigHost : IEquatable<ConfigHost>
    {
        /// <summary>
        /// Get/Set name
        /// </summary>
        public string EngineName { get; set; }

        /// <summary>
        /// Get/Set server type
        /// </summary>
        public ServerType Type { get; set; }

        /// <summary>
        /// Get/Set credentials
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Get/Set host GUID
        /// </summary>
        public Guid GuidHost { get; set; }

        /// <summary>
        /// Get/Set parent GUID
        /// </summary>
        public Guid GuidParent { get; set; }

        /// <summary>
        /// Get/Set Username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Get/Set Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Get/Set address URI
        /// </summary>
        public ConfigHostAddressCollection URIs { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHost(Guid guidHost, ConfigHostAddressCollection URIs, string userName, string password, string engineName, ServerType serverType)
        {
            // URIs is assigned before the name fallback below because Address reads the default
            // URI.
            GuidHost = guidHost;
            this.URIs = URIs;
            UserName = userName;
            Password = password;
            EngineName = engineName;
            if (EngineName == null || EngineName == "")
            {
                EngineName = Address;
            }

            Type = serverType;
            // A new host always starts with an empty parent GUID.
            GuidParent = Guid.Empty;
            // Null here makes CreateCredentials build credentials from UserName and Password.
            Credentials = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHost(Guid guidHost, string address, int port, string userName, string password, string engineName, ServerType serverType)
        :this( guidHost, new ConfigHostAddressCollection( new ConfigHostAddress( new Uri(string.Format("http://{0}:{1}/", address, port) ) ) ), userName, password, engineName, serverType )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHost(Guid guidHost, ConfigHostAddressCollection URIs, NetworkCredential networkCredentials, string engineName, ServerType serverType)
        :this( guidHost, URIs, null, null, engineName, serverType )
        {
            // User name and password are null for this constructor, so CreateCredentials returns
            // these credentials as given.
            Credentials = networkCredentials;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHost(Guid guidHost, string address, int port, NetworkCredential networkCredentials, string engineName, ServerType serverType)
        :this( guidHost, new ConfigHostAddressCollection( new ConfigHostAddress( new Uri(string.Format("http://{0}:{1}/", address, port) ) ) ), networkCredentials, engineName, serverType )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHost(Guid guidHost, ServerType serverType, ConfigHost configHost)
        {
            // The address collection is rebuilt, so moving its default does not affect the source;
            // Credentials is the same object, and the parent GUID is not copied.
            GuidHost = guidHost;
            Type = serverType;
            URIs = new ConfigHostAddressCollection(configHost.URIs);
            UserName = configHost.UserName;
            Password = configHost.Password;
            EngineName = configHost.EngineName;
            GuidParent = Guid.Empty;
            Credentials = configHost.Credentials;
        }

        /// <summary>
        /// The scheme used in the default URL
        /// </summary>
        public virtual string Scheme
        {
            // With no addresses these fall back to http, a null Address and port 0.
            get { return URIs != null ? URIs.Default.Scheme : System.Uri.UriSchemeHttp; }
        }

        /// <summary>
        /// The host name of the default URL
        /// </summary>
        public virtual string Address
        {
            get { return URIs != null ? URIs.Default.Host : null; }
        }

        /// <summary>
        /// The port of the default URL
        /// </summary>
        public virtual int Port
        {
            get { return URIs != null ? URIs.Default.Port : 0; }
        } 

        /// <summary>
        /// Create credentails
        /// </summary>
        public virtual ICredentials CreateCredentials()
        {
            // Explicit credentials always win over UserName and Password.
            if (Credentials != null)
            {
                return Credentials;
            }
            
            // A blank user name yields no credentials rather than an empty NetworkCredential.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                return null;
            }

            string domain = "";
            string userId = "";
            var names = UserName.Split(new char[]{'\\'});
            if (names.Length > 2)
            {
                userId = names[2];
                domain = names[0];
            }
            else if (names.Length > 1)
            {
                userId = names[1];
                domain = names[0];
            }
            else
            {
                userId = names[0];
            }
            return new NetworkCredential(userId, Password, domain);
        }



        /// <summary>
        /// Get hashcode
        /// </summary>
        public override int GetHashCode()
        {
            return GuidHost.GetHashCode() ^ Type.GetHashCode() ^ (EngineName != null ? EngineName.GetHashCode() : 0);
        }

        /// <summary>
        /// Equals override
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or a different type is never equal.
            ConfigHost otherItem = obj as ConfigHost;
            if (otherItem == null)
            {
                return false;
            }
            return Equals(otherItem);
        }

        /// <summary>
        /// ConfigHost matching
        /// </summary>
        public virtual bool Equals(ConfigHost other)
        {
            if (other == null)
            {
                return false;
            }
            // Names compare by ordinal string equality; two null names are equal.
            if (EngineName != other.EngineName || (EngineName != null && EngineName != other.EngineName))
            {
                return false;
            }

            if (!Type.Equals(other.Type))
            {
                return false;
            }

            // Credentials match only when both are null or both are the same object; two separate
            // NetworkCredential instances with equal values count as different.
            if ((Credentials == null && other.Credentials != null) || (Credentials != null && (object)Credentials != (object)other.Credentials))
            {
                return false;
            }

            if (!GuidHost.Equals(other.GuidHost))
            {
                return false;
            }
            if (!GuidParent.Equals(other.GuidParent))
            {
                return false;
            }
            if (UserName != other.UserName || (UserName != null && UserName != other.UserName))
            {
                return false;
            }
            if (Password != other.Password || (Password != null && Password != other.Password))
            {
                return false;
            }
            // Uses the collection's Equals, which compares order and the current default as well
            // as the URIs.
            if ((URIs == null && other.URIs != null) || (URIs != null && !URIs.Equals(other.URIs)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Equal redefinition
        /// </summary>
        public static bool operator ==(ConfigHost first, ConfigHost second)
        {
            // Reference check first, so two nulls are equal; a single null then gives false
            // without calling Equals.
            if ((object)first == (object)second)
            {
                return true;
            }

            if ((object)first == null || (object)second == null)
            {
                return false;
            }

            return first.Equals(second);
        }

        /// <summary>
        /// Not equal redefinition
        /// </summary>
        public static bool operator !=(ConfigHost first, ConfigHost second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Server types
        /// </summary>
        public enum ServerType
        {
            /// <summary>
            /// MeltaLio server
            /// </summary>
            XPServer = 2,

            /// <summary>
            /// MeltaLio recorder
            /// </summary>
            XPRecorder = 3,

            /// <summary>
            /// MeltaLio event server slave
            /// </summary>
            XPEventServerSlave = 5,

            /// <summary>
            /// MeltaLio access control system
            /// </summary>
            XPAccessControlSystem = 6,

            /// <summary>
            /// The names the common cache (264) gives: a recording server, and another event server
            /// (master or slave) of the site tree.
            /// </summary>
            Recording = XPRecorder,

            Server = XPEventServerSlave,

            /// <summary>
            /// The names the maps status (153) compares: a recording server, and a mobile server
            /// (no host of this tree is one).
            /// </summary>
            Recorder = XPRecorder,

            Mobile = 7,

            /// <summary>
            /// The names the event server (026) compares: the management server, recording servers, other
            /// event servers of the site tree and access control systems.
            /// </summary>
            ManagementServer = XPServer,

            VideoOSServer = XPServer,

            RecordingServer = XPRecorder,

            EventServer = XPEventServerSlave,

            SlaveEventServer = XPEventServerSlave,

            CorporateEventServer = XPEventServerSlave,

            AccessControlSystem = XPAccessControlSystem,

            AccessControl = XPAccessControlSystem,

            ACS = XPAccessControlSystem,

            /// <summary>
            /// Values the event server (026) uses: the corporate management server (the one the
            /// start registers, XPServer), and hosts of its older version that no host of this tree
            /// registers (service hosts, SNMP, HTTP event servers, devices under an event server,
            /// smart client connections, failover recorders).
            /// </summary>
            Corporate = XPServer,

            Service = 8,

            Snmp = 9,

            HttpEventServer = 10,

            Device = 11,

            CorporateSmartClient = 12,

            XpCoreFailoverServer = 13
        }
    }
}
