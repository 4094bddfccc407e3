#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Structure for representing archive storage objects
    /// </summary>
    [EntityName("ArchiveStorage")]
    public class ArchiveStorage : VmoObjectGuidBased, IUpdatable, IDeletable, ICreatable
    {
        /// <summary>
        /// Lazily built from the schedule XML property. PropertiesLoaded sets it back to null, and
        /// ScheduleChanged writes edits back to that property.
        /// </summary>
        private Schedule _archiveSchedule;

        /// <summary>
        /// Creates an unsaved archive under the given recording storage, with frame rate reduction
        /// turned off. Call Create to store it.
        /// </summary>
        public ArchiveStorage(RecordingStorage recordingStorage, string path) : this(recordingStorage.Repositories, recordingStorage.Id.ToString(), recordingStorage.RecordingServerId, path, false)
        {
        }

        public ArchiveStorage(RecordingStorage recordingStorage, string path, bool framerateReductionEnabled)
            : this(recordingStorage.Repositories, recordingStorage.Id.ToString(), recordingStorage.RecordingServerId, path, framerateReductionEnabled)
        {
        }

        /// <summary>
        /// Marked as not initialized with an empty internal id, so it stays client-side until
        /// Create is called.
        /// </summary>
        internal ArchiveStorage(IVmoRepositories repositories, string recordingStorageId, string recordingServerId, string path, bool framerateReductionEnabled)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, false)
        {
            SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNamePath, path);
            SetPropertyValue<bool>(DataModelInformation.ArchiveStorage_PropertyNameFramerateReductionEnabled, framerateReductionEnabled);
            SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameRecordingStorageId, recordingStorageId);
            SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameRecordingServerId, recordingServerId);
            // Seeds an XML string from a default Schedule, so that the ArchiveSchedule getter
            // always has something to parse.
            SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameArchiveSchedule, (new Schedule()).ToXml());
            // Default values. 2880 minutes is 48 hours of retention, MaxSize is 1024 MB, and the
            // target frame rate is 5.
            this.RetainMinutes = 2880;
            this.MaxSize = 1024;
            this.TargetFramerate = 5;
        }

        internal ArchiveStorage(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        #region IUpdatable Members
        public string Name
        {
            get { return GetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameName); }
            set { SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameName, value); }
        }

        public string Description
        {
            get { return GetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameDescription); }
            set { SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameDescription, value); }
        }

        #endregion

        /// <summary>
        /// DateTime indicating when this object was created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.ArchiveStorage_PropertyNameCreatedDate); }
        }

        /// <summary>
        /// DateTime indicating when this object was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.ArchiveStorage_PropertyNameLastModified); }
        }

        /// <summary>
        /// Returns the path to the archive storage for a specific recording storage archives on the Recording Server.
        /// </summary>
        public string Path
        {
            get { return GetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNamePath); }
        }

        /// <summary>
        /// Sets or returns how long the recordings on the archive storage should be kept before they are deleted.
        /// </summary>
        public int RetainMinutes
        {
            get { return GetPropertyValue<int>(DataModelInformation.ArchiveStorage_PropertyNameRetainMinutes); }
            set { SetPropertyValue<int>(DataModelInformation.ArchiveStorage_PropertyNameRetainMinutes, value); }
        }

        /// <summary>
        /// Sets or returns the maximum number of megabytes that the recordings in the archive storages uses on the disk. 
        /// When the size limit is reached, the recordings are moved to the archive storages.
        /// </summary>
        public Int64 MaxSize
        {
            // Uses the literal key "MaxSize" rather than a DataModelInformation constant, so the
            // getter and setter must use the same string.
            get { return GetPropertyValue<Int64>("MaxSize"); }
            set { SetPropertyValue<Int64>("MaxSize", value); }
        }

        /// <summary>
        /// Returns whether this archive storage is the default archive storage.
        /// </summary>
        public bool IsDefault
        {
            get { return GetPropertyValue<bool>(DataModelInformation.ArchiveStorage_PropertyNameIsDefault); }
        }

        /// <summary>
        /// Sets or returns the target framerate to be used when performing framerate reduction on the archive storage.
        /// </summary>
        public double TargetFramerate
        {
            get { return GetPropertyValue<double>(DataModelInformation.ArchiveStorage_PropertyNameTargetFramerate); }
            set { SetPropertyValue<double>(DataModelInformation.ArchiveStorage_PropertyNameTargetFramerate, value); }
        }

        /// <summary>
        /// Fires whenever the cached Schedule is edited. It stores the schedule as XML so that
        /// Update sends the change.
        /// </summary>
        private void ScheduleChanged(object sender, EventArgs e)
        {
            this.SetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameArchiveSchedule, _archiveSchedule.ToXml());
        }

        protected override void PropertiesLoaded()
        {
            // A reload makes any cached schedule stale. Clearing it also drops the handler from
            // the old instance.
            if (_archiveSchedule != null)
                _archiveSchedule.ScheduleChanged -= ScheduleChanged;
            _archiveSchedule = null;
        }

        /// <summary>
        /// Specify the schedule for when the archive storage should be active.
        /// </summary>
        public Schedule ArchiveSchedule
        {
            get
            {
                // The handler is attached only when a new Schedule is created, so each cached
                // instance gets exactly one subscription.
                if (_archiveSchedule == null)
                {
                    // Schedule.FromXml receives the raw property value. A missing or malformed
                    // value is passed on as it is.
                    _archiveSchedule = Schedule.FromXml(GetPropertyValue<string>(DataModelInformation.ArchiveStorage_PropertyNameArchiveSchedule));
                    _archiveSchedule.ScheduleChanged += ScheduleChanged;
                }
                return _archiveSchedule;
            }
        }

        /// <summary>
        /// Returns whether framerate reduction is enabled for the archive.
        /// </summary>
        public bool FramerateReductionEnabled
        {
            get { return GetPropertyValue<bool>(DataModelInformation.ArchiveStorage_PropertyNameFramerateReductionEnabled); }
        }

        /// <summary>
        /// Update storage information over a storage associated with the device
        /// </summary>
        /// <returns>Updated object</returns>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public StorageInformation GetStorageInformation()
        {
            // Queries the server directly and does not use or change the cached properties of this
            // object.
            ThrowIfNotCreatedOrDeleted();

            var objProperties = Repositories.ServerCommunication.GetArchiveStorageInformation(InternalId);
            // Returns null when the server returns no data, rather than returning an empty
            // StorageInformation.
            return objProperties == null ? null : new StorageInformation(objProperties.Properties);
        }

        // Note: this Relation is not likely to be usable, as the RecordingServer table indeed also
        // relates to the ManagementServer, but it is hidden in in the Data Model used by the API throuh a custom property
        // so a SQL Statement made against the DataModel will validate them
        // and a webservice call to retrieve them is also not possible due to that seperation
        internal string RecordingServerId { get { return GetPropertyValue<string>(DataModelInformation.ArchiveStorage_Relation_RecordingServerId); } }
        /// <summary>
        /// Returns the RecordingServer associated with this target object.
        /// </summary>
        public RecordingServer RecordingServer
        {
            get { return GetObjectById<RecordingServer>(RecordingServerId); }
        }

        internal string RecordingStorageId { get { return GetPropertyValue<string>(DataModelInformation.ArchiveStorage_Relation_RecordingStorageId); } }
        /// <summary>
        /// Returns the RecordingStorage associated with this target object.
        /// </summary>
        public RecordingStorage RecordingStorage
        {
            get { return GetObjectById<RecordingStorage>(RecordingStorageId); }
        }

        /// <summary>
        /// Moves the files in the archive storage to a new location. Moving can take a long time, and this 
        /// method will return as soon as the move is scheduled on the recording server. To follow the progress 
        /// of the move operaion, track the MoveArchiveTask object returned from this method.
        /// </summary>
        /// <param name="newPath">The path to move the archive storage to.</param>
        /// <returns>The MoveArchiveTask representing the started move.</returns>
        /// <exception cref="ArgumentException">The path was incorrect.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted.</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="System.UnauthorizedAccessException">Client Access Denied for the specified user.</exception>
        /// <exception cref="VmoServerCommunicationException">Server not accessible.</exception>
        /// <exception cref="VmoActionException">Generic problem with the action request.
        /// If this exception occurs, then the VmoError field will be set to indicate the underlying error</exception>
        public MoveArchiveTask Move(string newPath)
        {
            ThrowIfNotCreatedOrDeleted();

            // Only starts the move and does not wait for it. The returned task is used to track
            // progress.
            MoveArchiveTask task = MoveArchiveTask.StartNew(this.Repositories, Id, newPath);
            // Reloads the properties so that the path and state reflect what the server holds
            // after the move was scheduled.
            Refresh();

            return task;
        }

        /// <summary>
        /// Enables framerate reduction in the archive storage.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        public void EnableFramerateReduction()
        {
            EnableFramerateReduction(true);
        }

        /// <summary>
        /// Disables framerate reduction in the archive storage.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        public void DisableFramerateReduction()
        {
            EnableFramerateReduction(false);
        }

        /// <summary>
        /// Shared by the Enable and Disable methods. It changes the setting on the server right
        /// away, without needing Update, and then reloads the properties.
        /// </summary>
        private void EnableFramerateReduction(bool enable)
        {
            ThrowIfNotCreatedOrDeleted();

            Repositories.ServerCommunication.EnableFramerateReductionArchiveStorage(InternalId, enable);
            Refresh();
        }

        #region ICreatable, IUpdatable, IDeletable
        /// <summary>
        /// Marks the ArchiveStorage as new, this will create it in the VMS database.
        /// </summary>
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Create()
        {
            // Has no created/deleted guard, because the object does not exist on the server yet.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Marks the ArchiveStorage for deletion in the VMS database. Deletion will happen as soon as
        /// the deleted state is detected on the RecordingServer.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            // Only marks the object for deletion. The recording server does the actual removal
            // later.
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Deletes the ArchiveStorage in the VMS database. 
        /// Deletion will mark the ArchiveStorage for deletion and the returned DeleteArchiveTask 
        /// can be used to track the deletion progress.
        /// </summary>
        /// <param name="deleteIfOffline">If the RecordingServer, which
        /// hosts the ArchiveStorage, is offline, delete will normally fail.
        /// By specifing this parameter to true, the ArchiveStorage will instead be deleted
        /// from the VMS configuration. This can leave wasted disk space on disk.</param>
        /// <returns>The task responsible for deleting id.</returns>
        /// <exception cref="System.UnauthorizedAccessException">Client Access Denied for the specified user.</exception>
        /// <exception cref="ArgumentException">If the specified ArchiveStorage does not exist.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted.</exception>
        /// <exception cref="VmoServerCommunicationException">Server not accessible.</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="VmoActionException">Generic problem with the action request.
        /// If this exception occurs, then the VmoError field will be set to indicate the underlying error</exception>
        public DeleteArchiveTask Delete(bool deleteIfOffline)
        {
            this.ThrowIfNotCreatedOrDeleted();
            // Unlike Delete(), this starts a server task and does not use the repository delete
            // path.
            return DeleteArchiveTask.StartNew(this.Repositories, this.Id, deleteIfOffline);
        }

        /// <summary>
        /// Refreshes this object with the most recent values from ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            // Uses the same two false flags as the other Refresh methods in these files.
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Saves properties to the ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            // Sends the locally set property values to the management server.
            Repository.UpdateObject(this);
        }
        #endregion
    }

    /// <summary>
    /// Typesafe collection of ArchiveStorage objects
    /// </summary>
    public class ArchiveStorageCollection : VmoObjectGuidBasedCollection<ArchiveStorage>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadMethod">The method, which can return an array of actual data in the collection</param>
        /// <param name="parent">Referenced parent object</param>
        /// <param name="isInitialized">True if the collection is initialized with the information about contents 
        /// (count and id's) from the server</param>
        internal ArchiveStorageCollection(VmoCollection<ArchiveStorage>.LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(new Func<bool, ArchiveStorage[]>(loadMethod), parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// Structure for representing RecordingStorage objects
    /// </summary>
    [EntityName("RecordingStorage")]
    public class RecordingStorage : VmoObjectGuidBased, IUpdatable, IDeletable, ICreatable
    {
        /// <summary>
        /// Builds an unsaved recording storage on the given server. It is stored only when Create
        /// is called.
        /// </summary>
        public RecordingStorage(RecordingServer recordingServer, string path)
            : this(recordingServer.Repositories, new VmoPropertyCollection(), recordingServer.Id, path)
        {
        }

        internal RecordingStorage(VmoPropertyCollection properties, RecordingServer recordingServer, string path)
            : this(recordingServer.Repositories, properties, recordingServer.Id, path)
        {
        }

        internal RecordingStorage(IVmoRepositories repositories, Guid recordingServerId, string path)
            : this(repositories, new VmoPropertyCollection(), recordingServerId, path)
        {
        }

        /// <summary>
        /// Sets the path and the owning server id, then applies the defaults: 1440 minutes (24
        /// hours) of retention and a MaxSize of 1024 MB.
        /// </summary>
        internal RecordingStorage(IVmoRepositories repositories, VmoPropertyCollection objectProperties, Guid recordingServerId, string path)
            : this(string.Empty, objectProperties, new VmoRelationCollection(), repositories, false)
        {
            SetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNamePath, path);
            // The server id is stored as a string relation property. RecordingServerId reads it
            // back.
            SetPropertyValue<string>(DataModelInformation.RecordingStorage_Relation_RecordingServerId, recordingServerId.ToString());
            this.RetainMinutes = 1440;
            this.MaxSize = 1024;
        }

        internal RecordingStorage(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Every constructor path ends here, so ArchiveStorages is never null. Its contents are
            // loaded on demand through LoadArchiveStorage.
            ArchiveStorages = new ArchiveStorageCollection(LoadArchiveStorage, this, isInitialized);
        }

        #region IUpdatable Members

        public string Name
        {
            get { return GetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNameName); }
            set { SetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNameName, value); }
        }

        public string Description
        {
            get { return GetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNameDescription); }
            set { SetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNameDescription, value); }
        }

        #endregion

        /// <summary>
        /// DateTime indicating when this object was created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.RecordingStorage_PropertyNameCreatedDate); }
        }

        /// <summary>
        /// DateTime indicating when this object was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.RecordingStorage_PropertyNameLastModified); }
        }

        /// <summary>
        /// Returns the path to the recording storage on the Recording Server.
        /// </summary>
        public string Path
        {
            get { return GetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNamePath); }
        }

        /// <summary>
        /// Sets or returns how long the recordings on the recording storage should be kept on the recording storage before they are deleted.
        /// </summary>
        public int RetainMinutes
        {
            get { return GetPropertyValue<int>(DataModelInformation.RecordingStorage_PropertyNameRetainMinutes); }
            set { SetPropertyValue<int>(DataModelInformation.RecordingStorage_PropertyNameRetainMinutes, value); }
        }

        /// <summary>
        /// Sets or returns the maximum number of megabytes that the recordings in the recording storages uses on the disk. 
        /// When the size limit is reached,the recordings are moved to the archive storages.
        /// </summary>
        public Int64 MaxSize
        {
            get { return GetPropertyValue<Int64>("MaxSize"); }
            set { SetPropertyValue<Int64>("MaxSize", value); }
        }

        /// <summary>
        /// Returns whether this recording storage is the default recording storage.
        /// </summary>
        public bool IsDefault
        {
            // Uses the literal key "IsDefault" instead of a DataModelInformation constant.
            get { return GetPropertyValue<bool>("IsDefault"); }
        }

        /// <summary>
        /// Sets or returns whether or not signing is enabled on the recording storage.
        /// </summary>
        public bool Signing
        {
            get { return GetPropertyValue<bool>(DataModelInformation.RecordingStorage_PropertyNameSigning); }
            set { SetPropertyValue<bool>(DataModelInformation.RecordingStorage_PropertyNameSigning, value); }
        }  
        
        /// <summary>
        /// Returns the encryption method used by the recording storage. To set the encryption method use StorageAndDashboardConfigurationUpdater.SetEncryptionMethod().
        /// </summary>
        public StorageEncryptionMethod Encryption
        {
            // Read-only here. The encryption method is changed through the encryption methods
            // below, which start server tasks.
            get { return GetPropertyValue<StorageEncryptionMethod>("EncryptionMethod"); }
        }

        // Note: this Relation is not likely to be usable, as the RecordingServer table indeed also
        // relates to the ManagementServer, but it is hidden in in the Data Model used by the API throuh a custom property
        // so a SQL Statement made against the DataModel will validate them
        // and a webservice call to retrieve them is also not possible due to that seperation
        internal string RecordingServerId { get { return GetPropertyValue<string>(DataModelInformation.RecordingStorage_Relation_RecordingServerId); } }
        /// <summary>
        /// Returns the RecordingServer associated with this target object.
        /// </summary>
        public RecordingServer RecordingServer
        {
            get { return GetObjectById<RecordingServer>(RecordingServerId); }
        }

        /// <summary>
        /// Moves the files in the recording storage to a new location. Moving can take a long time, and this 
        /// method will return as soon as the move is scheduled on the recording server. To follow the progress 
        /// of the move operaion, track the MoveArchiveTask object returned from this method.
        /// </summary>
        /// <param name="newPath">The path to move the recording storage to.</param>
        /// <returns>The MoveArchiveTask representing the started move.</returns>
        /// <exception cref="ArgumentException">The path was incorrect.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted.</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="System.UnauthorizedAccessException">Client Access Denied for the specified user.</exception>
        /// <exception cref="VmoServerCommunicationException">Server not accessible.</exception>
        /// <exception cref="VmoActionException">Generic problem with the action request.
        /// If this exception occurs, then the VmoError field will be set to indicate the underlying error</exception>
        public MoveStorageTask Move(string newPath)
        {
            ThrowIfNotCreatedOrDeleted();

            MoveStorageTask task = MoveStorageTask.StartNew(Repositories, Id, newPath);
            // Reloads the properties once the move is scheduled. The move itself keeps running on
            // the server.
            Refresh();

            return task;
        }

        /// <summary>
        /// Update storage information over a storage associated with the device
        /// </summary>
        /// <returns>Updated object</returns>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public StorageInformation GetStorageInformation()
        {
            ThrowIfNotCreatedOrDeleted();

            var objProperties = Repositories.ServerCommunication.GetRecordingStorageInformation(InternalId);
            return objProperties == null ? null : new StorageInformation(objProperties.Properties);
        }

        /// <summary>
        /// Verifies if password is correct for encryption on the recording storage.
        /// </summary>
        /// <param name="password">The encryption password.</param>
        public bool ValidateEncryptionPassword(String password)
        {
            ThrowIfNotCreatedOrDeleted();

            // Makes a server round trip only. The properties of this object are not changed.
            return Repositories.ServerCommunication.ValidateEncryptionPasswordRecordingStorage(InternalId, password);
        }

        /// <summary>
        /// Set recording storage as default.
        /// </summary>
        public void SetAsDefault()
        {
            ThrowIfNotCreatedOrDeleted();

            // Changes the default on the server right away. The Refresh call then updates
            // IsDefault locally.
            Repositories.ServerCommunication.SetRecordingStorageAsDefault(InternalId);
            Refresh();
        }

        /// <summary>
        /// Enables encryption on a recording storage without deletion of already existing recordings. Consider calling ValidateEncryptionPassword before calling this method.
        /// </summary>
        /// <param name="encryptionMethod">Encryption method. Consider using MD5 for a low encryption and AES 256 for strong encryption.</param>
        /// <param name="password">The password for accessing encrypted media database. Should at least contain 8 character. General password requirement rules apply to this information, e.g. must it be possible in the local language to enter the characters.</param>
        /// <returns>The two tasks 'Setting encryption method' and 'Setting encryption password' on recording servers are returned. You can track the tasks progress with given properties.</returns>
        /// <exception cref="ArgumentException">If there is a problem with the password.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        /// <exception cref="UnauthorizedAccessException">The login used is not granted to perform wanted operations on the recording storage.</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        public AsyncTask[] EnableEncryption(StorageEncryptionMethod encryptionMethod, string password)
        {
            ThrowIfNotCreatedOrDeleted();

            // Both None and the enum's zero value mean "no encryption". Enabling requires a real
            // method, otherwise ArgumentException is thrown.
            if (encryptionMethod == StorageEncryptionMethod.None || encryptionMethod == default(StorageEncryptionMethod))
            {
                throw new ArgumentException(VmoResources.VMO60092, "encryptionMethod");
            }

            // The server may return several tasks. Only the method and password task types are
            // wrapped, and any other type is skipped.
            VMOWebserviceObject[] tasks = Repositories.ServerCommunication.EnableRecordingStorageEncryption(InternalId, encryptionMethod, password);
            // Reloads before the tasks are wrapped, so that Encryption reflects the server state
            // after the request.
            Refresh();
            List<AsyncTask> resultTasks = new List<AsyncTask>();

            foreach (VMOWebserviceObject asyncTaskType in tasks)
            {
                // Matches on the exact runtime Type, so a subclass of either task type would not
                // match.
                if (asyncTaskType.Type == typeof(SetEncryptionMethodTask))
                {
                    SetEncryptionMethodTask task = new SetEncryptionMethodTask(asyncTaskType.Id, asyncTaskType.Properties, Repositories);
                    resultTasks.Add(task);
                }
                else if (asyncTaskType.Type == typeof(SetEncryptionPasswordTask))
                {
                    SetEncryptionPasswordTask task = new SetEncryptionPasswordTask(asyncTaskType.Id, asyncTaskType.Properties, Repositories);
                    resultTasks.Add(task);
                }
            }
            // The result can hold fewer than two tasks if the server returns fewer, or returns
            // other types.
            return resultTasks.ToArray();
        }

        /// <summary>
        /// Disables encryption on the recording storage.
        /// </summary>
        /// <param name="password">Password verification.</param>
        /// <returns>The two tasks 'Disable encryption method' and 'Disable encryption password' on recording servers are returned. You can track the tasks progress with given properties.</returns>
        /// <exception cref="ArgumentException">If there is a problem with the password final step.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        /// <exception cref="UnauthorizedAccessException">The login used is not granted to perform wanted operations on the recording storage.</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        public AsyncTask[] DisableEncryption(string password)
        {
            ThrowIfNotCreatedOrDeleted();

            // Returns the same task types as enabling, and they are wrapped the same way.
            VMOWebserviceObject[] tasks = Repositories.ServerCommunication.DisableRecordingStorageEncryption(InternalId, password);
            Refresh();
            List<AsyncTask> resultTasks = new List<AsyncTask>();

            foreach (VMOWebserviceObject asyncTaskType in tasks)
            {
                if (asyncTaskType.Type == typeof(SetEncryptionMethodTask))
                {
                    SetEncryptionMethodTask task = new SetEncryptionMethodTask(asyncTaskType.Id, asyncTaskType.Properties, Repositories);
                    resultTasks.Add(task);
                }
                else if (asyncTaskType.Type == typeof(SetEncryptionPasswordTask))
                {
                    SetEncryptionPasswordTask task = new SetEncryptionPasswordTask(asyncTaskType.Id, asyncTaskType.Properties, Repositories);
                    resultTasks.Add(task);
                }
            }
            return resultTasks.ToArray();
        }

        /// <summary>
        /// Change the encryption method in the recording storage. Consider calling ValidateEncryptionPassword before calling this method.
        /// </summary>
        /// <param name="encryptionMethod">Encryption method. Consider using MD5 for a low encryption and AES 256 for strong encryption.</param>
        /// <param name="password">The password for accessing encrypted storage. Should at least contain 8 character.</param>
        /// <returns>The task output is 'Setting encryption method' on recording servers. You can track the tasks progress with given properties.</returns>
        /// <exception cref="ArgumentException">If there is a problem with the password final step.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        /// <exception cref="UnauthorizedAccessException">The login used is not granted to perform wanted operations on the recording storage.</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        public SetEncryptionMethodTask ChangeEncryptionMethod(StorageEncryptionMethod encryptionMethod, string password)
        {
            ThrowIfNotCreatedOrDeleted();
            // Applies the same rule as EnableEncryption: a real method is required.
            if (encryptionMethod == StorageEncryptionMethod.None || encryptionMethod == default(StorageEncryptionMethod))
            {
                throw new ArgumentException(VmoResources.VMO60092, "encryptionMethod");
            }

            // new Guid throws FormatException if InternalId is not GUID text.
            var id = new Guid(InternalId);
            var task = SetEncryptionMethodTask.StartNew(this.Repositories, id, encryptionMethod, password);
            Refresh();

            return task;
        }

        /// <summary>
        /// Change the encryption password in the recording storage.
        /// </summary>
        /// <param name="oldPassword">The old encryption password.</param>
        /// <param name="newPassword">The new encryption password. Should at least contain 8 character.</param>
        /// <returns>The task output is 'Setting encryption password' on recording servers. You can track the tasks progress with given properties.</returns>
        /// <exception cref="ArgumentException">If there is a problem with the password final step.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        /// <exception cref="UnauthorizedAccessException">The login used is not granted to perform wanted operations on the recording storage.</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        public SetEncryptionPasswordTask ChangeEncryptionPassword(string oldPassword, string newPassword)
        {
            ThrowIfNotCreatedOrDeleted();

            // InternalId must be GUID text here as well, or the Guid constructor throws.
            SetEncryptionPasswordTask task = SetEncryptionPasswordTask.StartNew(this.Repositories, new Guid(InternalId), oldPassword, newPassword);
            Refresh();

            return task;
        }

        /// <summary>
        /// Marks the RecordingStorage as new, this will create it in the VMS database.
        /// </summary>
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Create()
        {
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Marks the RecordingStorage for deletion in the VMS database. Deletion will happen as soon as
        /// the deleted state is detected on the RecordingServer.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Deletes the RecordingStorage in the VMS database. 
        /// Deletion will mark the Device for deletion and the returned DeleteStorageTask 
        /// can be used to track the deletion progress.
        /// </summary>
        /// <param name="deleteIfOffline">If the RecordingServer, which
        /// hosts the RecordingStorage, is offline, delete will normally fail.
        /// By specifing this parameter to true, the RecordingServer will instead be deleted
        /// from the VMS configuration. This can leave wasted disk space on disk.</param>
        /// <returns>The task responsible for deleting id.</returns>
        /// <exception cref="System.UnauthorizedAccessException">Client Access Denied for the specified user.</exception>
        /// <exception cref="ArgumentException">If the specified RecordingStorage does not exist.</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted.</exception>
        /// <exception cref="VmoServerCommunicationException">Server not accessible.</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="VmoActionException">Generic problem with the action request.
        /// If this exception occurs, then the VmoError field will be set to indicate the underlying error</exception>
        public DeleteStorageTask Delete(bool deleteIfOffline)
        {
            ThrowIfNotCreatedOrDeleted();
            return DeleteStorageTask.StartNew(this.Repositories, this.Id, deleteIfOffline);
        }

        /// <summary>
        /// Refreshes this object with the most recent values from ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Saves properties to the ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Return a list of devices using the recording storage.
        /// </summary>
        /// <returns>list of devices</returns>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        /// <exception cref="VmoVersionNotSupportedException">This function is not available in VMS versions before 7.0</exception>
        public Device[] GetDevicesUsingStorage()
        {
            ThrowIfNotCreatedOrDeleted();
            // Not supported on servers older than 7.0. Those throw
            // VmoVersionNotSupportedException.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);

            // Returns devices whose parent relation is this storage. It reads through the cache,
            // with no forced refresh.
            return Repositories.GetObjectsByParentId<RecordingStorage, Device>(Id, false);
        }
        #region caching of child objects(archive storage)
        /// <summary>
        /// Returns a collection of archive storages
        /// </summary>
        /// <value>The archive storages.</value>
        public ArchiveStorageCollection ArchiveStorages { get; private set; }

        /// <summary>
        /// The load callback for ArchiveStorages. The flag decides whether cached archive objects
        /// are fetched again.
        /// </summary>
        private ArchiveStorage[] LoadArchiveStorage(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<RecordingStorage, ArchiveStorage>(Id, refreshCachedObjects);
        }
        #endregion
    }

    /// <summary>
    /// Typesafe collection of RecordingStorage objects
    /// </summary>
    public class RecordingStorageCollection : VmoObjectGuidBasedCollection<RecordingStorage>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadMethod">The method, which can return an array of actual data in the collection</param>
        /// <param name="parent">Referenced parent object</param>
        /// <param name="isInitialized">True if the collection is initialized with the information about contents 
        /// (count and id's) from the server</param>
        internal RecordingStorageCollection(VmoCollection<RecordingStorage>.LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(new Func<bool, RecordingStorage[]>(loadMethod), parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// Structure for storage information
    /// </summary>
    [EntityName("StorageInformation")]
    public sealed class StorageInformation
    {
        /// <summary>
        /// These sizes are read without checking the key exists, unlike the optional values read
        /// further down.
        /// </summary>
        public Int64 AvailableSpace { get; private set; }
        public Int64 UsedSpace { get; private set; }
        public Int64 LockedUsedSpace { get; private set; }
        public DateTimeOffset LastUpdated { get; private set; }
        public TableContainsAnyData AnyTablesWithData { get; private set; }

        /// <summary>
        /// Check whether storage is currently accessible
        /// </summary>
        public bool IsAvailable { get; private set; }
        /// <summary>
        /// Check whether storage is currently mounted
        /// </summary>
        public bool IsMounted { get; private set; }


        internal StorageInformation(VmoPropertyCollection objectProperties)
        {
            AvailableSpace = objectProperties.GetPropertyValue<Int64>(DataModelInformation.RecordingStorage_PropertyNameAvailableSpace);
            UsedSpace = objectProperties.GetPropertyValue<Int64>(DataModelInformation.RecordingStorage_PropertyNameUsedSpace);
            LockedUsedSpace = objectProperties.GetPropertyValue<Int64>(DataModelInformation.RecordingStorage_PropertyNameLockedUsedSpace);
            // Older servers may not send this key. Its absence is reported as Unknown, not as
            // empty.
            if (objectProperties.ContainsKey(DataModelInformation.RecordingStorage_PropertyNameAnyTablesWithData))
                AnyTablesWithData = objectProperties.GetPropertyValue<TableContainsAnyData>(DataModelInformation.RecordingStorage_PropertyNameAnyTablesWithData);
            else
                AnyTablesWithData = TableContainsAnyData.Unknown;
            DateTimeOffset scriptStartTimeOffset;
            // Expects ISO 8601 round-trip ("o") text, such as a timestamp with a +00:00 offset. If
            // parsing fails, LastUpdated keeps its default value.
            if (DateTimeOffset.TryParseExact(objectProperties.GetPropertyValue<string>(DataModelInformation.RecordingStorage_PropertyNameLastUpdated), "o", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out scriptStartTimeOffset))
                LastUpdated = scriptStartTimeOffset;
            // When the key is missing, the storage is treated as available, so that older servers
            // that lack the key still work.
            if (objectProperties.ContainsKey(DataModelInformation.RecordingStorage_PropertyNameIsAvailable))
                IsAvailable = objectProperties.GetPropertyValue<bool>(DataModelInformation.RecordingStorage_PropertyNameIsAvailable);
            else
                IsAvailable = true;	//for backwards capability     
            // When the key is missing, the storage is treated as mounted, for the same reason.
            if (objectProperties.ContainsKey(DataModelInformation.RecordingStorage_PropertyNameIsMounted))
                IsMounted = objectProperties.GetPropertyValue<bool>(DataModelInformation.RecordingStorage_PropertyNameIsMounted);
            else
                IsMounted = true;     //for backwards capability  

        }
    }

    /// <summary>
    /// A system monitor dashboard entry. Every operation requires a server at version 10.0 or
    /// later.
    /// </summary>
    [EntityName("SystemDashboardConfiguration")]
    public class SystemDashboardConfiguration : VmoObjectIntBased, ICreatable, IUpdatable, IDeletable
    {

        #region Public properties
        /// <summary>
        /// Gets or sets the id of the entry in the Processor Usage and Client Users dashboard.
        /// </summary>
        /// <value>The id.</value>
        public int DashboardId
        {
            get
            {
                return ObjectProperties.GetPropertyValue<int>(DataModelInformation.SystemDashboardConfiguration_PropertyNameDashboardId);
            }
            set
            {
                ObjectProperties.SetPropertyValue<int>(DataModelInformation.SystemDashboardConfiguration_PropertyNameDashboardId, value);
            }
        }

        /// <summary>
        /// Gets or sets the list of event types ids.
        /// </summary>
        /// <value>The events types.</value>
        public IList<int> EventTypes
        {
            get
            {
                string rawString = ObjectProperties.GetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameEventTypes);

                // A missing property gives null. An empty string gives an empty list.
                if (rawString == null)
                {
                    return null;
                }

                // Stored as integers separated by semicolons, with a trailing semicolon, such as
                // "3;7;". Empty or non-numeric parts are skipped without error.
                string[] splitString = rawString.Split(new char[] { ';'});
                List<int> eventTypes = new List<int>();

                foreach (string part in splitString)
                {
                    int typeId;
                    if (!string.IsNullOrEmpty(part) && int.TryParse(part, out typeId))
                    {
                        eventTypes.Add(typeId);
                    }
                }

                return eventTypes;
            }
            set
            {
                // Null is rejected. Assign an empty list to clear the event types, which stores
                // "".
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                string setString = string.Empty;

                foreach (int eventType in value)
                {
                    // Writes each id followed by ";", so [3,7] becomes "3;7;". The getter reads
                    // this form back.
                    setString += eventType.ToString() + ";";
                }

                ObjectProperties.SetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameEventTypes, setString);
            }
        }

        /// <summary>
        /// Gets or sets the type id of the state source.
        /// </summary>
        /// <value>The type.</value>
        public string StateSourceType
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameStateSourceType);
            }
            set
            {
                ObjectProperties.SetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameStateSourceType, value);
            }
        }

        /// <summary>
        /// Gets or sets the name the entry in the Processor Usage and Client Users dashboard.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameName);
            }
            set
            {
                ObjectProperties.SetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameName, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the id of the state source.
        /// </summary>
        /// <value>The unique id.</value>
        public string SingleStateSourceId
        {
            get
            {
                return ObjectProperties.GetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameSingleStateSourceId);
            }
            set
            {
                ObjectProperties.SetPropertyValue<string>(DataModelInformation.SystemDashboardConfiguration_PropertyNameSingleStateSourceId, value);
            }
        }

        /// <summary>
        /// Gets or sets position of the entry in the Processor Usage and Client Users dashboard.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        {
            get
            {
                return ObjectProperties.GetPropertyValue<int>(DataModelInformation.SystemDashboardConfiguration_PropertyNamePosition);
            }
            set
            {
                ObjectProperties.SetPropertyValue<int>(DataModelInformation.SystemDashboardConfiguration_PropertyNamePosition, value);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDashboardConfiguration"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="dashboardId">The dashboard id.</param>
        /// <param name="repositories">The repositories.</param>
        internal SystemDashboardConfiguration(string internalId, int dashboardId, IVmoRepositories repositories)
            : this(internalId, dashboardId, new VmoPropertyCollection(), repositories, true)
        {
            // Checked after the chained constructor runs, so an invalid dashboardId fails first.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDashboardConfiguration"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="objectProperties">The object properties.</param>
        /// <param name="relations">The relations.</param>
        /// <param name="repositories">The repositories.</param>
        /// <param name="isInitialized">if set to <c>true</c> the configuration is initialized.</param>
        internal SystemDashboardConfiguration(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDashboardConfiguration"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="dashboardId">The dashboard id.</param>
        /// <param name="objectProperties">The object properties.</param>
        /// <param name="repositories">The repositories.</param>
        /// <param name="isCreated">if set to <c>true</c> the dashboard is created.</param>
        internal SystemDashboardConfiguration(string internalId, int dashboardId, VmoPropertyCollection objectProperties, IVmoRepositories repositories, bool isCreated)
            : base(internalId, objectProperties, new VmoRelationCollection(), repositories, isCreated)
        {
            // Zero and negative ids are rejected. Ids start at 1.
            if (dashboardId < 1)
            {
                throw new ArgumentException("The parameter should be positive", "dashboardId");
            }
            ObjectProperties.SetPropertyValue<int>(DataModelInformation.SystemDashboardConfiguration_PropertyNameDashboardId, dashboardId);
            // The same value is also written to the generic "Id" key, so this int-keyed object is
            // identified by its dashboard id.
            ObjectProperties.SetPropertyValue<int>("Id", dashboardId);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SystemDashboardConfiguration"/> class.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="id">The id.</param>
        /// <param name="dashboardId">The dashboard id.</param>
        public SystemDashboardConfiguration(ManagementServer managementServer, System.Guid id, int dashboardId) 
            : this(id.ToString(), dashboardId, new VmoPropertyCollection(), managementServer.Repositories, true)
        {
            // This check runs after the chained constructor, so an invalid dashboardId raises its
            // error before an empty id is noticed.
            if (id == System.Guid.Empty) // check if input is set
            {
                throw new ArgumentException("The parameter cannot be an empty guid", "id");
            }
        }
        #endregion

        #region VmoObjectGuidBased Methods
        /// <summary>
        /// Refreshes this object.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        /// <exception cref="VmoVersionNotSupportedException">This property is not available in VMS versions before 10.0</exception>
        
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.RefreshObject(InternalId, false, false);
        }
        #endregion
        #region ICreatable, IUpdatable, IDeletable Members
        /// <summary>
        /// Marks the SystemDashboardConfiguration as new, this will create it in the VMS database.
        /// </summary>
        /// <exception cref="VmoVersionNotSupportedException">This property is not available in VMS versions before 10.0</exception>
        public void Create()
        {
            // Only the version is checked, because the object does not exist yet.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.CreateObject(this);
        }
        /// <summary>
        /// Saves properties to the ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        /// <exception cref="VmoVersionNotSupportedException">This property is not available in VMS versions before 10.0</exception>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Marks the SystemDashboardConfiguration for deletion in the VMS database.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.DeleteObject(this);
        }
        #endregion
    }

    /// <summary>
    /// Typesafe collection of SystemDashboardConfiguration objects
    /// </summary>
    public sealed class SystemDashboardConfigurationCollection : VmoObjectIntBasedCollection<SystemDashboardConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDashboardConfigurationCollection"/> class.
        /// </summary>
        /// <param name="loadMethod">The load method.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="isInitialized">if set to <c>true</c> the SystemDashboardConfigurationCollection is initialized.</param>
        internal SystemDashboardConfigurationCollection(VmoCollection<SystemDashboardConfiguration>.LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(new Func<bool, SystemDashboardConfiguration[]>(loadMethod), parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// A read-only view of a monitor state source. Refresh fetches it from the server by id, not
    /// through the repository.
    /// </summary>
    [EntityName("SystemMonitorStateSource")]
    public class SystemMonitorStateSource : VmoObjectGuidBased
    {
        /// <summary>
        /// Gets the name of the state source.
        /// </summary>
        public string Name
        {
            get { return ObjectProperties.GetPropertyValue<string>(DataModelInformation.SystemMonitorStateSource_PropertyNameName); }
            set { ObjectProperties.SetPropertyValue<string>(DataModelInformation.SystemMonitorStateSource_PropertyNameName, value); }
        }

        public SystemMonitorStateSource(ManagementServer managementServer) : this(
            managementServer.Repositories)
        {
        }

        internal SystemMonitorStateSource(IVmoRepositories repositories) : this(
            string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }
        
        internal SystemMonitorStateSource(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();

            // Looks up the single id. Of the results, only the first is used.
            var webServiceResult = Repositories.ServerCommunication.QuerySystemMonitorStateSourcesByIds(new string[] { this.Id.ToString() });
            if (webServiceResult == null || webServiceResult.Length == 0)
            {
                // An empty or null result means the source can no longer be found.
                throw new VmoException(VmoResources.VMO65004);
            }

            // Replaces the whole property collection instead of merging into it.
            ObjectProperties = webServiceResult[0].Properties;
        }
    }
}
