using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Contains information about a server
    /// </summary>
    public class ServerInfo : IServerInfo
    {
        #region Private Fields
        /// <summary>
        /// Null until a configuration is attached, which is what HasConfiguration reports.
        /// </summary>
        private Interface.ServerAPI.IConfigurationInfo _configurationInfo = null;
        /// <summary>
        /// Created once and never replaced; callers add slaves to this same list.
        /// </summary>
        private readonly List<IServerInfo> _slaves = new List<IServerInfo>();
        /// <summary>
        /// Always non-null, so callers can add registrations without a check.
        /// </summary>
        private ServiceRegistrations _serviceRegistrations = new ServiceRegistrations();
        #endregion

        #region Public Properties
        /// <summary>
        /// Configurations are not loaded at login time. Which protocol level controls when the ServerConfiguration is loaded so for that protocol level this will return true
        /// </summary>
        public bool HasConfiguration
        {
            get
            {
                return (_configurationInfo != null);
            }
        }

        /// <summary>
        /// Delegate method that can be used to reload the configuration of a server if it was not loaded at login time.
        /// May be NULL if the <see cref="IConfigurationHelper"/> has not implemented the method.
        /// </summary>
        [CanBeNull]
        public Interface.ServerAPI.IConfigurationInfo ConfigurationInfo
        {
            get
            {
                return _configurationInfo;
            }
            set
            {
                _configurationInfo = value;
            }
        }

        /// <summary>
        /// Contains the Configuration Helper related to the Server, only used internally.
        /// </summary>
		public IConfigurationHelper ConfigurationHelper { get; set; }

        /// <summary>
        /// Return the version of the server. Can only be NULL if the server is down/not responding.
        /// </summary>
        [CanBeNull]
        public Version ServerVersion { get; }

		/// <summary>
        /// Return the product information about the server. Can only be empty/NULL if the server is down/not responding.
		/// </summary>
		[CanBeNull]
		public ServerProductInfo ServerProductInfo { get; set; }
        
        /// <summary>
        /// Instance of the <see cref="ServiceRegistrations"/> object from where it is simple to retreive the registered servces and use the provided information.
        /// </summary>
        public ServiceRegistrations ServiceRegistrations
        {
            get { return _serviceRegistrations; }
        }

        /// <summary>
        /// The last client protocol version that succeeded in communicating with the server
        /// </summary>
        public int ProtocolVersion { get; set; }

        /// <summary>
        /// The path to get to the server as configured in the login page
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// The name of the server as configured in the server setup
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// Id of the server as configured in the server setup
        /// </summary>
        public Guid Id { get; set; }


        /// <summary>
        /// List of all servers that are recognized as slave servers in a Calbevia Corporate configurartion
        /// </summary>
        public List<IServerInfo> Slaves
        {
            get { return _slaves; }
        }

        /// <summary>
        /// Set only by the site constructor; its presence alone decides MasterSlaveAllowed and
        /// MasterSlaveVersion.
        /// </summary>
        internal IServerSite RawSite { get; }


        /// <summary>
        /// The server type - either Corporate or MeltaLio Advanced (multi XP).
        /// This parameter can only be used after the NetworkLogin has returned success.
        /// </summary>
        public ServerTypes ServerType { get; }

        /// <summary>
        /// <para>This simple flag is used to quickly inform is the Hierchaical site relationship is supported on the server or not.
        /// If not, no need to try to access the site server since it would fail.</para>
        /// <para>This is only available for ServerTypes.Corporate and ServerTypes.Single, for all other this will always be false.</para>
        /// </summary>
        public bool MasterSlaveAllowed
        {
            get
            {
                // True only for instances built from a site.
                return (RawSite != null);
            }
        }

        /// <summary>
        /// <para>This simple version is used to quickly inform about the supported version for the Hierchaical site relationship.</para>
        /// <para>Current version is 0 or 1, and can only be 1 if ServerType is ServerTypes.Corporate and IsMasterSlaveAllowed is true.
        /// Otherwise Version is set to 0, and should not be used.</para>
        /// </summary>
        public int MasterSlaveVersion
        {
            get
            {
                // The version follows RawSite alone, never ServerType.
                return (RawSite != null) ? 1 : 0;
            }
        }


        /// <summary>
        /// Collection of possible Error messages.
        /// </summary>
        public enum ErrorTypes
        {
            /// <summary>
            /// No error
            /// </summary>
            NoError,
            /// <summary>
            /// Generic/Unspecified Error, should not be used in Calbevia Products, only for other vendors
            /// </summary>
            Unknown,
            /// <summary>
            /// No server at the selected address
            /// </summary>
            NoServerFound,
            /// <summary>
            /// No server at the selected address with the correct id
            /// </summary>
            NoServerFoundWithCorrectId,
            /// <summary>
            /// Master/slave is not supported on the selected server software version (any version up to and including MeltaLio Corporate 2014)
            /// </summary>
            MasterSlaveNotSupported,
            /// <summary>
            /// Master/slave is not allowed on the selected server because it has not been enabled. Use the Calbevia Corporate Tool to setup the server before using it. (for MeltaLio Corporate 2015 or later server software versions)
            /// </summary>
            MasterSlaveNotAllowed,
            /// <summary>
            /// The user does not have access to log in
            /// </summary>
            UnauthorizedAccess,
            /// <summary>
            /// The user is not allowed to login at this time
            /// </summary>
            UnauthorizedAccessDueToTimeProfile,
            /// <summary>
            /// The server has a limit on the number of connected clients, and currently this limit has been reached, so no more clients are allowed to connect.
            /// </summary>
            MaximumClientReached,
            /// <summary>
            /// Network Login got cancelled by an external process
            /// </summary>
            Cancelled,
            /// <summary>
            /// Internal error: connect failed. This should not happen.
            /// </summary>
            VMOConnectFailed,
            /// <summary>
            /// The account has Dual Authorization enabled; meaning that Authorization from someone with correct rights is required to perform this login
            /// </summary>
            DualAuthorizationRequired,
            /// <summary>
            /// Authorization cannot be from the same Account as the user logging in 
            /// </summary>
            DualAuthorizerSelfAuthorizationError,
            /// <summary>
            /// The authorizing user must accept the popup to provide credentials, otherwise this error will occur.
            /// </summary>
            DualAuthorizerNoCredentials,
            /// <summary>
            /// Authorizer Account must be a member of the Dual Authorization Role to be able to authorize users.
            /// </summary>
            DualAuthorizerNotMemberOfAuthorizerRole,
            /// <summary>
            /// Account is locked and login cannot be done.
            /// </summary>
            DualAuthorizerAccountLocked,
            /// <summary>
            /// Password has expired and must be changed.
            /// </summary>
            DualAuthorizerPasswordChangeRequired,
            /// <summary>
            /// Cannot establish secured connection. 
            /// </summary>
            CannotEstablishSecuredConnection,
            // Values the desktop client (240) reports for its logins
            DualAuthorizationNotEnabled,
            DualAuthorizationPasswordMismatch,
            DualAuthorizationSessionNotFound,
            DualAuthorizationLoginExpired,
            UnsecureConnectionNotAllowed,
            UserNotConfirmed,
            // Values the desktop client's (240) login information shows for a server (this build's own values)
            VersionTooOld,
            NotSupported,
            LoginNotAccepted,
            LoginNotRequired,
            NotMemberOfSupportedUserGroup,
            NotMatchingUserGroup,
            CompactAccountLocked,
            CompactAccountPasswordChangeRequired,
            ClientLimitReachedWaitingForExpiry,
            // Values the desktop client's (240) server status views read
            ConfigurationNotSupported,
            ConfigurationUpgradeFailed,
            ProductNotSupported,
            AuthorizationFailedNotAccepted,
            AuthorizationFailedNotAuthorized,
            MasterServerIsMulticastSender,
            ServerNotConfiguredAsMulticastMember,
        }

        /// <summary>
        /// Error type. Only has value if the Login to the server failed and the failure is known (i.e. not something unknown). Known errors are either Error, or maybe Time profile failure.
        /// </summary>
        public ErrorTypes Error { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Construct new server info
        /// </summary>
        /// <param name="id">Server Id</param>
        /// <param name="name">Server Name</param>
        /// <param name="uri">Server Uri</param>
        /// <param name="serverType">Type of Server</param>
        public ServerInfo(Guid id, string name, Uri uri, ServerTypes serverType)
        {
            Id = id;
            Name = name;
            Uri = uri;
            ServerType = serverType;
        }

        /// <summary>
        /// Builds a server from a hierarchy site; the type is always Corporate and the Uri stays
        /// null here.
        /// </summary>
        internal ServerInfo([NotNull] IServerSite site)
        {
            // Fails at once on a null site rather than on the first property read.
            site.NullCheck();
            Id = site.Id;
            Name = site.Name;
            ServerType = ServerTypes.Corporate;
            ServerVersion = site.Version;
            RawSite = site;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Method to flatten the hierarchy, and retreive all sub ServerInfo objects in a single dictionary. 
        /// It is the responsibility of the caller to only to do this if the ServerInfo is the RootServer object is retreived from <see cref="Server.GetRootServer"></see>, 
        /// so there is no need for a seperate flag to determine this.
        /// </summary>
        /// <returns>A Dictionary containing all servers in the configuration, referenced by ID.</returns>
        public Dictionary<Guid, IServerInfo> Flatten()
        {
            Dictionary<Guid, IServerInfo> serverInfos = new Dictionary<Guid, IServerInfo>();
            Flatten(this, ref serverInfos);
            return serverInfos;
        }


        /// <summary>
        /// Depth first: the parent is added before its slaves. A server whose Slaves is null is
        /// left out, and so are its descendants.
        /// </summary>
        private void Flatten(IServerInfo serverStructure, ref Dictionary<Guid, IServerInfo> serverInfos)
        {
            if (serverStructure != null && serverStructure.Slaves != null)
            {
                // Dictionary.Add throws ArgumentException if the same id appears twice in the
                // tree, for example one slave reachable under two masters.
                serverInfos.Add(serverStructure.Id, serverStructure);
                foreach (IServerInfo slave in serverStructure.Slaves)
                {
                    // Recursion has no cycle check; a cycle would end in the duplicate-key
                    // exception above.
                    Flatten(slave, ref serverInfos);
                }
            }
        }
        #endregion
    }
}
