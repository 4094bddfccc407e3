using System;
using System.ServiceModel;

namespace VideoOS.Management.Client.Proxy {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SecurityServiceClient : System.ServiceModel.ClientBase<ISecurityService>, ISecurityService {
        
        public SecurityServiceClient() {
        }
        
        public SecurityServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SecurityServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecurityServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecurityServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RoleInfo[] QueryRoles() {
            return base.Channel.QueryRoles();
        }
        
        public RoleInfo QueryRoleById(string roleId) {
            return base.Channel.QueryRoleById(roleId);
        }
        
        public RoleInfo QueryRoleByName(string name) {
            return base.Channel.QueryRoleByName(name);
        }
        
        public VideoOS.Management.Common.Identity[] QueryRoleMembers(string roleId) {
            return base.Channel.QueryRoleMembers(roleId);
        }
        
        public RoleInfo CreateRole(string name, string description) {
            return base.Channel.CreateRole(name, description);
        }
        
        public RoleInfo UpdateRole(string id, string name, string description) {
            return base.Channel.UpdateRole(id, name, description);
        }
        
        public RoleInfo CopyRole(string sourceRoleId, string name, string description) {
            return base.Channel.CopyRole(sourceRoleId, name, description);
        }
        
        public void DeleteRole(string roleId) {
            base.Channel.DeleteRole(roleId);
        }
        
        public VideoOS.Management.Common.Identity AddMemberToRole(string roleId, string memberSid) {
            return base.Channel.AddMemberToRole(roleId, memberSid);
        }
        
        public void RemoveMemberFromRole(string roleId, string memberSid) {
            base.Channel.RemoveMemberFromRole(roleId, memberSid);
        }
        
        public VideoOS.Management.Common.Identity[] ReadIdentities(VideoOS.Management.Common.SearchFactor factor, string[] factorValue, VideoOS.Management.Common.QueryMembership queryMembership) {
            return base.Channel.ReadIdentities(factor, factorValue, queryMembership);
        }
        
        public VideoOS.Management.Common.Identity ReadIdentityFromSource(VideoOS.Management.Common.SearchFactor factor, string factorValue) {
            return base.Channel.ReadIdentityFromSource(factor, factorValue);
        }
        
        public string[] QueryObjectClasses() {
            return base.Channel.QueryObjectClasses();
        }
        
        public string QueryObjectClass(string objectId) {
            return base.Channel.QueryObjectClass(objectId);
        }
        
        public SecurityAction[] QueryObjectClassActions(string classId) {
            return base.Channel.QueryObjectClassActions(classId);
        }
        
        public void CreateObjectClass(string objectClassId, string[] classActions) {
            base.Channel.CreateObjectClass(objectClassId, classActions);
        }
        
        public AccessControlEntry[] QueryAccessControlList(string objectId) {
            return base.Channel.QueryAccessControlList(objectId);
        }
        
        public AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId) {
            return base.Channel.QueryAccessControlListByIdentity(identity, objectId);
        }
        
        public void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId) {
            base.Channel.RegisterSecurityObject(objectId, objectClassId, parentObjectId);
        }
        
        public void UnregisterSecurityObject(string objectId) {
            base.Channel.UnregisterSecurityObject(objectId);
        }
        
        public void AddAccessControlEntries(string objectId, AccessControlEntry[] entries) {
            base.Channel.AddAccessControlEntries(objectId, entries);
        }
        
        public void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries) {
            base.Channel.RemoveAccessControlEntries(objectId, entries);
        }
        
        public void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries) {
            base.Channel.ReplaceAccessControlEntries(objectId, entries);
        }
        
        public AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId) {
            return base.Channel.QueryAccessControlTimeProfileEntry(objectId, identity, actionId);
        }
        
        public AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile) {
            return base.Channel.AddUpdateAccessControlTimeProfileEntry(objectId, identity, actionId, timeProfileId, isDefaultTimeProfile);
        }
        
        public void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId) {
            base.Channel.DeleteAccessControlTimeProfile(objectId, identity, actionId);
        }
        
        public void SetInheritance(string objectId, string parentObjectId) {
            base.Channel.SetInheritance(objectId, parentObjectId);
        }
        
        public void CheckPermission(string objectId, string actionId) {
            base.Channel.CheckPermission(objectId, actionId);
        }
        
        public bool IsMember(string identitySid, string groupSid) {
            return base.Channel.IsMember(identitySid, groupSid);
        }
        
        public bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId) {
            return base.Channel.IsPermittedByIdentityList(identityList, actionId, objectId);
        }
        
        public bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId) {
            return base.Channel.IsPermittedByActionList(identity, actionIdList, objectId);
        }
        
        public bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList) {
            return base.Channel.IsPermittedByObjectList(identity, actionId, objectIdList);
        }
    }
}

namespace VideoOS.Management.Client.Proxy {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServerServiceClient : System.ServiceModel.ClientBase<IServerService>, IServerService {
        
        public ServerServiceClient() {
        }
        
        public ServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string CheckAuthentication() {
            return base.Channel.CheckAuthentication();
        }
        
        public System.Version GetServerVersion() {
            return base.Channel.GetServerVersion();
        }
        
        public ServerInformation GetServerInformation() {
            return base.Channel.GetServerInformation();
        }
        
        public ServerInformation UpdateServerInformation(string name, string description, VideoOS.Management.Common.ServerAddress[] serverAddresses) {
            return base.Channel.UpdateServerInformation(name, description, serverAddresses);
        }
    }
}

namespace VideoOS.Management.Client.Proxy {
    internal sealed class RecordingServerClient : ProxyClientServiceBase<RecordingServerServiceClient> {

        public override string ServiceName => "RecordingServerService.svc";

        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:recordingserverservice");

        public override ICommunicationObject CommunicationObject {
            get {
                if (ServiceClient != null)
                    return ServiceClient.ChannelFactory;
                return null;
            }
        }

        internal RecordingServerClient(ConnectionSettings connectionSettings) : base(connectionSettings)
        {
        }

        public override void Initialize()
        {
            if (ServiceClient != null)
            {
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException) { throw; }
                catch
                {
                    ServiceClient.Abort();
                }
            }
            ServiceClient = new RecordingServerServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            IsInitialized = true;
        }

        internal RecordingServerInfo[] QueryRecordingServers(string parentGroupId)
        {
            try
            {
                return CallWithRetry<RecordingServerInfo[]>(() => ServiceClient.QueryRecordingServers(parentGroupId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingServerInfo QueryRecordingServerById(string parentGroupId, string recordingServerId)
        {
            try
            {
                return CallWithRetry<RecordingServerInfo>(() => ServiceClient.QueryRecordingServerById(parentGroupId, recordingServerId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingServerInfo QueryRecordingServerByName(string parentGroupId, string recordingServerName)
        {
            try
            {
                return CallWithRetry<RecordingServerInfo>(() => ServiceClient.QueryRecordingServerByName(parentGroupId, recordingServerName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal HardwareDriverInfo[] QueryHardwareDrivers(string recordingServerId)
        {
            try
            {
                return CallWithRetry<HardwareDriverInfo[]>(() => ServiceClient.QueryRecordingServerHardwareDrivers(recordingServerId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal HardwareDriverInfo QueryHardwareDriver(string recordingServerId, string driverId)
        {
            try
            {
                return CallWithRetry<HardwareDriverInfo>(() => ServiceClient.QueryHardwareDriver(recordingServerId, driverId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingServerInfo UpdateRecordingServer(RecordingServerInfo recordingServerInfo)
        {
            try
            {
                return CallWithRetry<RecordingServerInfo>(() => ServiceClient.UpdateRecordingServer(recordingServerInfo.Id.ToString(), recordingServerInfo.Name, recordingServerInfo.Description));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingServerInformationInfo GetRecordingServerInformation(string objectId)
        {
            try
            {
                return CallWithRetry<RecordingServerInformationInfo>(() => ServiceClient.GetRecordingServerInformation(objectId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
    }
}

namespace VideoOS.Management.Client.Proxy {
    
    
    internal sealed class MediaStorageClient : ProxyClientServiceBase<VideoOS.Management.Client.Proxy.MediaStorageServiceClient> {
        
        public override string ServiceName {
            get {
                return "MediaStorageService.svc";
            }
        }
        
        public override System.Uri ServiceAddress {
            get {
                return new System.Uri("urn:videoos:management:server:mediastorageservice");
            }
        }
        
        public override System.ServiceModel.ICommunicationObject CommunicationObject {
            get {
                if ((this.ServiceClient != null)) {
                    return this.ServiceClient.ChannelFactory;
                }
                else {
                    return null;
                }
            }
        }
        
        internal MediaStorageClient(VideoOS.Management.Client.ConnectionSettings connectionSettings) : 
                base(connectionSettings) {
        }
        
        public override void Initialize() {
            if ((this.ServiceClient != null)) {
                try {
                    this.ServiceClient.Close();
                }
                catch (OutOfMemoryException) { throw; }
                catch {
                    this.ServiceClient.Abort();
                }
            }
            this.ServiceClient = new VideoOS.Management.Client.Proxy.MediaStorageServiceClient(this.GetBinding(), this.GetEndpointAddress());
            this.ConfigureEndpoint(this.ServiceClient.Endpoint);
            this.ConfigureCredentials(this.ServiceClient.ClientCredentials);
            this.IsInitialized = true;
        }

        internal RecordingStorageInfo[] QueryRecordingStorages(string recordingServerId)
        {
            try
            {
                return CallWithRetry<RecordingStorageInfo[]>(() => ServiceClient.QueryRecordingStorages(recordingServerId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingStorageInfo QueryRecordingStorageById(string recordingServerId, string recordingStorageId)
        {
            try
            {
                return CallWithRetry<RecordingStorageInfo>(() => ServiceClient.QueryRecordingStorageById(recordingServerId, recordingStorageId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingStorageInfo QueryRecordingStorageByName(string recordingServerId, string recordingStorageName)
        {
            try
            {
                return CallWithRetry<RecordingStorageInfo>(() => ServiceClient.QueryRecordingStorageByName(recordingServerId, recordingStorageName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingStorageInfo CreateRecordingStorage(string recordingServerId, RecordingStorageInfo recordingStorageInfo)
        {
            try
            {
                return CallWithRetry<RecordingStorageInfo>(() => ServiceClient.CreateRecordingStorage(recordingServerId,
                    recordingStorageInfo.Name,
                    recordingStorageInfo.Description,
                    recordingStorageInfo.Path,
                    recordingStorageInfo.RecordingStorageOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal RecordingStorageInfo UpdateRecordingStorage(RecordingStorageInfo recordingStorageInfo)
        {
            try
            {
                return CallWithRetry<RecordingStorageInfo>(() => ServiceClient.UpdateRecordingStorage(recordingStorageInfo.Id,
                    recordingStorageInfo.Name,
                    recordingStorageInfo.Description,
                    recordingStorageInfo.RecordingStorageOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        internal void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.SetRecordingStorageAsDefault(recordingStorageId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
        
        internal ArchiveStorageInfo[] QueryArchiveStorages(string recordingServerId) {
            try {
                return CallWithRetry<Proxy.ArchiveStorageInfo[]>(() => ServiceClient.QueryArchiveStorages(recordingServerId));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal ArchiveStorageInfo QueryArchiveStorageById(string recordingStorageId, string archiveStorageId) {
            try {
                return CallWithRetry<ArchiveStorageInfo>(() => ServiceClient.QueryArchiveStorageById(recordingStorageId, archiveStorageId));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal ArchiveStorageInfo QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName) {
            try {
                return CallWithRetry<ArchiveStorageInfo>(() => ServiceClient.QueryArchiveStorageByName(recordingStorageId, archiveStorageName));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal ArchiveStorageInfo CreateArchiveStorage(string recordingStorageId, ArchiveStorageInfo archiveStorageInfo) {
            try
            {
                return CallWithRetry<ArchiveStorageInfo>(() => ServiceClient.CreateArchiveStorage(recordingStorageId,
                    archiveStorageInfo.Name,
                    archiveStorageInfo.Description,
                    archiveStorageInfo.Path,
                    archiveStorageInfo.ArchiveStorageOptions));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal ArchiveStorageInfo UpdateArchiveStorage(ArchiveStorageInfo archiveStorageInfo) {
            try
            {
                return CallWithRetry<ArchiveStorageInfo>(() => ServiceClient.UpdateArchiveStorage(archiveStorageInfo.Id,
                    archiveStorageInfo.Name,
                    archiveStorageInfo.Description,
                    archiveStorageInfo.ArchiveStorageOptions));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId) {
            try
            {
                return CallWithRetry<VideoOS.Management.Server.StorageInformationInfo>(() => ServiceClient.GetRecordingStorageInformation(recordingStorageId));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId) {
            try
            {
                return CallWithRetry<VideoOS.Management.Server.StorageInformationInfo>(() =>  ServiceClient.GetArchiveStorageInformation(archiveStorageId));
                
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal bool ValidateEncryptionPassword(string recordingStorageId, string password) {
            try
            {
                return CallWithRetry<bool>(() => ServiceClient.ValidateEncryptionPassword(recordingStorageId, password));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
        
        internal void EnableFramerateReduction(string archiveStorageId, bool enable) {
            try
            {
                CallWithRetry(() => ServiceClient.EnableFramerateReduction(archiveStorageId, enable));
            } 
            catch (OutOfMemoryException) { throw; } 
            catch (Exception e) {
                throw HandleException(e);
            }
        }
    }
}
namespace VideoOS.Management.Client {
    
    /// <summary>
    /// Represents an archive storage
    /// </summary>
    public sealed class ArchiveStorage : StorageBase, ICreatable, IUpdatable, IDeletable, ICustomProperties {

        private CustomPropertyCollection _customProperties;
        private Schedule _archiveSchedule;

        // name required from StorageBase

        private VideoOS.Management.Client.Proxy.ArchiveStorageInfo ArchiveStorageInfoContract 
        {
            get { return DataContract as Proxy.ArchiveStorageInfo; }
        }


        /// <summary>
        /// Gets or sets the parent object
        /// </summary>
        public RecordingStorage Parent {
            get {
                CheckObjectState();
                return this.ParentCollection.ParentInstance as RecordingStorage;
            }
            set { 
                SetParent(value); 
            }
        }
        
        /// <summary>
        /// Unique object ID
        /// </summary>
        public System.Guid Id 
        {
            get { return StringExtensions.IsGuid(ArchiveStorageInfoContract.Id) ? new Guid(ArchiveStorageInfoContract.Id) : Guid.Empty; }
            internal set { ArchiveStorageInfoContract.Id = value.ToString().ToUpper(); }
        }


        /// <summary>
        /// Gets or sets a description of this object
        /// </summary>
        public string Description
        {
            get { return ArchiveStorageInfoContract.Description; }
            set { ArchiveStorageInfoContract.Description = value; }
        }

        /// <summary>
        /// Gets or sets the path where this archive storage is located
        /// </summary>
        public override string Path
        {
            get { return ArchiveStorageInfoContract.Path; }
            set 
            {
                if ((State != VmoObjectState.Creating) &&
                    (State != (VmoObjectState.Modified | VmoObjectState.Creating)))
                    throw new PropertyReadOnlyException("Path");

                ArchiveStorageInfoContract.Path = value; 
            }
        }

        #region Archiving properties
        
        /// <summary>
        /// Gets or sets the minutes archives should be kept.
        /// </summary>
        public override int RetainMinutes
        {
            get { return ArchiveStorageInfoContract.ArchiveStorageOptions.RetainMinutes; }
            set { ArchiveStorageInfoContract.ArchiveStorageOptions.RetainMinutes = value; }
        }

        /// <summary>
        /// Gets or sets the max size in GB the recording should use
        /// </summary>
        public override long MaxSize
        {
            get { return ArchiveStorageInfoContract.ArchiveStorageOptions.MaxSize; }
            set { ArchiveStorageInfoContract.ArchiveStorageOptions.MaxSize = value; }
        }

        /// <summary>
        /// Gets or sets target framerate for the archived recording
        /// </summary>
        public double TargetFramerate
        {
            get { return ArchiveStorageInfoContract.ArchiveStorageOptions.TargetFramerate; }
            set { ArchiveStorageInfoContract.ArchiveStorageOptions.TargetFramerate = value; }
        }

        /// <summary>
        /// Gets or sets a schedule for when archiving should run
        /// </summary>
        public Schedule ArchiveSchedule
        {
            get
            {
                return _archiveSchedule;
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException("ArchiveSchedule");

                _archiveSchedule = value;
            }
        }


        #endregion

        /// <summary>
        /// Gets the date and time when this object was created
        /// </summary>
        public System.DateTime CreatedDate
        {
            get { return ArchiveStorageInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Gets the date and time when this object was last modified
        /// </summary>
        public System.DateTime LastModified
        {
            get { return ArchiveStorageInfoContract.LastModified; }
        }

        /// <summary>
        /// Returns information about an archive storage i.e. Used space in percentage, etc.
        /// </summary>
        /// <returns>StorageInformation object</returns>
        public StorageInformation GetInformation()
        {
            VideoOS.Management.Server.StorageInformationInfo info = GetProxy<Proxy.MediaStorageClient>().GetArchiveStorageInformation(this.Id.ToString());
            return new StorageInformation(info);
        }



        /// <summary>
        /// This collection can be used as a standard dictionary object with key and value as strings for simple custom defined properties
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if object has been deleted</remarks>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();

                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }

        /// <summary>
        /// Gets or sets whether framerate reduction is enabled
        /// </summary>
        public bool FramerateReductionEnabled
        {
            get { return ArchiveStorageInfoContract.ArchiveStorageOptions.FramerateReductionEnabled; }
            set {
                if ((State != VmoObjectState.Creating) &&
                    (State != (VmoObjectState.Modified | VmoObjectState.Creating)))
                    throw new PropertyReadOnlyException("FramerateReductionEnabled");

                ArchiveStorageInfoContract.ArchiveStorageOptions.FramerateReductionEnabled = value; 
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorage"/> class
        /// </summary>
        public ArchiveStorage()
        {
            SetDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorage"/> class
        /// </summary>
        /// <param name="recordingStorage">Parent recording storage</param>
        /// <param name="name">name</param>
        public ArchiveStorage(RecordingStorage recordingStorage, string name)
            : this(recordingStorage, name, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorage"/> class
        /// </summary>
        /// <param name="recordingStorage">Parent recording storage</param>
        /// <param name="name">name</param>
        /// <param name="path">path</param>
        public ArchiveStorage(RecordingStorage recordingStorage, string name, string path)
        {
            ValidateName(name);
            Key = new NamedObjectKey(name);

            Name = name;
            Parent = recordingStorage;
            Path = path;
            
            SetDefaults();
        }

        private void SetDefaults()
        {
            _archiveSchedule = new Schedule();

            RetainMinutes = 2880;
            MaxSize = 1 * 1024; //GB
            TargetFramerate = 5.0;  //default 5 fps
        }

        public MoveArchiveTask Move(string newPath)
        {
            MoveArchiveTask task;
            ManagementServer managementServerObject = GetManagementServerObject();
            if (managementServerObject.ConnectionContext.ServerVersion.Major < 6)
            {
                task = MoveArchiveTask.StartNew(managementServerObject, Id, newPath);
            }
            else
            {
                task = MoveArchiveTask.StartNew(Parent.Parent, Id, newPath);
            }
            Refresh();
            return task;
        }

        internal ArchiveStorage(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) :
            base(parentCollection, key, state)
        {
        }


        internal override bool SetDataContract(Proxy.IDataContract dataContract)
        {
            if (!base.SetDataContract(dataContract))
                return false;

            InitializeSchedule();
            return true;
        }

        private void InitializeSchedule()
        {
            _archiveSchedule = Schedule.FromXml(ArchiveStorageInfoContract.ArchiveStorageOptions.ArchiveSchedule);
        }


        /// <summary>
        /// Enable framerate reduction
        /// </summary>
        public void EnableFramerateReduction()
        {
            EnableFramerateReduction(true);
        }

        /// <summary>
        /// Disable framerate reduction
        /// </summary>
        public void DisableFramerateReduction()
        {
            EnableFramerateReduction(false);
        }

        private void EnableFramerateReduction(bool enable)
        {
            GetProxy<Proxy.MediaStorageClient>().EnableFramerateReduction(this.GetObjectId(), enable);
            this.ArchiveStorageInfoContract.ArchiveStorageOptions.FramerateReductionEnabled = enable;
        }

        #region Interface implementations

        #region Object management
        
        /// <summary>
        /// Create and save this object on the server
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if object has been deleted</remarks>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Update this object on the server 
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if object has been deleted or has not been created on the server</remarks>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        ///  Delete this object on the server.
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if object has been deleted or has not been created on the server</remarks>
        public void Delete()
        {
            DeleteInternal();
        }

        #endregion

        #region VmoObject virtual methods
        protected override VideoOS.Management.Client.Proxy.INamedDataContract GetDataContractInstance()
        {
            return new Proxy.ArchiveStorageInfo();
        }

        protected override bool LoadVmoObject()
        {
            if (String.IsNullOrEmpty(ArchiveStorageInfoContract.Id))
                return SetDataContract(GetProxy<Proxy.MediaStorageClient>().QueryArchiveStorageByName(Parent.GetObjectId(),this.Name));

            return SetDataContract(GetProxy<Proxy.MediaStorageClient>().QueryArchiveStorageById(Parent.GetObjectId(),ArchiveStorageInfoContract.Id));
        }

        protected override void CreateVmoObject()
        {
            ArchiveStorageInfoContract.ArchiveStorageOptions.ArchiveSchedule = _archiveSchedule.ToXml();
            SetDataContract(GetProxy<Proxy.MediaStorageClient>().CreateArchiveStorage(Parent.GetObjectId(), this.ArchiveStorageInfoContract));
        }

        protected override void UpdateVmoObject()
        {
            ArchiveStorageInfoContract.ArchiveStorageOptions.ArchiveSchedule = _archiveSchedule.ToXml();
            SetDataContract(GetProxy<Proxy.MediaStorageClient>().UpdateArchiveStorage(ArchiveStorageInfoContract));
        }
        
        protected override void DeleteVmoObject()
        {
            GetProxy<Proxy.ManagementServerClient>().DeleteArchiveStorage(ArchiveStorageInfoContract.Id, false);
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// Represent a collection of ArchiveStorage objects
    /// </summary>
    public sealed class ArchiveStorageCollection : NamedVmoObjectCollectionBase<ArchiveStorage>
    {
        /// <summary>
        /// Returns the parent instance of this collection
        /// </summary>
        /// <value></value>
        /// <returns>Recording Storage</returns>
        public RecordingStorage Parent
        {
            get { return this.ParentInstance as RecordingStorage; }
        }

        /// <summary>
        /// Gets the ArchiveStorage instance at the specified index
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if parent object has been deleted</remarks>
        public ArchiveStorage this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the ArchiveStorage instance with the specified key
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if parent object has been deleted</remarks>
        public ArchiveStorage this[Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Gets the ArchiveStorage instance with the specified key
        /// </summary>
        /// <remarks>Throws <strong>InvalidOperationException</strong> if parent object has been deleted</remarks>
        public ArchiveStorage this[string name]
        {
            get
            {
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        internal ArchiveStorageCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new ArchiveStorage(this, key, state);
        }

        protected override VideoOS.Management.Client.Proxy.IDataContract[] GetDataContractObjects()
        {
            return this.Parent.GetProxy<VideoOS.Management.Client.Proxy.MediaStorageClient>().QueryArchiveStorages(this.Parent.GetObjectId() as string);
        }
    }

    public sealed class ArchiveStoragePermission
    {

    }

    public class ArchiveStoragePermissionInfo : PermissionInfo
    {

    }
}
