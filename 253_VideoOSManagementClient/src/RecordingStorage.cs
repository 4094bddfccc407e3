using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
	/// <summary>
    /// Recording recordingStorage.
	/// </summary>
    public sealed partial class RecordingStorage : StorageBase, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        /// <summary>
        /// Created lazily on first access to ArchiveStorages.
        /// </summary>
        private ArchiveStorageCollection _archiveStorages;
        private CustomPropertyCollection _customProperties;

        #region RecordingStorageInfo accessors
        /// <summary>
        /// Null if the data contract is not a RecordingStorageInfo, so every property below would
        /// then throw NullReferenceException.
        /// </summary>
        private Proxy.RecordingStorageInfo RecordingStorageInfoContract
        {
            get { return DataContract as Proxy.RecordingStorageInfo; }
        }
        #endregion

        #region instance properties
        /// <summary>
        /// Get or set the parent recording server.
        /// </summary>
        public RecordingServer Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as RecordingServer;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// Get id of recordingStorage.
        /// </summary>
        public Guid Id
        {
            get
            {
                // A missing or non-GUID id reads as Guid.Empty instead of throwing.
                return RecordingStorageInfoContract.Id.IsGuid() ? new Guid((RecordingStorageInfoContract.Id)) : Guid.Empty;
            }
            internal set
            {
                // Stored upper-case so the id string compared with the server keeps a single form.
                RecordingStorageInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Description of recordingStorage.
        /// </summary>
        public string Description
        {
            get { return RecordingStorageInfoContract.Description; }
            set { RecordingStorageInfoContract.Description = value; }
        }

        public override string Path
        {
            get
            {
                return RecordingStorageInfoContract.Path;
            }
            set
            {
                // The path can only be set before the storage exists on the server; afterwards it
                // changes through Move.
                if (State != VmoObjectState.Pending && State != VmoObjectState.Creating)
                    throw new PropertyReadOnlyException("path");
                RecordingStorageInfoContract.Path = value;
            }
        }

        public override int RetainMinutes
        {
            get
            {
                return RecordingStorageInfoContract.RecordingStorageOptions.RetainMinutes;
            }
            set
            {
                RecordingStorageInfoContract.RecordingStorageOptions.RetainMinutes = value;
            }
        }

        public override long MaxSize
        {
            get
            {
                return RecordingStorageInfoContract.RecordingStorageOptions.MaxSize;
            }
            set
            {
                RecordingStorageInfoContract.RecordingStorageOptions.MaxSize = value;
            }
        }

        /// <summary>
        /// Get whether recordingStorage is default recordingStorage.
        /// </summary>
        public bool IsDefault
        {
            get { return RecordingStorageInfoContract.IsDefault; }
        }

        /// <summary>
        /// Get or set whether recordingStorage files is signed.
        /// </summary>
        public bool Signing
        {
            get { return RecordingStorageInfoContract.RecordingStorageOptions.Signing; }
            set { RecordingStorageInfoContract.RecordingStorageOptions.Signing = value; }
        }

        /// <summary>
        /// Get or set whether recordingStorage files is encrypted and how.
        /// </summary>
        /// <remarks>
        /// This property refers to the EncryptionMethod enumeration in the API, which has these
        /// values:
        /// 
        /// --- NONE: Recording storage files are not encrypted.
        /// --- SIMPLE: Recording storage files are encrypted using simple encryption.
        /// --- STRONG: Recording storage files are encrypted using strong encryption.
        /// 
        /// Changing this property's value will trigger the recording server to check if a tasks
        /// to set the encryption method and set the encryption password need to be executed to 
        /// ensure that recording storage files are encrypted according to the settings in the
        /// Management Server database. Any changes to the encryption method or password requires
        /// that the recording server knows the password to make the change, so the recording
        /// server may have to request the password from the user.
        /// </remarks>
        public EncryptionMethod Encryption
        {
            get { return (EncryptionMethod)RecordingStorageInfoContract.RecordingStorageOptions.Encryption; }
            set { RecordingStorageInfoContract.RecordingStorageOptions.Encryption = (Proxy.EncryptionMethod)value; }
        }

        /// <summary>
        /// Get created date of recordingStorage.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return RecordingStorageInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Get last modified date of recordingStorage.
        /// </summary>
        public DateTime LastModified
        {
            get { return RecordingStorageInfoContract.LastModified; }
        }

        /// <summary>
        /// Always calls the server; the result is not cached.
        /// </summary>
        public StorageInformation GetInformation()
        {
            Server.StorageInformationInfo storageInfo = GetProxy<Proxy.MediaStorageClient>().GetRecordingStorageInformation(Id.ToString());
            return new StorageInformation(storageInfo);
        }

        /// <summary>
        /// Gets ArchiveStorageCollection containing archiveStorages for this recordingStorage
        /// </summary>
        public ArchiveStorageCollection ArchiveStorages
        {
            get {
                if (_archiveStorages == null)
                {
                    _archiveStorages = new ArchiveStorageCollection(this);
                }
                return _archiveStorages;
            }
        }

        /// <summary>
        /// Gets list of custom property values for this object.
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }
        #endregion

        #region constructors
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public RecordingStorage()
        {
            // Defaults are applied after base construction, so the options object must already
            // exist here.
            SetDefaults();
        }
        /// <summary>
        /// Create a new recordingStorage.
        /// </summary>
        /// <param name="recordingServer">Recording server this recordingStorage belongs to.</param>
        /// <param name="name">Name of recordingStorage.</param>
        public RecordingStorage(RecordingServer recordingServer, string name)
            : this(recordingServer, name, null)
        {
        }

        /// <summary>
        /// Create a new recordingStorage.
        /// </summary>
        /// <param name="recordingServer">Recording server this recordingStorage belongs to.</param>
        /// <param name="name">Name of recordingStorage.</param>
        /// <param name="path">Path of recordingStorage.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public RecordingStorage(RecordingServer recordingServer, string name, string path)
        {
            // Parent is set first because the later setters and SetDefaults may rely on the owning
            // collection.
            Parent = recordingServer;
            Name = name;
            // Path is allowed here because a new object is still in the New state.
            Path = path;
            SetDefaults();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void SetDefaults()
        {
            // Default values, these are the same as non-set values on server
            RetainMinutes = 1440;
            // With RetainMinutes = 1440 this gives one day of retention by default.
            MaxSize = 1024;
        }
        #endregion

        #region internal constructors
        /// <summary>
        /// Create and initialize a new recordingStorage
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal RecordingStorage(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }
        #endregion

        #region instance methods
        /// <summary>
        /// Makes the recording server enable encryption. This will create tasks to set the encryption password and set the encryption method.
        /// </summary>
        /// <remarks>
        /// If strong encryption is enabled, data security is enhanced as each file is encrypted using a unique encryption 
        /// key generated using the encryption password. If simple encryption is enabled, the file encryption key is 
        /// hardcoded. If you want to use strong encryption, a password must be specified.
        /// </remarks>
        /// <param name="encryptionMethod">Encryption method to use.</param>
        /// <param name="password">Password to use. Can be null if using simple encryption.</param>
        /// <returns>An array of SetEncryptionPasswordTask and/or SetEncryptionMethodTask that handles the actual change.</returns>
        public AsyncTaskBase[] EnableEncryption(EncryptionMethod encryptionMethod, string password)
        {
            // Implicit conversion from the client enum to the proxy enum.
            Proxy.EncryptionMethod encryptionMethodEnum = (Proxy.EncryptionMethod)encryptionMethod;
            Proxy.TaskInfo[] taskInfo = GetProxy<Proxy.ManagementServerClient>().EnableRecordingStorageEncryption(GetObjectId(), encryptionMethodEnum, password);
            // Refresh runs before the tasks are built so Encryption reflects what the server
            // reports now.
            Refresh(); // In case the encryption settings has been changed, so we read them again
            ManagementServer server = GetManagementServerObject();
            var listOfTasks = new List<AsyncTaskBase>();
            foreach (var item in taskInfo)
            {
                // Task types other than these two are dropped from the result.
                switch (item.Type)
                {
                    case "Database.SetEncryptionPassword":
                        // Before server major version 6, tasks are bound to the management server;
                        // from 6 on, to the parent recording server.
                        if (server.ConnectionContext.ServerVersion.Major < 6)
                            listOfTasks.Add(new SetEncryptionPasswordTask(server, item));
                        else
                            listOfTasks.Add(new SetEncryptionPasswordTask(Parent, item));
                        break;
                    case "Database.SetEncryptionMethod":
                        if (server.ConnectionContext.ServerVersion.Major < 6)
                            listOfTasks.Add(new SetEncryptionMethodTask(server, item));
                        else                        
                            listOfTasks.Add(new SetEncryptionMethodTask(Parent, item));
                        break;
                }
            }
            return listOfTasks.ToArray();
        }

        /// <summary>
        /// Makes the recording server disable encryption. This will create tasks to set the encryption password and set the encryption method.
        /// </summary>
        /// <param name="password">The current encryption password.</param>
        /// <returns>An array of SetEncryptionPasswordTask and/or SetEncryptionMethodTask that handles the actual change.</returns>
        public AsyncTaskBase[] DisableEncryption(string password)
        {
            Proxy.TaskInfo[] taskInfo = GetProxy<Proxy.ManagementServerClient>().DisableRecordingStorageEncryption(GetObjectId(), password);
            // Same flow as EnableEncryption: re-read settings, then wrap the returned tasks by
            // server version.
            Refresh();  // In case the encryption settings have been changed, so we read them again
            ManagementServer server = GetManagementServerObject();
            var listOfTasks = new List<AsyncTaskBase>();
            foreach (var item in taskInfo)
            {
                switch (item.Type)
                {
                    case "Database.SetEncryptionPassword":
                        if (server.ConnectionContext.ServerVersion.Major < 6)
                            listOfTasks.Add(new SetEncryptionPasswordTask(server, item));
                        else
                            listOfTasks.Add(new SetEncryptionPasswordTask(Parent, item));
                        break;
                    case "Database.SetEncryptionMethod":
                        if (server.ConnectionContext.ServerVersion.Major < 6)
                            listOfTasks.Add(new SetEncryptionMethodTask(server, item));
                        else    
                            listOfTasks.Add(new SetEncryptionMethodTask(Parent, item));
                        break;
                }
            }
            return listOfTasks.ToArray();
        }

        /// <summary>
        /// Change the encryption method to use for this recordingStorage.
        /// </summary>
        /// <param name="encryptionMethod">Encryption method to use.</param>
        /// <param name="password">Password to use.</param>
        /// <returns>Task instance.</returns>
        public SetEncryptionMethodTask ChangeEncryptionMethod(EncryptionMethod encryptionMethod, string password)
        {
            SetEncryptionMethodTask task;
            ManagementServer server = GetManagementServerObject();
            if (server.ConnectionContext.ServerVersion.Major < 6)
            {
                task = SetEncryptionMethodTask.StartNew(server, Id, encryptionMethod, password);
            }
            else
            {
                task = SetEncryptionMethodTask.StartNew(Parent, Id, encryptionMethod, password);
            }
            // Refreshes right after starting the task, so the read value can still be the old
            // method while the task runs.
            Refresh(); // In case encryption method has changed
            return task;
        }

        /// <summary>
        /// Change the encryption password.
        /// </summary>
        /// <param name="oldPassword">The current password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns>Task instance.</returns>
        public SetEncryptionPasswordTask ChangeEncryptionPassword(string oldPassword, string newPassword)
        {
            SetEncryptionPasswordTask task;
            ManagementServer server = GetManagementServerObject();
            if (server.ConnectionContext.ServerVersion.Major < 6)
            {
                task = SetEncryptionPasswordTask.StartNew(server, Id, oldPassword, newPassword);
            }
            else
            {
                task = SetEncryptionPasswordTask.StartNew(Parent, Id, oldPassword, newPassword);
            }
            // No refresh here, since the password is not held in the stored settings.
            return task;
        }

        /// <summary>
        /// Validate that the specified password is the correct encryption password.
        /// </summary>
        /// <param name="password">The password to validate</param>
        /// <returns>True if the password is the correct password, false if not.</returns>
        public bool ValidateEncryptionPassword(string password)
        {
            return GetProxy<Proxy.MediaStorageClient>().ValidateEncryptionPassword(GetObjectId(), password);
        }

        /// <summary>
        /// Set this recordingStorage as default for new devices.
        /// </summary>
        public void SetAsDefault()
        {
            GetProxy<Proxy.MediaStorageClient>().SetRecordingStorageAsDefault(GetObjectId());
            // Refresh picks up IsDefault, which has no setter and changes only through the server.
            Refresh();
        }

        /// <summary>
        /// Moves the recordingStorage to a new location.
        /// </summary>
        /// <param name="newPath">New path to move recordingStorage to.</param>
        /// <returns>Task instance.</returns>
        public MoveStorageTask Move(string newPath)
        {
            MoveStorageTask task;
            ManagementServer server = GetManagementServerObject();
            if (server.ConnectionContext.ServerVersion.Major < 6)
            {
                task = MoveStorageTask.StartNew(server, Id, newPath);
            }
            else
            {
                task = MoveStorageTask.StartNew(Parent, Id, newPath);
            }
            // The task may still be running, so Path after this refresh may not yet show newPath.
            Refresh();
            return task;
        }
        #endregion

        #region implementation of ICreateable

        /// <summary>
        /// Create the recordingStorage.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }
        #endregion

        #region implementation of IUpdatable
        /// <summary>
        /// Update the recordingStorage.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }
        #endregion

        #region implementation of IDeleteable
        /// <summary>
        /// Deletes the recordingStorage.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }
        #endregion

        #region implementation of ISecurable
        /// <summary>
        /// Gives one groups or users specified permission on this recordingStorage.
        /// </summary>
        /// <param name="permission">PermissionSet to grant.</param>
        /// <param name="identity">Username or groupname to grant permissions to.</param>
        public void Allow(RecordingStoragePermissionSet permission, string identity)
        {
            // Single-identity overloads wrap the name in a one-element array.
            Allow(permission, new string[] { identity });
        }

        /// <summary>
        /// Denies one groups or users specified permission on this recordingStorage.
        /// </summary>
        /// <param name="permission">PermissionSet to deny.</param>
        /// <param name="identity">Username or groupname to deny permissions to.</param>
        public void Deny(RecordingStoragePermissionSet permission, string identity)
        {
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Revokes one groups or users specified permission on this recordingStorage.
        /// </summary>
        /// <param name="permission">PermissionSet to revoke.</param>
        /// <param name="identity">Username or groupname to revoke permissions to.</param>
        public void Revoke(RecordingStoragePermissionSet permission, string identity)
        {
            Revoke(permission, new string[] { identity });
        }
        #endregion

        #region Wrapper methods
        protected override Proxy.INamedDataContract GetDataContractInstance()
        {
            return new Proxy.RecordingStorageInfo();
        }

        protected override bool LoadVmoObject()
        {
            // Loads by id when one is known, otherwise by name within the parent server.
            if (!string.IsNullOrEmpty(RecordingStorageInfoContract.Id))
                return SetDataContract(GetProxy<Proxy.MediaStorageClient>().QueryRecordingStorageById(Parent.GetObjectId(), RecordingStorageInfoContract.Id));
            else
                return SetDataContract(GetProxy<Proxy.MediaStorageClient>().QueryRecordingStorageByName(Parent.GetObjectId(), Name));
        }

        protected override void CreateVmoObject()
        {
            SetDataContract(GetProxy<Proxy.MediaStorageClient>().CreateRecordingStorage(Parent.GetObjectId(), RecordingStorageInfoContract));
        }

        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<Proxy.MediaStorageClient>().UpdateRecordingStorage(RecordingStorageInfoContract));
        }

        protected override void DeleteVmoObject()
        {
            // The trailing false is passed through to the server as-is.
            GetProxy<Proxy.ManagementServerClient>().DeleteRecordingStorage(RecordingStorageInfoContract.Id, false);
        }

        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return RecordingStoragePermissionSet.CreateFromActionId(actionId);
        }
        #endregion
    }
}
