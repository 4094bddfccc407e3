using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
	/// <summary>
	/// Summary description for ManagementServer.
	/// </summary>
	public class ManagementServer : VmoObject, IUpdatable, ISiteBase
	{
		private ServerConnection _serverConnection;
		private ViewerClient.SmartClient _smartClient;
		private Failover _failover;
		private ServerTaskCollection _serverTasks;
		private RoleCollection _roles;
		private SiteCollection _sites;
		private MasterSite _masterSite;
		private AddressCollection _addresses;
		private BookmarkCollection _bookmarks;
		private RecordingServerCollection _recordingServers;
		private RecordingServerGroupCollection _recordingServerGroups;
		private UserDefinedEventCollection _userDefinedEvents;
		private TimeProfileCollection<TimeProfileBase> _timeProfiles;
		private HostingServerCollection<HostingServer> _hostingServers;
		private ReportGroupCollection _reportGroups;
		private BasicUserCollection _basicUsers;
		
		public Guid ApplicationId
		{
			get
			{
				// Assumes Key is a SimpleObjectKey whose Id parses as a Guid; Init sets such a
				// key.
				SimpleObjectKey sObjectKey = (SimpleObjectKey)Key;
				return new Guid(sObjectKey.Id);
			}
		}

		/// <summary>
		/// Gets the id of the server object.
		/// </summary>
		public Guid Id
		{
			get
			{
				// Reads the server information cached on the connection; it throws
				// NullReferenceException if no version 4.0 or later query has filled it.
				return new Guid(ConnectionContext.ServerInformationContract.InstanceId);
			}
		}

		/// <summary>
		/// Gets or sets the name of the server.
		/// </summary>
		public string Name
		{
			get
			{
				return ConnectionContext.ServerInformationContract.Name;
			}
			set
			{
				// Changes only the cached server information; the change is sent to the server by
				// Update.
				ConnectionContext.ServerInformationContract.Name = value;
			}
		}

		/// <summary>
		/// Gets or sets the description of the server.
		/// </summary>
		public string Description
		{
			get
			{
				return ConnectionContext.ServerInformationContract.Description;
			}
			set
			{
				ConnectionContext.ServerInformationContract.Description = value;
			}
		}

		/// <summary>
		/// Gets the name of the computer.
		/// </summary>
		public string ComputerName
		{
			get
			{
				return ConnectionContext.ServerInformationContract.ComputerName;
			}
		}

		/// <summary>
		/// Gets the platform.
		/// </summary>
		public string Platform
		{
			get
			{
				return ConnectionContext.ServerInformationContract.Platform;
			}
		}

		/// <summary>
		/// Gets the processors.
		/// </summary>
		public int Processors
		{
			get
			{
				return ConnectionContext.ServerInformationContract.Processors;
			}
		}

		/// <summary>
		/// Gets the physical memory.
		/// </summary>
		public int PhysicalMemory
		{
			get
			{
				return ConnectionContext.ServerInformationContract.PhysicalMemory;
			}
		}

		/// <summary>
		/// Gets the server version.
		/// </summary>
		public Version ServerVersion
		{
			get
			{
				return ConnectionContext.ServerInformationContract.Version;
			}
		}

		/// <summary>
		/// Gets the service account.
		/// </summary>
		public string ServiceAccount
		{
			get
			{
				return ConnectionContext.ServerInformationContract.ServiceAccount;
			}
		}
		/// <summary>
		/// Gets the last modified time.
		/// </summary>
		public DateTime LastModified
		{
			get
			{
				return ConnectionContext.ServerInformationContract.LastModified;
			}
		}

		/// <summary>
		/// Gets the last status handshake time.
		/// </summary>
		public DateTime LastStatusHandshake
		{
			get
			{
				return ConnectionContext.ServerInformationContract.LastStatusHandshake;
			}
		}

		/// <summary>
		/// Gets the synchronization status.
		/// </summary>
		public int SynchronizationStatus
		{
			get
			{
				return ConnectionContext.ServerInformationContract.SynchronizationStatus;
			}
		}

		/// <summary>
		/// Gets the server time zone Id.
		/// </summary>
		public string ServerTimeZoneId
		{
			get
			{
				return ConnectionContext.ServerInformationContract.TimeZone;
			}
		}

		/// <summary>
		/// With this method you can ask if a feature is licensed. Could be used to predict which features are available. In some cases licenses used will increase if a 
		/// feature is used, with this method you can ask for if the "last" license has been used before actually using the feature. Please remember result from this method 
		/// could change the instant after IsFeatureLicensed, but the result is a kind of indication of which features that is licensed.
		/// </summary>
		/// <param name="featureName">Name of the feature, that can be anything and management server will provide meta data to say if it is a known feature. All features 
		/// starting with 'VideoOS' are provided with meta data from management server.</param>
		public bool IsFeatureLicensed(string featureName)
		{
			ManagementServerClient client = GetProxy<ManagementServerClient>();
			return client.IsFeatureLicensed(featureName);
		}

		/// <summary>
		/// With this method you can ask if a parameter on a feature is licensed and the content of the parameter.
		/// If the feature is not available/licensed, it could contain parameters that will give indication of what might be possible with this ManagementServer, but not guarantied to be.
		/// </summary>
		/// <param name="featureName">Name of the feature, that can be anything and management server will provide meta data to say if it is a known feature. All features parameters 
		/// for feature starting with 'VideoOS' are provided with meta data from management server. Just not access to the license code for the feature - that you will have to buy anyway.</param>
		/// <param name="parameterName">Name of parameter. All features naming parameter with 'VideoOS' in the beginning will return all known parameters meta data 
		/// (no access to license code) even if feature is not licensed.</param>
		public string GetFeatureParameterValue(string featureName, string parameterName)
		{
			ManagementServerClient client = GetProxy<ManagementServerClient>();
			return client.GetFeatureParameterValue(featureName, parameterName);
		}

		/// <summary>
		/// Update current license for this ManagementServer one - based on byte[] that contains new license.
		/// </summary>
		public void UpdateLicense(byte[] license)
		{
			ManagementServerClient client = GetProxy<ManagementServerClient>();
			client.UpdateLicense(license);
		}

		/// <summary>
		/// Gets the server tasks.
		/// </summary>
		public ServerTaskCollection ServerTasks
		{
			get
			{
				// Collections below are created lazily and kept until Refresh clears them; Refresh
				// clears only some of them.
				if (_serverTasks == null)
					_serverTasks = new ServerTaskCollection(this);
				return _serverTasks;
			}
		}

		/// <summary>
		/// Gets or sets the server addresses.
		/// </summary>
		public AddressCollection ServerAddresses
		{
			get
			{
				// Built once from the cached server information; later changes to that information
				// are not reflected until Refresh clears this cache.
				if (_addresses == null)
				{
					_addresses = new AddressCollection();
					// When no server information is cached, the result is an empty collection
					// rather than null.
					if (ConnectionContext.ServerInformationContract != null)
					{
						foreach (ServerAddress serverAddress in ConnectionContext.ServerInformationContract.Addresses)
						{
							// Throws UriFormatException if the server returns an address that is
							// not a valid absolute URL.
							Address a = new Address(new Uri(serverAddress.URL), serverAddress.Type);
							_addresses.Add(a);
						}
					}
				}
				return _addresses;
			}
			// Assigning replaces the cached collection; Update then sends exactly these addresses.
			set { _addresses = value; }
		}

		/// <summary>
		/// Gets the master site information.
		/// </summary>
		public MasterSite MasterSite
		{
			get
			{
				if (ConnectionContext.ServerInformationContract == null)
					return null;
				// A null or empty MasterSite value means this server has no master, so null is
				// returned.
				if (string.IsNullOrEmpty(ConnectionContext.ServerInformationContract.MasterSite))
					return null;
				if (_masterSite == null)
				{
					_masterSite = new MasterSite(this, new SimpleObjectKey(ConnectionContext.ServerInformationContract.MasterSite), VmoObjectState.Existing);
					// Loaded from the server on first access, so the first read makes a network
					// call.
					_masterSite.Refresh();
				}
				return _masterSite;
			}
		}

		/// <summary>
		/// Gets the slave sites information.
		/// </summary>
		public SiteCollection SlaveSites
		{
			get
			{
				if (_sites == null)
					_sites = new SiteCollection(this);
				return _sites;
			}
		}

		/// <summary>
		/// Returns the specified site.
		/// </summary>
		/// <param name="siteId">Id of the requested site.</param>
		/// <returns>Returns the SlaveSite object of the slave site or null if specified slave site is not found.</returns>
		public SlaveSite GetSlaveSite(Guid siteId)
		{
			// SlaveSites is never null here because the getter creates it; an empty collection
			// returns null.
			if (SlaveSites == null || SlaveSites.Count == 0)
				return null;
			// Direct children are checked first, then the search continues depth-first through
			// nested slave sites.
			foreach (SlaveSite slaveSite in SlaveSites)
			{
				if (slaveSite.Id == siteId)
					return slaveSite;
			}
			return GetSlaveSiteRender(SlaveSites, siteId);
		}

		private SlaveSite GetSlaveSiteRender(SiteCollection slaveSites, Guid siteId)
		{
			if (slaveSites == null || slaveSites.Count == 0)
				return null;
			SlaveSite callBack = null;
			foreach (SlaveSite slaveSite in slaveSites)
			{
				// Stops as soon as a recursive call has found a match in an earlier child's
				// subtree.
				if (callBack != null)
					return callBack;
				if (slaveSite.Id == siteId)
					return slaveSite;
				callBack = GetSlaveSiteRender(slaveSite.SlaveSites, siteId);
			}
			return callBack;
		}

		/// <summary>
		/// Gets the the server connection information.
		/// </summary>
		public ServerConnection ConnectionContext
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _serverConnection; }
		}

		/// <summary>
		/// Synchronizes a site on command.
		/// </summary>
		/// <param name="siteId">Id of the site that should be synchronized.</param>
		public void SynchronizeSite(Guid siteId)
		{
			// Synchronization is requested only for a known direct slave site or the master site;
			// any other id is silently ignored, including nested slave sites.
			bool found = false;
			foreach (SlaveSite site in SlaveSites)
			{
				if (siteId == site.Id)
				{
					found = true;
					break;
				}
			}
			if (!found && MasterSite != null)
			{
				if (MasterSite.Id == siteId)
					found = true;
			}
			if (found)
			{
				ManagementServerClient client = GetProxy<ManagementServerClient>();
				client.SynchronizeSite(siteId);
			}
		}

		/// <summary>
		/// Triggers full site synchronization.
		/// </summary>
		public void TriggerFullSiteSynchronization()
		{
			ManagementServerClient client = GetProxy<ManagementServerClient>();
			client.TriggerFullSiteSynchronization();
		}

		/// <summary>
		/// Gets the user defined events.
		/// </summary>
		public UserDefinedEventCollection UserDefinedEvents
		{
			get
			{
				if (_userDefinedEvents == null)
					_userDefinedEvents = new UserDefinedEventCollection(this);
				return _userDefinedEvents;
			}
		}

		/// <summary>
		/// Gets the global time profiles.
		/// </summary>
		public TimeProfileCollection<TimeProfileBase> TimeProfiles
		{
			get
			{
				if (_timeProfiles == null)
					_timeProfiles = new TimeProfileCollection<TimeProfileBase>(this);
				return _timeProfiles;
			}
		}

		/// <summary>
		/// Gets the hosting servers.
		/// </summary>
		public HostingServerCollection<HostingServer> HostingServers
		{
			get
			{
				if (_hostingServers == null)
					_hostingServers = new HostingServerCollection<HostingServer>(this);
				return _hostingServers;
			}
		}

		/// <summary>
		/// Gets the roles in the system.
		/// </summary>
		public RoleCollection Roles
		{
			get
			{
				if (_roles == null)
					_roles = new RoleCollection(this);
				return _roles;
			}
		}

		/// <summary>
		/// Gets the failover server.
		/// </summary>
		public Failover Failover
		{
			get
			{
				if (_failover == null)
					_failover = new Failover(this, new SimpleObjectKey("6A85FFC3-C134-4338-A072-024817CB5820"), VmoObjectState.Existing);
				return _failover;
			}
		}

		/// <summary>
		/// Gets the recording servers.
		/// </summary>
		public RecordingServerCollection RecordingServers
		{
			get
			{
				if (_recordingServers == null)
					_recordingServers = new RecordingServerCollection(this);
				return _recordingServers;
			}
		}

		/// <summary>
		/// Gets the recording server groups.
		/// </summary>
		public RecordingServerGroupCollection RecordingServerGroups
		{
			get
			{
				if (_recordingServerGroups == null)
					_recordingServerGroups = new RecordingServerGroupCollection(this);
				return _recordingServerGroups;
			}
		}

		/// <summary>
		/// Gets the bookmarks.
		/// </summary>
		public BookmarkCollection Bookmarks
		{
			get
			{
				if (_bookmarks == null)
					_bookmarks = new BookmarkCollection(this);
				return _bookmarks;
			}
		}

		/// <summary>
		/// Gets the smart client.
		/// </summary>
		public ViewerClient.SmartClient SmartClient
		{
			get
			{
				if (_smartClient == null)
					_smartClient = new ViewerClient.SmartClient(this, new SimpleObjectKey("430C2FE2-B233-42DA-B508-1A22EF03383D"), VmoObjectState.Existing);
				return _smartClient;
			}
		}

		public ReportGroupCollection ReportGroups
		{
			get
			{
				if (_reportGroups == null)
					_reportGroups = new ReportGroupCollection(this);
				return _reportGroups;
			}
		}

		public BasicUserCollection BasicUsers
		{
			get
			{
				if (_basicUsers == null)
					_basicUsers = new BasicUserCollection(this);
				return _basicUsers;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serverName">Name of the server.</param>
		public ManagementServer(string serverName)
		{
			_serverConnection = new ServerConnection(serverName);
			Init();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ManagementServer(ServerConnection serverConnection)
		{
			_serverConnection = serverConnection;
			Init();
		}

		private void Init()
		{
			SetState( VmoObjectState.Existing);
			// The key is fixed, so ApplicationId always returns this same Guid.
			Key = new SimpleObjectKey("909749AE-88C4-4780-A381-383D691E98FA"); // Known id from server - all recorders, clients, etc is child of this object
		}

		public void Update()
		{
			// Addresses are copied into the cached server information before the update, because
			// UpdateServerInformation sends the name, description and addresses from it.
			List<ServerAddress> serverAddressList = new List<ServerAddress>();
			foreach (Address address in ServerAddresses)
			{
				ServerAddress serverAddress = new ServerAddress();
				// OriginalString keeps the URL exactly as it was entered, instead of the
				// normalized form.
				serverAddress.URL = address.ServerUrl.OriginalString;
				serverAddress.Type = address.Type;
				serverAddressList.Add(serverAddress);
			}
			ConnectionContext.ServerInformationContract.Addresses = serverAddressList.ToArray();
			UpdateInternal();
		}

		// Refresh all sub kind of objects connected to this
		public override void Refresh()
		{
			// Only the master site, addresses, hosting servers and basic users are reset; the
			// other lazy collections keep their cached contents.
			base.Refresh();
			_masterSite = null;
			_addresses = null;
			_hostingServers = null;
			_basicUsers = null;
		}

		//
		// Summary:
		//     Get the permissions for this object and the given identity - including what
		//     the permissions are inherited from (if not on this object).
		//
		// Parameters:
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		//
		// Returns:
		//     ManagementServerPermissionSet value indicating all the effective permissions,inclusive
		//     rights to assign similar rights to others, for this object.
		public ManagementServerPermissionSet EffectivePermissions(string identity)
		{
			return EffectivePermissions(identity, ManagementServerPermissionSet.All);
		}

		//
		// Summary:
		//     Get the permissions for this object and the given identity - including what
		//     the permissions are inherited from (if not on this object).
		//
		// Parameters:
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		//
		//   permissions:
		//     Select which permissions to check for in the query - don't combine Deny and
		//     Allow permissions in the same query.
		//
		// Returns:
		//     ManagementServerPermissionSet value indicating all the effective permissions
		//     matching the request, inclusive rights to assign similar rights to others, for
		//     this object.
		public ManagementServerPermissionSet EffectivePermissions(string identity, ManagementServerPermissionSet permissions)
		{
			return EffectivePermissions<ManagementServerPermissionSet>(identity, permissions);
		}

		//
		// Summary:
		//     Get all explicitly specified permission settings (Allow or Deny) for this object.
		//
		// Returns:
		//     An array of all set permissions on this object.
		public ManagementServerPermissionInfo[] EnumPermissions()
		{
			return EnumPermissions<ManagementServerPermissionInfo>();
		}

		//
		// Summary:
		//     Get all explicitly specified permission settings (Allow or Deny) for this object
		//     within the scope of permissions.
		//
		// Returns:
		//     An array of all set permissions on this object, for the given scope.
		public ManagementServerPermissionInfo[] EnumPermissions(ManagementServerPermissionSet permissions)
		{
			return EnumPermissions<ManagementServerPermissionInfo>(permissions);
		}

		//
		// Summary:
		//     Get all explicitly specified permission settings (Allow or Deny) for this object
		//     and the given identity
		//
		// Parameters:
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		//
		// Returns:
		//     An array of all set permissions on this object for the identity.
		public ManagementServerPermissionInfo[] EnumPermissions(string identity)
		{
			return EnumPermissions<ManagementServerPermissionInfo>(identity, ManagementServerPermissionSet.All);
		}

		//
		// Summary:
		//     Get all explicitly specified permission settings (Allow or Deny) for this object,
		//     the given identity and for the given permission scope
		//
		// Parameters:
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		//
		//   permissions:
		//     Select which permissions to check for in the query.
		//
		// Returns:
		//     An array of all set permissions on this object for the identity.
		public ManagementServerPermissionInfo[] EnumPermissions(string identity, ManagementServerPermissionSet permissions)
		{
			return EnumPermissions<ManagementServerPermissionInfo>(identity, permissions);
		}

		//
		// Summary:
		//     Allow/Grant the specified permission(s) for the identity.
		//
		// Parameters:
		//   permission:
		//     The permissions wanted for the user.
		//
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		public void Allow(ManagementServerPermissionSet permission, string identity)
		{
			Allow(permission, new string[] { identity });
		}

		//
		// Summary:
		//     Allow/Grant the specified permission(s) for the identity.
		//
		// Parameters:
		//   permission:
		//     The permissions wanted for the user.
		//
		//   identities:
		//     Array of user names, group names or SIDs (all of type Smart ID).
		public void Allow(ManagementServerPermissionSet permission, string[] identities)
		{
			Allow((PermissionSetBase)permission, identities);
		}

		//
		// Summary:
		//     Deny the specified permission(s) for the identity.
		//
		// Parameters:
		//   permission:
		//     The permissions to deny for the user.
		//
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		public void Deny(ManagementServerPermissionSet permission, string identity)
		{
			Deny(permission, new string[] { identity });
		}

		/// <summary>
		/// This overload has an empty body, so Deny with identities makes no change, and the
		/// single-identity overload makes none either.
		/// </summary>
		public void Deny(ManagementServerPermissionSet permission, string[] identities)
		{
		}

		//
		// Summary:
		//     Revoke/remove the specified permission(s) specificly for the identity on this
		//     object.
		//
		// Parameters:
		//   permission:
		//     The permissions to remove for this identity.
		//
		//   identity:
		//     User name, group name or SID (all of type Smart ID).
		public void Revoke(ManagementServerPermissionSet permission, string identity)
		{
			Revoke(permission, new string[] { identity });
		}

		//
		// Summary:
		//     Revoke/remove the specified permission(s) specificly for the identity on this
		//     object.
		//
		// Parameters:
		//   permission:
		//     The permissions to remove for this identity.
		//
		//   identities:
		//     Array of user names, group names or SIDs (all of type Smart ID).
		public void Revoke(ManagementServerPermissionSet permission, string[] identities)
		{
			Revoke((PermissionSetBase)permission, identities);
		}

		#region VmoObject methods

		internal override void InitializeObjectKey()
		{
			// left empty on purpose because we know the object key in this object
		}

		/// <summary>
		/// The server object loads from the connection instead of from a data contract, so this
		/// path is rejected.
		/// </summary>
		internal override bool SetDataContract(IDataContract dataContract)
		{
			throw new NotSupportedException();
		}

		protected override bool LoadVmoObject()
		{
			// Loading fetches the version and server information again through the connection.
			ConnectionContext.RefreshConnectionData();
			return true;
		}

		protected override void UpdateVmoObject()
		{
			// The server's reply replaces the cached server information, so the properties above
			// show what the server stored.
			ConnectionContext.ServerInformationContract = GetProxy<ServerClient>().UpdateServerInformation(ConnectionContext.ServerInformationContract);
		}

		protected override void CreateVmoObject()
		{
			throw new NotSupportedException();
		}

		protected override void DeleteVmoObject()
		{
			throw new NotSupportedException();
		}

		protected override PermissionSetBase PermissionSetFromActionId(string actionId)
		{
			return ManagementServerPermissionSet.CreateFromActionId(actionId);
		}

		internal string[] GetDefaultInitPropertiesInternal(Type typeObject)
		{
			return new string[]{};
		}

		internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
		{
			return new PropertyDefinitionProvider();
		}
		#endregion //VmoObject methods

		#region Property definitions

		internal class PropertyDefinitionProvider : DynamicPropertyDefinitionProvider
		{
			internal PropertyDefinitionProvider() : base ()
			{
				AddDefinition<string>("Id", true);
				AddDefinition<string>("InstanceId", true);
				AddDefinition<string>("Name", false); //not ReadOnly
				AddDefinition<string>("Description", false); //not ReadOnly
				AddDefinition<string>("Platform", true);
				AddDefinition<int>("Processors", true);
				AddDefinition<int>("PhysicalMemory", true);
				AddDefinition<string>("ComputerName", true);
				AddDefinition<DateTime>("LastModified", true);
				AddDefinition<DateTime>("LastStatusHandshake", true);
				AddDefinition<string>("ServiceAccount", true);
				AddDefinition<Version>("ServerVersion", true);
				AddDefinition<int>("SynchronizationStatus", true);
			}
		}
		#endregion //Property definitions
	}
}
