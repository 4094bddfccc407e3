using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a recording server.
    /// </summary>
    public sealed partial class RecordingServer : NamedVmoObject, IUpdatable, IDeletable
    {
        #region Private

        /// <summary>
        /// Returns null if the data contract held is not a RecordingServerInfo.
        /// </summary>
        private RecordingServerInfo RecordingServerInfoContract
        {
            get { return DataContract as RecordingServerInfo; }
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets the parent of this object (the object that is the root for this object).
        /// Corresponds to the Management Server role.
        /// </summary>
        public new VmoObject Parent
        {
            get
            {
                // Validates the object state before the parent is handed out.
                CheckObjectState();
                return ParentCollection.ParentInstance;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// Gets the object ID.
        /// </summary>
        public Guid Id
        {
            get
            {
                // An empty id, or one that does not parse as a GUID, is reported as Guid.Empty
                // rather than throwing.
                if (!RecordingServerInfoContract.Id.IsGuid())
                {
                    return Guid.Empty;
                }
                return new Guid(RecordingServerInfoContract.Id);
            }
            internal set
            {
                // The id is stored in uppercase string form.
                RecordingServerInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Gets or sets the recording server description.
        /// </summary>
        public string Description
        {
            get
            {
                return RecordingServerInfoContract.Description;
            }
            set
            {
                RecordingServerInfoContract.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the enabled state.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return RecordingServerInfoContract.Enabled;
            }
            set
            {
                RecordingServerInfoContract.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the host name.
        /// </summary>
        public string HostName
        {
            get
            {
                return RecordingServerInfoContract.HostName;
            }
            set
            {
                RecordingServerInfoContract.HostName = value;
            }
        }

        /// <summary>
        /// Gets or sets the device pack info.
        /// </summary>
        public string DevicePackInfo
        {
            get
            {
                return RecordingServerInfoContract.DevicePackInfo;
            }
            set
            {
                RecordingServerInfoContract.DevicePackInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the multicast setings.
        /// </summary>
        public string MulticastSettings
        {
            get
            {
                return RecordingServerInfoContract.MulticastSettings;
            }
            set
            {
                RecordingServerInfoContract.MulticastSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the time zone name.
        /// </summary>
        /// <value>The time zone name.</value>
        public string TimeZoneName
        {
            get
            {
                return RecordingServerInfoContract.TimeZoneName;
            }
            set
            {
                RecordingServerInfoContract.TimeZoneName = value;
            }
        }

        /// <summary>
        /// Checks whether the Recording server is 64 bit.
        /// </summary>
        /// <value><c>true</c> if this instance is x64; otherwise, <c>false</c>.</value>
        public bool IsX64
        {
            get
            {
                return RecordingServerInfoContract.X64;
            }
        }

        /// <summary>
        /// Gets the last modified time.
        /// </summary>
        /// <value>The last modified.</value>
        public DateTime LastModified
        {
            get
            {
                return RecordingServerInfoContract.LastModified;
            }
        }

        /// <summary>
        /// Gets the recording server information.
        /// </summary>
        public RecordingServerInformation GetInformation()
        {
            // Calls the service on every call. The result is not cached.
            RecordingServerInformationInfo serverInformationInfo = this.GetProxy<RecordingServerClient>().GetRecordingServerInformation(this.Id.ToString());
            return new RecordingServerInformation(serverInformationInfo);
        }

        /// <summary>
        /// Gets the failover options.
        /// </summary>
        /// <value>The failover options.</value>
        public RecordingServerFailoverOptions FailoverOptions
        {
            get
            {
                return RecordingServerInfoContract.FailoverOptions;
            }
        }

        /// <summary>
        /// Gets the scanning.
        /// </summary>
        public RecordingServerScanning Scanning
        {
            get
            {
                return RecordingServerInfoContract.Scanning;
            }
        }

        /// <summary>
        /// Gets the web server.
        /// </summary>
        public RecordingServerWebServer WebServer
        {
            get
            {
                return RecordingServerInfoContract.WebServer;
            }
        }

        /// <summary>
        /// Gets the server tasks collection.
        /// </summary>
        private RecordingServerTaskCollection _serverTasks = null;

        /// <summary>
        /// Gets the server tasks.
        /// </summary>
        public RecordingServerTaskCollection ServerTasks
        {
            get
            {
                // The version is checked on every access, so servers with a major version below 6
                // always throw, even though the collection is created lazily.
                if (GetManagementServerObject().ConnectionContext.ServerVersion.Major < 6)
                {
                    throw new NotSupportedException("Recorder tasks are not supported by this server version.");
                }

                // Created on first access and reused afterwards. The same pattern applies to the
                // other collections below.
                if (_serverTasks == null)
                {
                    _serverTasks = new RecordingServerTaskCollection(this);
                }
                return _serverTasks;
            }
        }

        /// <summary>
        /// Gets the hardware collection.
        /// </summary>
        private HardwareCollection _hardware = null;

        /// <summary>
        /// Gets the hardware.
        /// </summary>
        public HardwareCollection Hardware
        {
            get
            {
                if (_hardware == null)
                {
                    _hardware = new HardwareCollection(this);
                }

                return _hardware;
            }
        }

        /// <summary>
        /// Gets the hardware driver collection.
        /// </summary>
        private HardwareDriverCollection _hardwareDrivers = null;

        /// <summary>
        /// Gets the hardware driver collection.
        /// </summary>
        public HardwareDriverCollection HardwareDrivers
        {
            get
            {
                if (_hardwareDrivers == null)
                {
                    _hardwareDrivers = new HardwareDriverCollection(this);
                }

                return _hardwareDrivers;
            }
        }

        /// <summary>
        /// Gets the local recording storage collection.
        /// </summary>
        private RecordingStorageCollection _recordingStorages = null;

        /// <summary>
        /// Gets the local recording storage.
        /// </summary>
        public RecordingStorageCollection RecordingStorages
        {
            get
            {
                if (_recordingStorages == null)
                {
                    _recordingStorages = new RecordingStorageCollection(this);
                }

                return _recordingStorages;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServer"/> class.
        /// Method called when in configuration mode.
        /// </summary>
        public RecordingServer(VideoOS.Management.Client.ManagementServer managementServer, string name)
        {
            // The name is validated before it is used as the key, so an invalid name never creates
            // a key.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            // Goes through SetParent, which ties the new object to the management server.
            Parent = managementServer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServer"/> class.
        /// Method called when instanciated by the collection.
        /// </summary>
        /// <param name="parentCollection">The parent collection.</param>
        /// <param name="key">The key.</param>
        /// <param name="state">The state.</param>
        internal RecordingServer(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) :
            base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// The Recording server administered will be moved to a new recording server group
        /// </summary>
        /// <param name="newParent">new parent</param>
        public void Move(RecordingServerGroup newParent)
        {
            // A null group is rejected before anything else happens.
            if (newParent == null)
                throw new ArgumentNullException("newParent");
        }

        #endregion

        #region VmoObject API

        /// <summary>
        /// Updates this recording server.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Deletes this recording server.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Allows the specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <param name="identity">The identity.</param>
        public void Allow(RecordingServerPermissionSet permission, string identity)
        {
            // A single identity is wrapped in an array for the base overload. Deny and Revoke do
            // the same.
            Allow(permission, new string[] { identity });
        }

        /// <summary>
        /// Deny a permission
        /// </summary>
        /// <param name="permission">the permission to set</param>
        /// <param name="identity">Identity - a user or role name</param>
        public void Deny(RecordingServerPermissionSet permission, string identity)
        {
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Revoke a permission
        /// </summary>
        /// <param name="permission">the permission to set</param>
        /// <param name="identity">Identity - a user or role name</param>
        public void Revoke(RecordingServerPermissionSet permission, string identity)
        {
            Revoke(permission, new string[] { identity });
        }

        #endregion

        #region Data contract implementation

        /// <summary>
        /// Gets the data contract instance.
        /// </summary>
        /// <returns>A new instance of a data contract. Used by SetDataContract to instantiate the correct data contract on successful load.</returns>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new RecordingServerInfo();
        }

        /// <summary>
        /// Loads the vmo object.
        /// </summary>
        protected override bool LoadVmoObject()
        {
            // Without an id, as for an object built by name in configuration mode, the server is
            // looked up by name. Otherwise it is looked up by id.
            if (string.IsNullOrEmpty(RecordingServerInfoContract.Id))
            {
                return this.SetDataContract(this.GetProxy<RecordingServerClient>().QueryRecordingServerByName(Parent.GetObjectId(), Name));
            }
            else
            {
                return SetDataContract(this.GetProxy<RecordingServerClient>().QueryRecordingServerById(Parent.GetObjectId(), GetObjectId()));
            }
        }

        /// <summary>
        /// Creates the physical object.
        /// </summary>
        protected override void CreateVmoObject()
        {
            // Recording servers cannot be created from this client. Any create attempt throws.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Deletes the physical object.
        /// </summary>
        protected override void DeleteVmoObject()
        {
            // Recording servers cannot be deleted from this client either.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Updates the physical object.
        /// </summary>
        protected override void UpdateVmoObject()
        {
            // The contract returned by the service replaces the local one, so server-side changes
            // such as LastModified become visible.
            SetDataContract(this.GetProxy<RecordingServerClient>().UpdateRecordingServer(RecordingServerInfoContract));
        }

        /// <summary>
        /// Permissions from action id.
        /// </summary>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // CreateFromActionId must return a RecordingServerPermissionSet, otherwise the cast
            // throws.
            return (RecordingServerPermissionSet)RecordingServerPermissionSet.CreateFromActionId(actionId);
        }

        #endregion
    }
}
