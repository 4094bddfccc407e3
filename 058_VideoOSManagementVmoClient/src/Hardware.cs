using System;
using System.Globalization;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	/// <summary>Represents a hardware in the configuration.</summary> 
    [EntityName("Hardware")]
    public class Hardware : VmoObjectGuidBased, IUpdatable, IDeletable
    {
        #region Internal methods

        internal Hardware(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The device list is loaded by LoadDevices on demand, and shares this object's
            // initialized state.
            Devices = new DeviceCollection(LoadDevices, this, isInitialized);
        }

		#endregion

        #region Internal properties

        internal string HardwareDriverId
        {
            get
            {
                return GetPropertyValue<string>("HardwareDriverId");
            }
        }

        internal string RecordingServerId
        {
            get
            {
                return GetPropertyValue<string>("RecordingServerId");
            }
        }

		#endregion        

        #region Public properties

        /// <summary>Name of hardware in list</summary> 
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

		/// <summary>Description</summary>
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

		/// <summary>Enabled</summary>
		public bool Enabled
        {
            get
            {
                return GetPropertyValue<bool>("Enabled");
            }

            set
            {
                this.SetPropertyValue<bool>("Enabled", value);
            }
        }

		/// <summary>Address</summary>
		public string Address
        {
            get
            {
                return GetPropertyValue<string>("Address");
            }

            set
            {
                this.SetPropertyValue<string>("Address", value);
            }
        }

		/// <summary>UserName</summary>
		public string UserName
        {
            get
            {
                return GetPropertyValue<string>("UserName");
            }

            set
            {
                this.SetPropertyValue<string>("UserName", value);
            }
        }

		/// <summary>ProductId</summary>
		public string ProductId
        {
            get
            {
                return GetPropertyValue<string>("ProductId");
            }
        }

		/// <summary>DriverNumber</summary>
		public int DriverNumber
        {
            get
            {
                return GetPropertyValue<int>("DriverNumber");
            }
        }

		#endregion

		#region Public properties (object references)

		/// <summary>
		/// The recording server that this hardware belongs to.
		/// </summary>
		public RecordingServer RecordingServer
        {
            get
            {
                return GetObjectById<RecordingServer>(RecordingServerId);
            }
        }

		#endregion

		#region Public methods
        /// <summary>
        /// Returns the driver version for this specific hardware instance.
        /// </summary>
        public HardwareDriver GetActiveDriver()
        {
            ThrowIfNotCreatedOrDeleted();
            // Both ids come from cached properties, so a driver change shows only after Refresh.
            VMOWebserviceObject wsObj = Repositories.ServerCommunication.QueryActiveHardwareDriver(RecordingServerId, HardwareDriverId);

            return new HardwareDriver(wsObj.Properties);
        }

        /// <summary>
        /// Refreshes/Reloads the Hardware object from the database without updating collections.
        /// </summary>
        public void Refresh()
        {
            Refresh(false);
        }

        /// <summary>
        /// Same as non-argument version of refresh except it also can update collections. 
        /// </summary>
        /// <param name="updateRelations">If true, the collection objects of this entity will be refresed.</param>
        public new void Refresh(bool updateRelations)
        {
            ThrowIfNotCreatedOrDeleted();

            // Reloads from the server and discards any unsaved edits.
            Repository.RefreshObject(this.InternalId, updateRelations, true);
        }

		/// <summary>
		/// Saved to the database server after a call to this method.
		/// </summary>
		public void Update()
        {
            // Saving hardware requires server version 7.0.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

		/// <summary>
		/// Removes the hardware record from the database server after a call to this method.  
		/// This will throw an exception if this object has a related context that still is part 
		/// of the database as well.  An example is that a camera hardware will return with an exception 
		/// if the device network context has not been properly closed first.
		/// </summary>
		public void Delete()
        {
            // Deleting requires server version 10.1. The server refuses while related contexts are
            // still open.
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

		#endregion

		#region Collections

		// List items
		/// <summary>Devices</summary>
		public DeviceCollection Devices { get; private set; }

        // Loading method for Devices
        private Device[] LoadDevices(bool refreshCachedObjects)
        {
            // Children are found by this hardware's Id as parent.
            return Repositories.GetObjectsByParentId<Hardware, Device>(Id, refreshCachedObjects);
        }
		
		/// <summary>
		/// This item does not support Custom Properties
		/// </summary>
		public override bool IsCustomPropertiesSupported
        {
            // Custom properties are always reported as unsupported for hardware.
            get { return false; }
        }

		#endregion

		#region Change Settings

        /// <summary>
        /// Change the server and optionally the storage of a camera with all related devices.
        /// </summary>
        /// <param name="destinationRecordingServerId">Id of the new recording server</param>
        /// <param name="destinationStorageId">Id of the new storage</param>
        /// <param name="ignoreSourceRecordingServer">Ignore errors in source server if the server is down</param>
        /// <returns>Task handler that manages the execution of the operation</returns>
        public MoveHardwareTask MoveToRecordingServer(Guid destinationRecordingServerId, Guid destinationStorageId, bool ignoreSourceRecordingServer)
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            ThrowIfNotCreatedOrDeleted();
            // Runs as a server task. Local RecordingServer stays unchanged until Refresh.
            return MoveHardwareTask.StartNew(this.Repositories, this.Id, destinationRecordingServerId, destinationStorageId, ignoreSourceRecordingServer);
        }

        /// <summary>
        /// Change the password for this instance.  First the password has to be changed on
        /// the hardware itself and then use this call to update the administration infrastructure.
        /// </summary>
        /// <param name="password">the new password</param>
        public ChangeHardwarePasswordTask HardwarePasswordChange(string password)
        {
            ThrowIfCheckVersionFail(ServerVersions.v13_2);
            ThrowIfNotCreatedOrDeleted();

            // A null user name changes only the password and keeps the existing user name.
            return ChangeHardwarePasswordTask.StartNew(this.Repositories, this.Id, null, password);
        }

        /// <summary>
        /// Change the user name and password for this instance.  First the user name and password has to be changed on
        /// the hardware itself and then use this call to update the administration infrastructure.
        /// </summary>
        /// <param name="userName">the new user name</param>
        /// <param name="password">the new password</param>
        public ChangeHardwarePasswordTask HardwareCredentialsChange(string userName, string password)
        {
            // Changing the user name as well needs version 20.1, higher than the password-only
            // task.
            ThrowIfCheckVersionFail(ServerVersions.v20_1);
            ThrowIfNotCreatedOrDeleted();

            return ChangeHardwarePasswordTask.StartNew(this.Repositories, this.Id, userName, password);
        }

        /// <summary>
        /// Change the password for this instance.  First the password has to be changed on
        /// the hardware itself and then use this call to update the administration infrastructure.
        /// </summary>
        /// <param name="password">the new password</param>
        /// <remarks>STREAMING WILL BE INTERRUPTED</remarks>
        public void ChangePassword(string password)
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            ThrowIfNotCreatedOrDeleted();
            // This call is synchronous, unlike the task-based password changes, and it interrupts
            // streaming.
            VmoPropertyCollection serverTaskInput = new VmoPropertyCollection();
            serverTaskInput.Add("Id", this.InternalId);
            serverTaskInput.Add("Password", password);
            ((IServerFunctions)this.Repositories.ServerCommunication).Execute("ChangeHardwarePassword", serverTaskInput);
        }

        /// <summary>
        /// Read out the password from this instance in the administration infrastructure.
        /// </summary>
		/// <returns>password</returns>
		public string ReadPassword()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            ThrowIfNotCreatedOrDeleted();
            VmoPropertyCollection serverTaskInput = new VmoPropertyCollection();
            serverTaskInput.Add("Id", this.InternalId);
            // The first returned object holds the password. An empty reply throws
            // IndexOutOfRangeException.
            return ((IServerFunctions)this.Repositories.ServerCommunication).Execute("ReadHardwarePassword", serverTaskInput)[0].Properties.GetPropertyValue<string>("Password");
        }

        /// <summary>
        /// Copies a new driver from the Management Server to the Recording Server and updates the driver for
        /// the hardware and all child devices. To use it upload the new driver, check the return objects for
        /// possible errors (UPLOAD_VERSION_ERROR and UPLOAD_IO_ERROR), and then call this method.
        /// 
        /// Make sure the current driver is already set as the version 0 so that all roll back data for the hardware 
        /// within the Management Server and the existing driver on disk can be brought back if the update fails.
        /// </summary>
        /// <param name="sessionDataId">The id of the session data that has been returned from the upload driver.</param>
        public UpdateHardwareTask UpdateHardware(long sessionDataId)
        {
            ThrowIfCheckVersionFail(ServerVersions.v13_3);
            ThrowIfNotCreatedOrDeleted();

            // InternalId must be a Guid string. An empty id on an unsaved object would already
            // have been rejected by the state check.
            Guid hardwareId = Guid.Parse(InternalId);
            
            // The session id is sent as invariant digits, for example 42 becomes "42".
            return UpdateHardwareTask.StartNew(this.Repositories, hardwareId, sessionDataId.ToString(CultureInfo.InvariantCulture));
        }
        
		/// <summary>
		/// Starts a firmware upgrade of the hardware from an uploaded file.
		/// </summary>
		/// <param name="fileId">
		/// The id of the file that is uploaded using the
		/// method <see cref="MediaData.UploadFile"/>
		/// </param>
		public FirmwareUpgradeTask HardwareFirmwareUpgrade(string fileId)
        {
            ThrowIfCheckVersionFail(ServerVersions.v21_1);
            ThrowIfNotCreatedOrDeleted();

            // Requires version 21.1. fileId is passed on without checks.
            return FirmwareUpgradeTask.StartNew(this.Repositories, Id, fileId);
        }

        #endregion Change Settings
    }
}
