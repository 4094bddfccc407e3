namespace VideoOS.Management.Client.Proxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DeviceServiceClient : System.ServiceModel.ClientBase<IDeviceService>, IDeviceService {
        
        public DeviceServiceClient() {
        }
        
        public DeviceServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DeviceServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DeviceServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DeviceServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public HardwareInfo[] QueryHardware(string recordingServerId) {
            return base.Channel.QueryHardware(recordingServerId);
        }

        public HardwareInfo QueryHardwareById(string recordingServerId, string hardwareId) {
            return base.Channel.QueryHardwareById(recordingServerId, hardwareId);
        }

        public HardwareInfo QueryHardwareByName(string recordingServerId, string hardwareName) {
            return base.Channel.QueryHardwareByName(recordingServerId, hardwareName);
        }

        public DeviceInfo[] QueryDevices(string hardwareId) {
            return base.Channel.QueryDevices(hardwareId);
        }

        public DeviceInfo[] QueryDevicesByType(string hardwareId, VideoOS.Management.Common.DeviceTypes deviceTypes) {
            return base.Channel.QueryDevicesByType(hardwareId, deviceTypes);
        }

        public DeviceInfo[] QueryDevicesByGroup(string deviceGroupId, VideoOS.Management.Common.DeviceTypes deviceTypes) {
            return base.Channel.QueryDevicesByGroup(deviceGroupId, deviceTypes);
        }

        public DeviceInfo QueryDeviceById(string hardwareId, string deviceId) {
            return base.Channel.QueryDeviceById(hardwareId, deviceId);
        }

        public DeviceInfo UpdateDevice(string deviceId, string name, string description, DeviceOptions deviceOptions) {
            return base.Channel.UpdateDevice(deviceId, name, description, deviceOptions);
        }

        public DeviceGroupInfo[] QueryDeviceGroups(string parentGroupId, VideoOS.Management.Common.DeviceTypes deviceTypes) {
            return base.Channel.QueryDeviceGroups(parentGroupId, deviceTypes);
        }

        public void MoveDevice(string deviceId, string targetRecordingStorage) {
            base.Channel.MoveDevice(deviceId, targetRecordingStorage);
        }

        public void EnableRecording(string deviceId, bool enable) {
            base.Channel.EnableRecording(deviceId, enable);
        }

        public void EnablePrebuffer(string deviceId, bool enable) {
            base.Channel.EnablePrebuffer(deviceId, enable);
        }

        public void EnableEdgeStorage(string deviceId, bool enable) {
            base.Channel.EnableEdgeStorage(deviceId, enable);
        }

        public void EdgeStoragePlayback(string deviceId, bool playback) {
            base.Channel.EdgeStoragePlayback(deviceId, playback);
        }

        public VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string deviceId) {
            return base.Channel.GetRecordingStorageInformation(deviceId);
        }
        
        public VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string deviceId) {
            return base.Channel.GetArchiveStorageInformation(deviceId);
        }

        public BookmarkReferenceInfo QueryBookmarkReference(string deviceId, bool realTime) {
            return base.Channel.QueryBookmarkReference(deviceId, realTime);
        }

        public BookmarkInfo QueryBookmark(string bookmarkId) {
            return base.Channel.QueryBookmark(bookmarkId);
        }

        public BookmarkInfo[] QueryBookmarks() {
            return base.Channel.QueryBookmarks();
        }

        public BookmarkInfo[] QueryBookmarksSearch(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId) {
            return base.Channel.QueryBookmarksSearch(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, optFromBookmarkId);
        }

        public BookmarkInfo CreateBookmark(string deviceId, string reference, string header, string description, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd) {
            return base.Channel.CreateBookmark(deviceId, reference, header, description, timeBegin, timeTrigged, timeEnd);
        }

        public BookmarkInfo UpdateBookmark(string bookmarkId, string reference, string header, string description, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd) {
            return base.Channel.UpdateBookmark(bookmarkId, reference, header, description, timeBegin, timeTrigged, timeEnd);
        }

        public void DeleteBookmark(string bookmarkId) {
            base.Channel.DeleteBookmark(bookmarkId);
        }

        public void DeleteBookmarksByDeviceId(string deviceId) {
            base.Channel.DeleteBookmarksByDeviceId(deviceId);
        }

        public void DeleteBookmarksByDeviceIdBeforeTime(string deviceId, System.DateTime time) {
            base.Channel.DeleteBookmarksByDeviceIdBeforeTime(deviceId, time);
        }

        public void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, System.DateTime time) {
            base.Channel.DeleteServerTasksByDeviceIdBeforeTime(deviceId, time);
        }
    }

    /// <summary>
    /// Options for failover server
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FailoverServerOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class FailoverServerOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string DatabasePathField;
        private bool EnabledField;
        private string HostNameField;
        private string ServiceIdField;
        private int UdpPortField;
        private string UserDefinedIdField;
        private string WebServerUriField;
        private string WebServerUriConfigurationField;
        private bool x64Field;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DatabasePath {
            get {
                return this.DatabasePathField;
            }
            set {
                this.DatabasePathField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostName {
            get {
                return this.HostNameField;
            }
            set {
                this.HostNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceId {
            get {
                return this.ServiceIdField;
            }
            set {
                this.ServiceIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UdpPort {
            get {
                return this.UdpPortField;
            }
            set {
                this.UdpPortField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUri {
            get {
                return this.WebServerUriField;
            }
            set {
                this.WebServerUriField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUriConfiguration {
            get {
                return this.WebServerUriConfigurationField;
            }
            set {
                this.WebServerUriConfigurationField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool x64 {
            get {
                return this.x64Field;
            }
            set {
                this.x64Field = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FailoverServerServiceClient : System.ServiceModel.ClientBase<IFailoverServerService>, IFailoverServerService {
        
        public FailoverServerServiceClient() {
        }
        
        public FailoverServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FailoverServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FailoverServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FailoverServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public FailoverServerInfo[] QueryFailoverServers(string serverGroupId) {
            return base.Channel.QueryFailoverServers(serverGroupId);
        }
        
        public FailoverServerInfo QueryFailoverServer(string failoverId) {
            return base.Channel.QueryFailoverServer(failoverId);
        }
        
        public FailoverServerInfo QueryFailoverServerByName(string parentGroupId, string failoverId) {
            return base.Channel.QueryFailoverServerByName(parentGroupId, failoverId);
        }
        
        public FailoverServerInfo CreateFailoverServer(string parentId, string name, string description, int position, FailoverServerOptions failoverServerOptions) {
            return base.Channel.CreateFailoverServer(parentId, name, description, position, failoverServerOptions);
        }
        
        public FailoverServerInfo UpdateFailoverServer(string failoverServerId, string name, string description, string hotStandbyRecorderId, FailoverServerOptions failoverServerOptions) {
            return base.Channel.UpdateFailoverServer(failoverServerId, name, description, hotStandbyRecorderId, failoverServerOptions);
        }
        
        public void DeleteFailoverServer(string failoverServerId) {
            base.Channel.DeleteFailoverServer(failoverServerId);
        }
        
        public void EnableFailoverServer(string failoverServerId) {
            base.Channel.EnableFailoverServer(failoverServerId);
        }
        
        public void DisableFailoverServer(string failoverServerId) {
            base.Channel.DisableFailoverServer(failoverServerId);
        }
        
        public void StopFailoverService(string failoverServerId) {
            base.Channel.StopFailoverService(failoverServerId);
        }
        
        public void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition) {
            base.Channel.MoveFailoverServer(failoverServerId, newParentId, insertAtPosition);
        }
    }
    
    /// <summary>
    /// DataContainer for information about a generic object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GenericObjectInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class GenericObjectInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private GenericObjectKey KeyField;
        private string KeyTypeField;
        private ObjectPropertyInfo[] PropertiesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        

        [System.Runtime.Serialization.DataMemberAttribute()]
        public GenericObjectKey Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        
        /// <summary>
        /// FullName of the .Net class that implements the KeyObject interface - ex. VideoOS.Management.Common.PerformanceCounterInstance
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyType {
            get {
                return this.KeyTypeField;
            }
            set {
                this.KeyTypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectPropertyInfo[] Properties {
            get {
                return this.PropertiesField;
            }
            set {
                this.PropertiesField = value;
            }
        }
    }
    
    
    /// <summary>
    /// DataContainer for representing key/value pairs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectPropertyInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GenericObjectKey))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GenericObjectInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ObjectPropertyInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GenericObjectInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ServerGroupInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ServerGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ServerGroupOptions))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomPropertyInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomPropertyInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UserDefinedEventInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UserDefinedEventInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteStatusInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteTypeInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyValueInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BasicUserInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BasicUserInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<int, VideoOS.Management.Common.MessageParameter>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.MessageParameter))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.ServerAddress[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.ServerAddress))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.ServerAddressType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.DataCollectorConfiguration))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterConfiguration[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterConfiguration))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterInstance))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterData))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterValue[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.PerformanceCounterValue))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.ServiceApplication[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.ServiceApplication))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.MachineProperty[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoOS.Management.Common.MachineProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.ServiceModel.ExceptionDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EncryptionMethod))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Diagnostics.PerformanceCounterType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KeyValueInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AsyncStatusInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ExceptionStatusInfo))]
    public class ObjectPropertyInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;
        private string TypeField;
        private object ValueField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        /// <summary>
        /// Value type in text - to support generic information crossing languages. Ex "System.String"
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
    
    
    /// <summary>
    /// DataContainer for information about server group options and future extensions of attributes for server groups.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerGroupOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ServerGroupOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private CustomPropertyInfo[] CustomPropertiesField;
        private string UserDefinedIdField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDefinedId {
            get {
                return this.UserDefinedIdField;
            }
            set {
                this.UserDefinedIdField = value;
            }
        }
    }
    
    
    /// <summary>
    /// DataContainer for information about the status of asynchronous methods on the server.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AsyncStatusInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class AsyncStatusInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private ExceptionStatusInfo ExceptionStatusField;
        private string LastExceptionField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ExceptionStatusInfo ExceptionStatus {
            get {
                return this.ExceptionStatusField;
            }
            set {
                this.ExceptionStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastException {
            get {
                return this.LastExceptionField;
            }
            set {
                this.LastExceptionField = value;
            }
        }
    }
    
    
    /// <summary>
    /// DataContainer for representing key/value pairs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="KeyValueInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class KeyValueInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string KeyField;
        private string TypeField;
        private string ValueField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        
        /// <summary>
        /// Contains the .NET type for the value field
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]

        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManagementServerServiceClient : System.ServiceModel.ClientBase<IManagementServerService>, IManagementServerService {
        
        public ManagementServerServiceClient() {
        }
        
        public ManagementServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ManagementServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ManagementServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ManagementServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public GenericObjectInfo QueryObject(string objectName, GenericObjectKey objectKey, string[] propertiesToLoad) {
            return base.Channel.QueryObject(objectName, objectKey, propertiesToLoad);
        }
        
        public GenericObjectInfo[] QueryObjectCollection(string objectName, GenericObjectKey objectKey, string[] propertiesToLoad) {
            return base.Channel.QueryObjectCollection(objectName, objectKey, propertiesToLoad);
        }
        
        public GenericObjectInfo CreateObject(string objectName, ObjectPropertyInfo[] properties) {
            return base.Channel.CreateObject(objectName, properties);
        }
        
        public GenericObjectInfo UpdateObject(string objectName, GenericObjectInfo genericObject) {
            return base.Channel.UpdateObject(objectName, genericObject);
        }
        
        public void DeleteObject(string objectName, GenericObjectKey key) {
            base.Channel.DeleteObject(objectName, key);
        }
        
        public ServerGroupInfo[] QueryServerGroups(string groupStructureType, string parentGroupId) {
            return base.Channel.QueryServerGroups(groupStructureType, parentGroupId);
        }
        
        public ServerGroupInfo QueryServerGroupById(string parentGroupId, string serverGroupId) {
            return base.Channel.QueryServerGroupById(parentGroupId, serverGroupId);
        }
        
        public ServerGroupInfo QueryServerGroupByName(string parentGroupId, string name) {
            return base.Channel.QueryServerGroupByName(parentGroupId, name);
        }
        
        public ServerGroupInfo CreateServerGroup(string name, string description, string groupStructureType, string parentGroupId, ServerGroupOptions serverGroupOptions) {
            return base.Channel.CreateServerGroup(name, description, groupStructureType, parentGroupId, serverGroupOptions);
        }
        
        public ServerGroupInfo UpdateServerGroup(string serverGroupId, string name, string description, ServerGroupOptions serverGroupOptions) {
            return base.Channel.UpdateServerGroup(serverGroupId, name, description, serverGroupOptions);
        }
        
        public void DeleteServerGroup(string serverGroupId) {
            base.Channel.DeleteServerGroup(serverGroupId);
        }
        
        public void MoveServerGroup(string serverGroupId, string newParentGroupId) {
            base.Channel.MoveServerGroup(serverGroupId, newParentGroupId);
        }
        
        public CustomPropertyInfo[] GetCustomProperties(string objectId) {
            return base.Channel.GetCustomProperties(objectId);
        }
        
        public CustomPropertyInfo GetCustomProperty(string objectId, string name) {
            return base.Channel.GetCustomProperty(objectId, name);
        }
        
        public void UpdateCustomProperties(string objectId, CustomPropertyInfo[] customPropertyArray) {
            base.Channel.UpdateCustomProperties(objectId, customPropertyArray);
        }
        
        public void DeleteCustomProperty(string objectId, string name) {
            base.Channel.DeleteCustomProperty(objectId, name);
        }
        
        public UserDefinedEventInfo[] QueryUserDefinedEvents(string parentId) {
            return base.Channel.QueryUserDefinedEvents(parentId);
        }
        
        public UserDefinedEventInfo QueryUserDefinedEvent(string parentId, string name) {
            return base.Channel.QueryUserDefinedEvent(parentId, name);
        }
        
        public UserDefinedEventInfo CreateUserDefinedEvent(string parentId, string name, string subtype) {
            return base.Channel.CreateUserDefinedEvent(parentId, name, subtype);
        }
        
        public UserDefinedEventInfo UpdateUserDefinedEvent(string userDefinedEventId, string name) {
            return base.Channel.UpdateUserDefinedEvent(userDefinedEventId, name);
        }
        
        public void DeleteUserDefinedEvent(string userDefinedEventId) {
            base.Channel.DeleteUserDefinedEvent(userDefinedEventId);
        }
        
        public void TriggerUserDefinedEvent(string userDefinedEventId) {
            base.Channel.TriggerUserDefinedEvent(userDefinedEventId);
        }

        public SiteInfo[] QueryAllSlaveSites() {
            return base.Channel.QueryAllSlaveSites();
        }

        public SiteInfo[] QuerySlaveSites(string siteId) {
            return base.Channel.QuerySlaveSites(siteId);
        }

        public SiteInfo QuerySlaveSite(string siteId) {
            return base.Channel.QuerySlaveSite(siteId);
        }

        public SiteInfo QueryHomeSite() {
            return base.Channel.QueryHomeSite();
        }

        public SiteInfo QueryMasterSite() {
            return base.Channel.QueryMasterSite();
        }

        public SiteInfo CreateSlaveSite(string slaveSiteId, VideoOS.Management.Common.ServerAddress[] slaveSiteAddresses) {
            return base.Channel.CreateSlaveSite(slaveSiteId, slaveSiteAddresses);
        }

        public SiteInfo CreateMasterSite(string masterSiteId, VideoOS.Management.Common.ServerAddress[] masterSiteAddresses) {
            return base.Channel.CreateMasterSite(masterSiteId, masterSiteAddresses);
        }

        public SiteInfo UpdateSite(string name, string description, VideoOS.Management.Common.ServerAddress[] addresses) {
            return base.Channel.UpdateSite(name, description, addresses);
        }

        public void DeleteSite(string siteId) {
            base.Channel.DeleteSite(siteId);
        }

        public SiteInfo AuthorizeMaster() {
            return base.Channel.AuthorizeMaster();
        }

        public void SyncronizeSite(string siteId) {
            base.Channel.SyncronizeSite(siteId);
        }

        public void MarkInconsistent(string siteId) {
            base.Channel.MarkInconsistent(siteId);
        }

        public void TriggerFullSiteSynchronization() {
            base.Channel.TriggerFullSiteSynchronization();
        }

        public TaskInfo[] QueryTasks() {
            return base.Channel.QueryTasks();
        }

        public TaskInfo[] QueryTasksByRecordingServer(string recordingServerId) {
            return base.Channel.QueryTasksByRecordingServer(recordingServerId);
        }

        public TaskInfo QueryTask(string taskId) {
            return base.Channel.QueryTask(taskId);
        }

        public TaskInfo MoveRecordingStorage(string recordingStorageId, string newPath) {
            return base.Channel.MoveRecordingStorage(recordingStorageId, newPath);
        }

        public TaskInfo DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline) {
            return base.Channel.DeleteRecordingStorage(recordingStorageId, deleteIfOffline);
        }

        public TaskInfo MoveArchiveStorage(string archiveStorageId, string newPath) {
            return base.Channel.MoveArchiveStorage(archiveStorageId, newPath);
        }

        public TaskInfo DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline) {
            return base.Channel.DeleteArchiveStorage(archiveStorageId, deleteIfOffline);
        }

        public TaskInfo TruncateDeviceStorage(string deviceId) {
            return base.Channel.TruncateDeviceStorage(deviceId);
        }

        public TaskInfo ChangeDeviceRecordingStorage(string deviceId, string newStorageId, bool moveData) {
            return base.Channel.ChangeDeviceRecordingStorage(deviceId, newStorageId, moveData);
        }

        public TaskInfo[] EnableRecordingStorageEncryption(string recordingStorageId, EncryptionMethod encryptionMethod, string password) {
            return base.Channel.EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password);
        }

        public TaskInfo[] DisableRecordingStorageEncryption(string recordingStorageId, string password) {
            return base.Channel.DisableRecordingStorageEncryption(recordingStorageId, password);
        }

        public TaskInfo ChangeRecordingStorageEncryptionMethod(string recordingStorageId, EncryptionMethod encryptionMethod, string password) {
            return base.Channel.ChangeRecordingStorageEncryptionMethod(recordingStorageId, encryptionMethod, password);
        }

        public TaskInfo ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword) {
            return base.Channel.ChangeRecordingStorageEncryptionPassword(recordingStorageId, oldPassword, newPassword);
        }

        public TaskInfo RequestEdgeStorageRetrieval(string deviceId, System.DateTime startTime, System.DateTime endTime, string metadata) {
            return base.Channel.RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata);
        }

        public void StopEdgeStorageRetrieval(string taskId) {
            base.Channel.StopEdgeStorageRetrieval(taskId);
        }

        public BasicUserInfo[] QueryBasicUsers() {
            return base.Channel.QueryBasicUsers();
        }

        public BasicUserInfo QueryBasicUserById(string id) {
            return base.Channel.QueryBasicUserById(id);
        }

        public BasicUserInfo QueryBasicUserBySid(string sid) {
            return base.Channel.QueryBasicUserBySid(sid);
        }

        public BasicUserInfo[] QueryBasicUsersByIds(string[] ids) {
            return base.Channel.QueryBasicUsersByIds(ids);
        }
        
        public BasicUserInfo CreateBasicUser(string id, string userName, string password, string description, bool canChangePassword) {
            return base.Channel.CreateBasicUser(id, userName, password, description, canChangePassword);
        }
        
        public BasicUserInfo UpdateBasicUser(string id, string userName, string description, bool canChangePassword) {
            return base.Channel.UpdateBasicUser(id, userName, description, canChangePassword);
        }
        
        public void DeleteBasicUser(string id) {
            base.Channel.DeleteBasicUser(id);
        }

        public void ChangePasswordBasicUser(string id, string newPassword) {
            base.Channel.ChangePasswordBasicUser(id, newPassword);
        }

        public bool IsFeatureLicensed(string featureName) {
            return base.Channel.IsFeatureLicensed(featureName);
        }

        public string GetFeatureParameterValue(string featureName, string parameterName) {
            return base.Channel.GetFeatureParameterValue(featureName, parameterName);
        }

        public void UpdateLicense(byte[] license) {
            base.Channel.UpdateLicense(license);
        }
    }
}
