using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	/// <summary>Represents a FailoverServer in the configuration.</summary> 
    [EntityName("FailoverServer")]
    public class FailoverServer : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Marker value in ParentServerGroupId meaning the server sits directly under the
        /// management server rather than in a group. It is always compared case-insensitively.
        /// </summary>
        private const string ParentGroupIdIfIsMemberOfManagementServer = "6A85FFC3-C134-4338-A072-024817CB5820";

        /// <summary>
        /// Fixed internal id used to look up the management server this object belongs to.
        /// </summary>
        private const string ManagementServerInternalId = "909749AE-88C4-4780-A381-383D691E98FA";

		/// <summary>
		/// Creates a new failover server in a ManagementServer instance
		/// </summary>
		/// <param name="managementServer">ManagementServer instance to create failover server in</param>
		/// <param name="id">Identifier for failover server</param>
		/// <param name="recordingServerServiceId">Identifier for recording server service</param>
		/// <param name="clientEncryptionEnabled">Client Encryption Enabled</param>
		/// <param name="serverHostName">Hostname of web server</param>
		/// <param name="serverPort">Port of web server</param>
		public FailoverServer(ManagementServer managementServer, Guid id, Guid recordingServerServiceId, bool clientEncryptionEnabled, string serverHostName, int serverPort)
            : this(managementServer.Repositories)
        {
            // Empty ids are rejected before any property is set. A null managementServer already
            // fails in the constructor chain, before these checks.
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID may not be guid empty", "id");
            }

            if (recordingServerServiceId == Guid.Empty)
            {
                throw new ArgumentException("Recording Server Service ID may not be guid empty", "recordingServerServiceId");
            }

            // Ids are stored upper-case with the invariant culture. For example, "a1b2…" is stored
            // as "A1B2…".
            this.SetPropertyValue("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
            this.SetPropertyValue("ServiceId", recordingServerServiceId.ToString().ToUpper(CultureInfo.InvariantCulture));
            // The parent is the marker constant, which makes ParentFailoverServerGroup return
            // null.
            this.SetPropertyValue("ParentServerGroupId", ParentGroupIdIfIsMemberOfManagementServer);

            this.SetPropertyValue("ClientEncryptionEnabled", clientEncryptionEnabled);
            this.SetPropertyValue("WebServerHostName", serverHostName);
            this.SetPropertyValue("WebServerPort", serverPort);
        }

		/// <summary>
		/// Creates a new failover server in a Failover server group instance.
		/// </summary>
		/// <param name="failoverServerGroup">FailoverServerGroup instance to create failover server in</param>
		/// <param name="id">Identifier for failover server</param>
		/// <param name="recordingServerServiceId">Identifier for recording server service</param>
		/// <param name="clientEncryptionEnabled">Client Encryption Enabled</param>
		/// <param name="serverHostName">Hostname of web server</param>
		/// <param name="serverPort">Port of web server</param>
		public FailoverServer(FailoverServerGroup failoverServerGroup, Guid id, Guid recordingServerServiceId, bool clientEncryptionEnabled, string serverHostName, int serverPort)
            : this(failoverServerGroup.Repositories)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID may not be guid empty", "id");
            }

            if (recordingServerServiceId == Guid.Empty)
            {
                throw new ArgumentException("Recording Server Service ID may not be guid empty", "recordingServerServiceId");
            }

            this.SetPropertyValue("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
            this.SetPropertyValue("ServiceId", recordingServerServiceId.ToString().ToUpper(CultureInfo.InvariantCulture));
            // A group parent makes ParentFailoverServerGroup resolve this group once the object is
            // created.
            this.SetPropertyValue("ParentServerGroupId", failoverServerGroup.InternalId);

            this.SetPropertyValue("ClientEncryptionEnabled", clientEncryptionEnabled);
            this.SetPropertyValue("WebServerHostName", serverHostName);
            this.SetPropertyValue("WebServerPort", serverPort);
        }

        /// <summary>
        /// New, unsaved instance with an empty internal id. It is marked initialized, so no load
        /// from the server is attempted.
        /// </summary>
        internal FailoverServer(IVmoRepositories repositories)
			: this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
		{
		}

		internal FailoverServer(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
			: base(internalId, objectProperties, relations, repositories, isInitialized)
		{
		}

        #region Corresponds to WebService objectProperties

		/// <summary>
		/// Name.
		/// </summary>
		public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }

            set
            {
                this.SetPropertyValue<string>("Name", value);
            }
        }

		/// <summary>
		/// Description.
		/// </summary>
		public string Description
        {
            get
            {
                return GetPropertyValue<string>("Description");
            }

            set
            {
                this.SetPropertyValue<string>("Description", value);
            }
        }

		/// <summary>
		/// Created date.
		/// </summary>
		public DateTime CreatedDate
        {
            get
            {
                return GetPropertyValue<DateTime>("CreatedDate");
            }
        }

		/// <summary>
		/// Last modified.
		/// </summary>
		public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

		/// <summary>
		/// Position.
		/// </summary>
		public int Position
        {
            get
            {
                return GetPropertyValue<int>("Position");
            }

            set
            {
                this.SetPropertyValue<int>("Position", value);
            }
        }

		/// <summary>
		/// HostName.
		/// </summary>
		public string HostName
        {
            get
            {
                return GetPropertyValue<string>("HostName");
            }

            set
            {
                this.SetPropertyValue<string>("HostName", value);
            }
        }

		/// <summary>
		/// UdpPort.
		/// </summary>
		public int UdpPort
        {
            get
            {
                return GetPropertyValue<int>("UdpPort");
            }

            set
            {
                this.SetPropertyValue<int>("UdpPort", value);
            }
        }

		/// <summary>
		/// Path to database folder.
		/// </summary>
		public string DatabasePath
        {
            get
            {
                return GetPropertyValue<string>("DatabasePath");
            }

            set
            {
                this.SetPropertyValue<string>("DatabasePath", value);
            }
        }

		/// <summary>
		/// Recording Server Service Id.
		/// </summary>
		public Guid RecordingServerServiceId
        {
            get
            {
                return GetPropertyValue<Guid>("ServiceId");
            }
        }

		/// <summary>
		/// Retrieves the service status
		/// </summary>
		public ServiceStatus Status
        {
            get
            {
                return GetPropertyValue<ServiceStatus>("Status");
            }
        }

		/// <summary>
		/// Retrieves the service enabled status
		/// </summary>
		public bool Enabled
        {
            get
            {
                return GetPropertyValue<bool>("Enabled");
            }
        }

		/// <summary>
		/// Retrieves the hot standby recorder id
		/// </summary>
		public Guid HotStandbyRecorderId
        {
            get
            {
                // A null or empty stored value makes the Guid constructor throw.
                return new Guid(GetPropertyValue<string>("HotStandbyRecorderId"));
            }

            set
            {
                // Stored upper-case invariant, consistent with the other ids this class writes.
                this.SetPropertyValue<string>("HotStandbyRecorderId", value.ToString().ToUpperInvariant());
            }
        }

		/// <summary>
		/// Reads the WebServerUri under which the recording server will be contacted.
		/// </summary>
		public Uri WebServerUri
        {
            get
            {
                // Throws if the stored value is empty. Unlike WebServerUriConfiguration, there is
                // no null fallback.
                return new Uri(GetPropertyValue<string>("WebServerUri"));
            }
        }

		/// <summary>
		/// Gets an alternative WebServerUri to use for remote management
		/// <remarks>this value may be an empty string and so will then return null</remarks>
		/// </summary>
		public Uri WebServerUriConfiguration
        {
            get
            {
				var uri = GetPropertyValue<string>("WebServerUriConfiguration");

				// An empty or missing value maps to null instead of a UriFormatException.
				if (String.IsNullOrEmpty(uri))
				{
					return null;
				}

				return new Uri(uri);
            }
        }

        /// <summary>
        /// Public Access enabled
        /// </summary>
        public bool PublicAccessEnabled
        {
            get
            {
                // All public-access members require server version 13.1 for both reading and
                // writing.
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                return GetPropertyValue<bool>("PublicAccessEnabled");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                SetPropertyValue("PublicAccessEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets the public web server host name.
        /// </summary>
        public string PublicWebServerHostName
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                return GetPropertyValue<string>("PublicWebServerHostName");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                SetPropertyValue("PublicWebServerHostName", value);
            }
        }

        /// <summary>
        /// Gets or sets the public web server port.
        /// </summary>
        public int PublicWebServerPort
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                return GetPropertyValue<int>("PublicWebServerPort");
            }

            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v13_1);
                SetPropertyValue<int>("PublicWebServerPort", value);
            }
        }
        #endregion

        #region Other properties
        /// <summary>
        /// Internal id of group that this failover server is a member of (or 6A85FFC3-C134-4338-A072-024817CB5820 if the failover server is a member of the Management Server).
        /// </summary>
        internal string ParentGroupId
        {
            get
            {
                return GetPropertyValue<string>("ParentServerGroupId");
            }
        }

		/// <summary>
		/// The directly parent FailoverServerGroup or null if this object has been deleted since the creation of the instance
		/// or if this failover server is a member of the Management Server.
		/// </summary>
		public FailoverServerGroup ParentFailoverServerGroup
        {
            get
            {
                // Members of the management server report no group, rather than looking up a group
                // with the marker id.
                if (string.Equals(ParentGroupId, ParentGroupIdIfIsMemberOfManagementServer, StringComparison.OrdinalIgnoreCase))
                {
                    return null; // This failover server is a member of the Management Server and not a member of a failover server group.
                }

                // Returns null if the group has been deleted since this instance was loaded.
                return GetObjectById<FailoverServerGroup>(ParentGroupId);
            }
        }

		/// <summary>
		/// The Management Server that this instance belongs to, or null if this instance has been deleted since the creation of the instance.
		/// </summary>
		public ManagementServer ManagementServer
        {
            get
            {
                // Always resolved through the fixed id, whatever ParentGroupId holds.
                return GetObjectById<ManagementServer>(ManagementServerInternalId);
            }
        }
        #endregion

        #region Action methods

		/// <summary>
		/// Enable the failover server
		/// </summary>
		public void EnableFailoverServer()
        {
            ThrowIfNotCreatedOrDeleted();

            // Acts on the server immediately. Local properties such as Enabled change only after
            // Refresh.
            Repositories.ServerCommunication.EnableFailoverServer(this.InternalId);
        }

        /// <summary>
        /// Disable the failover server
        /// </summary>
		public void DisableFailoverServer()
        {
            ThrowIfNotCreatedOrDeleted();

            Repositories.ServerCommunication.DisableFailoverServer(this.InternalId);
        }

        /// <summary>
        /// Stop the failover service
        /// </summary>
		public void StopFailoverService()
        {
            ThrowIfNotCreatedOrDeleted();

            Repositories.ServerCommunication.StopFailoverService(this.InternalId);
        }

		/// <summary>
		/// Sets the data of the associated recorder.
		/// This action is only available if executed towards a failover recorder.
		/// </summary>
		/// <param name="clientEncryptionEnabled">Client Encryption Enabled</param>
		/// <param name="webserverHostName">Hostname of web server</param>
		/// <param name="webserverPort">Port of web server</param>
		/// <param name="version">Client\Server version. Indicates what features are implemented.</param>
		/// <param name="timeZone">Timezone id set on the recording server</param>
		public void SetRecorderInformation(bool clientEncryptionEnabled, string webserverHostName, int webserverPort, Version version, string timeZone)
        {
            ThrowIfNotCreatedOrDeleted();

            // The state, then the version, are checked before the arguments. timeZone is not
            // checked and may be null.
            ThrowIfCheckVersionFail(ServerVersions.v13_1);

            if (webserverHostName == null)
            {
                throw new ArgumentNullException("webserverHostName");
            }

            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            VmoPropertyCollection collection = new VmoPropertyCollection();

            collection.Add("Id", this.InternalId);
            collection.Add("ClientEncryptionEnabled", clientEncryptionEnabled);
            collection.Add("WebServerHostName", webserverHostName);
            collection.Add("WebServerPort", webserverPort);
            collection.Add("Version", version.ToString());
            // The version is sent as text. For example, new Version(13, 1) becomes "13.1".
            collection.Add("TimeZone", timeZone);

            ((IServerFunctions)this.Repositories.ServerCommunication).Execute("SetFailoverRecorderInformation", collection);

            // Reasonable guess about what scheme has been used when the recorder has registered
            string httpScheme = Uri.UriSchemeHttp;
            // The scheme is inferred from the encryption flag only.
            if (clientEncryptionEnabled)
            {
                httpScheme = Uri.UriSchemeHttps;
            }

            UriBuilder uriBuilder = new UriBuilder(httpScheme, webserverHostName, webserverPort);
            // Only the local cache is updated. WebServerUri now reflects the new data without a
            // round trip, until the next Refresh overwrites it.
            SetPropertyValue<string>("WebServerUri", uriBuilder.Uri.AbsoluteUri);
        }
        #endregion

        #region Move methods
		/// <summary>
		/// Moves failover server
		/// </summary>
		/// <param name="newParentGroup">New parent failover server group</param>
		/// <param name="insertAtPosition">position in failover server group</param>
		/// <exception cref="PribeZoException">
		/// If the moving failover server could not be done for any reason an exception is thrown.
		/// </exception>
		public void MoveFailoverServer(FailoverServerGroup newParentGroup, int insertAtPosition)
        {
            // The target group must exist on the server, otherwise the move is refused before
            // anything is sent.
            if (newParentGroup == null)
            {
                throw new ArgumentNullException("newParentGroup");
            }

            // Throw exception if failover server group is not created or deleted
            newParentGroup.ThrowIfNotCreatedOrDeleted();

            // The shared helper also checks and refreshes this server and its source container.
            MoveFailoverServer(newParentGroup.InternalId, insertAtPosition);

            // The target's list is refreshed here, because the helper refreshes only the source
            // side.
            newParentGroup.FailoverServers.Refresh(true);
        }

		/// <summary>
		/// Moves failover server to a management server
		/// </summary>
		/// <param name="insertAtPosition">position in failover server group</param>
		/// <exception cref="PribeZoException">
		/// If the moving failover server could not be done for any reason an exception is thrown.
		/// </exception>
		public void MoveFailoverServerToManagementServer(int insertAtPosition)
        {
            // Throw exception if failover server is not created or deleted
            ThrowIfNotCreatedOrDeleted();

            // Moving to the management server means using the marker id as the new parent.
            MoveFailoverServer(ParentGroupIdIfIsMemberOfManagementServer, insertAtPosition);

            // Refresh failover server collection to update fail over server position in parent
            ManagementServer.FailoverServers.Refresh(true);
        }

        /// <summary>
        /// Refuses to move while this server, or any server in its source or target container, has
        /// unsaved changes. Positions would otherwise be reloaded over those changes.
        /// </summary>
        private void MoveFailoverServer(string failoverServerGroupId, int insertAtPosition)
        {
            // Throw exception if failover server is not created or deleted
            ThrowIfNotCreatedOrDeleted();

            // Throw exception if failover server is not saved
            if (IsDirty)
            {
                // Unsaved changes on this server block the move.
                throw new InvalidOperationException();
            }

            // Throw exception if failover server group is not saved
            ManagementServer managementServer = null;
            FailoverServerGroup source = null;
            // Source side: checks either the management server's list or the current group's list,
            // depending on the marker.
            if (string.Equals(ParentGroupId, ParentGroupIdIfIsMemberOfManagementServer, StringComparison.OrdinalIgnoreCase))
            {
                managementServer = this.ManagementServer;

                foreach (FailoverServer failover in managementServer.FailoverServers)
                {
                    if (failover.IsDirty)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                // Kept so the source group's list can be refreshed after the move.
                source = GetObjectById<FailoverServerGroup>(ParentGroupId);

                foreach (FailoverServer failover in source.FailoverServers)
                {
                    if (failover.IsDirty)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            // Throw exception if failover server group is not saved
            if (string.Equals(failoverServerGroupId, ParentGroupIdIfIsMemberOfManagementServer, StringComparison.OrdinalIgnoreCase))
            {
                // Target side is the management server. It is also kept for the post-move refresh,
                // overwriting any source value.
                managementServer = this.ManagementServer;

                foreach (FailoverServer failover in managementServer.FailoverServers)
                {
                    if (failover.IsDirty)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                // A target group with unsaved members blocks the move just like the source.
                FailoverServerGroup target = GetObjectById<FailoverServerGroup>(failoverServerGroupId);
                foreach (FailoverServer failover in target.FailoverServers)
                {
                    if (failover.IsDirty)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            // The server performs the move. Everything after this only reloads local caches.
            Repositories.ServerCommunication.MoveFailoverServer(this.InternalId, failoverServerGroupId, insertAtPosition);

            // Refresh failover server to update position in parent
            Refresh(true);

            // Refresh management server to update failover server position in parent
            if (managementServer != null)
            {
                // Reorders the management server's list. This can be the source, the target or
                // both.
                managementServer.FailoverServers.Refresh(refreshChildObjects: true);
            }

            // Refresh failover server group to update failover server position in parent
            if (source != null)
            {
                // Reorders the old group's list. The new group is refreshed by the public caller.
                source.FailoverServers.Refresh(refreshChildObjects: true);
            }
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Queries the hardwares on the device server for hardware drivers. 
        /// If the device server is not installed with hardware drivers it will return a empty list. 
        /// </summary>
        /// <returns>An array of <see cref="HardwareDriver"/> , one for each driver.</returns>
        public HardwareDriver[] GetHardwareDrivers()
		{
			// Ensures that the item hasn't been deleted
			ThrowIfDeleted();
			// Checks only deletion, so an unsaved instance still reaches the server call with its
			// Id.
			ThrowIfCheckVersionFail(ServerVersions.v7_0);

			// Each returned object becomes one HardwareDriver. An empty reply gives an empty
			// array.
			VMOWebserviceObject[] queryFailoverServerHardwareDrivers = Repositories.ServerCommunication.QueryFailoverServerHardwareDrivers(Id.ToString());
			List<HardwareDriver> list = new List<HardwareDriver>();
			VMOWebserviceObject[] array = queryFailoverServerHardwareDrivers;
			foreach (var wsObject in array)
			{
				HardwareDriver item = new HardwareDriver(wsObject.Properties);
				list.Add(item);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Refreshes the FailoverServer object without updating collections.
		/// </summary>
		public void Refresh()
        {
            Refresh(false);
        }

        /// <summary>
        /// Same as non-argument version of refresh except it also can update collections. 
        /// </summary>
        /// <param name="updateRelations">If true, the collection objects of this entity will be refreshed.</param>
        public new void Refresh(bool updateRelations)
        {
            ThrowIfNotCreatedOrDeleted();

            // Reloads from the server and overwrites local changes that have not been saved.
            Repository.RefreshObject(this.InternalId, updateRelations, true);
        }

		/// <summary>
		/// Creates the FailoverServer object in the database.
		/// </summary>
		public void Create()
        {
            // No state check, so calling this on an existing object is left to the repository.
            Repository.CreateObject(this);
        }

		/// <summary>
		/// Deletes the FailoverServer object from the database.
		/// </summary>
		public void Delete()
        {
			// Only created, not yet deleted objects can be deleted.
			ThrowIfNotCreatedOrDeleted();
			Repository.DeleteObject(this);
        }

		/// <summary>
		/// Updates the FailoverServer object in the database.
		/// </summary>
		public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        #endregion

    }
}
