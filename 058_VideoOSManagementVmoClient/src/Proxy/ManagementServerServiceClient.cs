/*
 * Exposes the management server's web service operations as ordinary method calls on
 * ManagementServerServiceClient, a System.ServiceModel ClientBase proxy that implements
 * IManagementServerService. Each method passes its arguments unchanged to base.Channel. It then
 * returns the channel's reply, or nothing for void operations. The constructors only choose the
 * endpoint, from a named configuration, a binding plus address, or defaults, and that choice fixes
 * where every later call goes. No validation, caching or retry happens here, so null, empty or
 * out-of-range arguments reach the service as given. Faults and communication failures reach the
 * caller as exceptions thrown from the call.
 */
namespace VideoOS.Management.VmoClient.Proxy {
    /// <summary>
    /// The ManagementServerServiceClient class connect to the actual management server 
    /// and handles Web Service calls to the server
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ManagementServerServiceClient : System.ServiceModel.ClientBase<VideoOS.Management.VmoClient.Proxy.IManagementServerService>, VideoOS.Management.VmoClient.Proxy.IManagementServerService {
        /// <summary>
        /// Initializes a new instance of the ManagementServerServiceClient
        /// </summary>
        public ManagementServerServiceClient() {
        }
        /// <summary>
        /// Initializes a new instance of the ManagementServerServiceClient class
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint configuration information</param>
        public ManagementServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Initializes a new instance of the ManagementServerServiceClient class
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint configuration information</param>
        /// <param name="remoteAddress">Remote address</param>
        public ManagementServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the ManagementServerServiceClient class
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint configuration information</param>
        /// <param name="remoteAddress">Remote address</param>
        public ManagementServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the ManagementServerServiceClient class
        /// </summary>
        /// <param name="binding">Binding information</param>
        /// <param name="remoteAddress">Remote address</param>
        public ManagementServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Sends functionName and the parameters array in one call. The returned GenericObjectInfo2
        /// array is exactly what the channel yields, and this method does not interpret the
        /// function name. The channel is created on first access to base.Channel. Once it has
        /// faulted, every later call on this instance fails, so callers must create a new client
        /// rather than retry on the same one.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] Execute(string functionName, VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] parameters) {
            return base.Channel.Execute(functionName, parameters);
        }
        
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 QueryObject2(string entityName, string id, string[] propertiesToLoad) {
            return base.Channel.QueryObject2(entityName, id, propertiesToLoad);
        }
        
        /// <summary>
        /// Queries several objects of one entity type in a single round trip. The ids array and
        /// propertiesToLoad go to the service unchanged, and their order and any duplicates are not
        /// checked here.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryObjects(string entityName, string[] ids, string[] propertiesToLoad) {
            return base.Channel.QueryObjects(entityName, ids, propertiesToLoad);
        }
        
        /// <summary>
        /// Returns only identifiers, as a string array. That array has the same type as the ids
        /// parameter of QueryObjects, so it can be passed there to load the full objects.
        /// parentEntityName and parentId are forwarded without checks.
        /// </summary>
        public string[] QueryObjectCollectionIds(string entityName, string parentEntityName, string parentId, string[] propertiesToLoad) {
            return base.Channel.QueryObjectCollectionIds(entityName, parentEntityName, parentId, propertiesToLoad);
        }
        
        /// <summary>
        /// Creates an object and sets its custom properties in the same call. The properties use
        /// the VmoClient.Proxy type, while customProperties uses the Client.Proxy
        /// CustomPropertyInfo type shared with GetCustomProperties and UpdateCustomProperties.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 CreateObject2(string entityName, VideoOS.Management.VmoClient.Proxy.ObjectPropertyInfo2[] properties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customProperties) {
            return base.Channel.CreateObject2(entityName, properties, customProperties);
        }
        
        /// <summary>
        /// Sends the whole genericObject together with customProperties, and does not modify
        /// genericObject itself. Callers who need the stored state after the update must read it
        /// from the returned GenericObjectInfo2.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 UpdateObject2(VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 genericObject, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customProperties) {
            return base.Channel.UpdateObject2(genericObject, customProperties);
        }
        
        /// <summary>
        /// Returns nothing. A normal return is the only sign that the delete succeeded, because
        /// service-side failures surface as exceptions thrown from this call.
        /// </summary>
        public void DeleteObject2(string entityName, string id) {
            base.Channel.DeleteObject2(entityName, id);
        }
        
        /// <summary>
        /// QueryObject is part of the Client.Proxy object family, together with
        /// QueryObjectCollection, CreateObject, UpdateObject and DeleteObject. In this family
        /// objectName plus a GenericObjectKey identify the object, and the results are
        /// GenericObjectInfo rather than GenericObjectInfo2.
        /// </summary>
        public VideoOS.Management.Client.Proxy.GenericObjectInfo QueryObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad) {
            return base.Channel.QueryObject(objectName, objectKey, propertiesToLoad);
        }
        
        /// <summary>
        /// Takes the same objectName and objectKey as QueryObject, but returns an array of
        /// GenericObjectInfo instead of a single object.
        /// </summary>
        public VideoOS.Management.Client.Proxy.GenericObjectInfo[] QueryObjectCollection(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey objectKey, string[] propertiesToLoad) {
            return base.Channel.QueryObjectCollection(objectName, objectKey, propertiesToLoad);
        }
        
        public VideoOS.Management.Client.Proxy.GenericObjectInfo CreateObject(string objectName, VideoOS.Management.Client.Proxy.ObjectPropertyInfo[] properties) {
            return base.Channel.CreateObject(objectName, properties);
        }
        
        /// <summary>
        /// Unlike UpdateObject2, this takes objectName as a separate argument next to the object
        /// being updated. It sends no custom properties.
        /// </summary>
        public VideoOS.Management.Client.Proxy.GenericObjectInfo UpdateObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectInfo genericObject) {
            return base.Channel.UpdateObject(objectName, genericObject);
        }
        
        /// <summary>
        /// Identifies the object to delete by objectName and a GenericObjectKey, not by the string
        /// id used by DeleteObject2.
        /// </summary>
        public void DeleteObject(string objectName, VideoOS.Management.Client.Proxy.GenericObjectKey key) {
            base.Channel.DeleteObject(objectName, key);
        }
        
        /// <summary>
        /// Lists server groups under parentGroupId for the structure named by groupStructureType.
        /// Both strings are forwarded unchecked.
        /// </summary>
        public VideoOS.Management.Client.Proxy.ServerGroupInfo[] QueryServerGroups(string groupStructureType, string parentGroupId) {
            return base.Channel.QueryServerGroups(groupStructureType, parentGroupId);
        }
        
        public VideoOS.Management.Client.Proxy.ServerGroupInfo QueryServerGroupById(string parentGroupId, string serverGroupId) {
            return base.Channel.QueryServerGroupById(parentGroupId, serverGroupId);
        }
        
        public VideoOS.Management.Client.Proxy.ServerGroupInfo QueryServerGroupByName(string parentGroupId, string name) {
            return base.Channel.QueryServerGroupByName(parentGroupId, name);
        }
        
        /// <summary>
        /// groupStructureType and parentGroupId place the new group. serverGroupOptions is sent as
        /// given, and the returned ServerGroupInfo describes the created group.
        /// </summary>
        public VideoOS.Management.Client.Proxy.ServerGroupInfo CreateServerGroup(string name, string description, string groupStructureType, string parentGroupId, VideoOS.Management.Client.Proxy.ServerGroupOptions serverGroupOptions) {
            return base.Channel.CreateServerGroup(name, description, groupStructureType, parentGroupId, serverGroupOptions);
        }
        
        /// <summary>
        /// Update takes serverGroupId but no structure type or parent. Changing the parent is done
        /// through MoveServerGroup instead.
        /// </summary>
        public VideoOS.Management.Client.Proxy.ServerGroupInfo UpdateServerGroup(string serverGroupId, string name, string description, VideoOS.Management.Client.Proxy.ServerGroupOptions serverGroupOptions) {
            return base.Channel.UpdateServerGroup(serverGroupId, name, description, serverGroupOptions);
        }
        
        /// <summary>
        /// Void call. A normal return is the only sign that the delete succeeded.
        /// </summary>
        public void DeleteServerGroup(string serverGroupId) {
            base.Channel.DeleteServerGroup(serverGroupId);
        }
        
        /// <summary>
        /// Moves the group identified by serverGroupId under newParentGroupId. Neither id is
        /// checked here.
        /// </summary>
        public void MoveServerGroup(string serverGroupId, string newParentGroupId) {
            base.Channel.MoveServerGroup(serverGroupId, newParentGroupId);
        }
        
        public VideoOS.Management.Client.Proxy.CustomPropertyInfo[] GetCustomProperties(string objectId) {
            return base.Channel.GetCustomProperties(objectId);
        }
        
        public VideoOS.Management.Client.Proxy.CustomPropertyInfo GetCustomProperty(string objectId, string name) {
            return base.Channel.GetCustomProperty(objectId, name);
        }
        
        public void UpdateCustomProperties(string objectId, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] customPropertyArray) {
            base.Channel.UpdateCustomProperties(objectId, customPropertyArray);
        }
        
        public void DeleteCustomProperty(string objectId, string name) {
            base.Channel.DeleteCustomProperty(objectId, name);
        }
        
        public VideoOS.Management.Client.Proxy.UserDefinedEventInfo[] QueryUserDefinedEvents(string parentId) {
            return base.Channel.QueryUserDefinedEvents(parentId);
        }
        
        public VideoOS.Management.Client.Proxy.UserDefinedEventInfo QueryUserDefinedEvent(string parentId, string name) {
            return base.Channel.QueryUserDefinedEvent(parentId, name);
        }
        
        /// <summary>
        /// Creates an event under parentId with the given name and subtype. The returned
        /// UserDefinedEventInfo carries the id that the update, delete and trigger calls take.
        /// </summary>
        public VideoOS.Management.Client.Proxy.UserDefinedEventInfo CreateUserDefinedEvent(string parentId, string name, string subtype) {
            return base.Channel.CreateUserDefinedEvent(parentId, name, subtype);
        }
        
        public VideoOS.Management.Client.Proxy.UserDefinedEventInfo UpdateUserDefinedEvent(string userDefinedEventId, string name) {
            return base.Channel.UpdateUserDefinedEvent(userDefinedEventId, name);
        }
        
        public void DeleteUserDefinedEvent(string userDefinedEventId) {
            base.Channel.DeleteUserDefinedEvent(userDefinedEventId);
        }
        
        /// <summary>
        /// TriggerUserDefinedEvent and TriggerUserDefinedEvent2 have identical signatures but map
        /// to separate contract operations, so callers must pick the one the server expects.
        /// </summary>
        public void TriggerUserDefinedEvent(string userDefinedEventId) {
            base.Channel.TriggerUserDefinedEvent(userDefinedEventId);
        }
        
        public void TriggerUserDefinedEvent2(string userDefinedEventId) {
            base.Channel.TriggerUserDefinedEvent2(userDefinedEventId);
        }
        
        /// <summary>
        /// The Guid arguments are value types and cannot be null. The two Guid arrays and
        /// customData are sent as given, including null.
        /// </summary>
        public void TriggerPluginEvent(System.Guid pluginEventId, System.Guid sourceId, System.Guid[] metadataDeviceIds, System.Guid[] metadataDeviceGroupIds, string customData) {
            base.Channel.TriggerPluginEvent(pluginEventId, sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData);
        }
        
        /// <summary>
        /// Triggers several plugin events in one call. It uses the Common.PluginEventInfo type
        /// rather than the separate arguments of TriggerPluginEvent.
        /// </summary>
        public void TriggerPluginEventBulk(VideoOS.Management.Common.PluginEventInfo[] pluginEvents) {
            base.Channel.TriggerPluginEventBulk(pluginEvents);
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo[] QueryAllSlaveSites() {
            return base.Channel.QueryAllSlaveSites();
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo[] QuerySlaveSites(string siteId) {
            return base.Channel.QuerySlaveSites(siteId);
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo QuerySlaveSite(string siteId) {
            return base.Channel.QuerySlaveSite(siteId);
        }
        
        /// <summary>
        /// QueryHomeSite and QueryMasterSite take no argument, so the site they return is decided
        /// entirely by the server this client is connected to.
        /// </summary>
        public VideoOS.Management.Client.Proxy.SiteInfo QueryHomeSite() {
            return base.Channel.QueryHomeSite();
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo QueryMasterSite() {
            return base.Channel.QueryMasterSite();
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo CreateSlaveSite(string slaveSiteId, VideoOS.Management.Common.ServerAddress[] slaveSiteAddresses, string slaveSiteVersion) {
            return base.Channel.CreateSlaveSite(slaveSiteId, slaveSiteAddresses, slaveSiteVersion);
        }
        
        /// <summary>
        /// Mirrors CreateSlaveSite for the master side. The addresses array and the version string
        /// are forwarded unchanged.
        /// </summary>
        public VideoOS.Management.Client.Proxy.SiteInfo CreateMasterSite(string masterSiteId, VideoOS.Management.Common.ServerAddress[] masterSiteAddresses, string masterSiteVersion) {
            return base.Channel.CreateMasterSite(masterSiteId, masterSiteAddresses, masterSiteVersion);
        }
        
        /// <summary>
        /// UpdateSite takes no site id, only name, description and addresses.
        /// </summary>
        public VideoOS.Management.Client.Proxy.SiteInfo UpdateSite(string name, string description, VideoOS.Management.Common.ServerAddress[] addresses) {
            return base.Channel.UpdateSite(name, description, addresses);
        }
        
        public void DeleteSite(string siteId) {
            base.Channel.DeleteSite(siteId);
        }
        
        public VideoOS.Management.Client.Proxy.SiteInfo AuthorizeMaster() {
            return base.Channel.AuthorizeMaster();
        }
        
        /// <summary>
        /// The method names here must match IManagementServerService exactly, because the class
        /// implements that interface. Renaming a method such as SyncronizeSite without also
        /// changing the interface stops the class from compiling.
        /// </summary>
        public void SyncronizeSite(string siteId) {
            base.Channel.SyncronizeSite(siteId);
        }
        
        public void MarkInconsistent(string siteId) {
            base.Channel.MarkInconsistent(siteId);
        }
        
        /// <summary>
        /// Takes no site id and returns nothing. Any effect is visible only through later queries.
        /// </summary>
        public void TriggerFullSiteSynchronization() {
            base.Channel.TriggerFullSiteSynchronization();
        }
        
        /// <summary>
        /// Storage and device operations below return TaskInfo. QueryTask, StopEdgeStorageRetrieval
        /// and CleanupTask all take a taskId string.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo[] QueryTasks() {
            return base.Channel.QueryTasks();
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo[] QueryTasksByRecordingServer(string recordingServerId) {
            return base.Channel.QueryTasksByRecordingServer(recordingServerId);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo QueryTask(string taskId) {
            return base.Channel.QueryTask(taskId);
        }
        
        /// <summary>
        /// Moving a storage returns a TaskInfo rather than waiting here for the data move to
        /// finish.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo MoveRecordingStorage(string recordingStorageId, string newPath) {
            return base.Channel.MoveRecordingStorage(recordingStorageId, newPath);
        }
        
        /// <summary>
        /// deleteIfOffline is forwarded as given. This method does not check whether the storage is
        /// offline.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline) {
            return base.Channel.DeleteRecordingStorage(recordingStorageId, deleteIfOffline);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo MoveArchiveStorage(string archiveStorageId, string newPath) {
            return base.Channel.MoveArchiveStorage(archiveStorageId, newPath);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline) {
            return base.Channel.DeleteArchiveStorage(archiveStorageId, deleteIfOffline);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo TruncateDeviceStorage(string deviceId) {
            return base.Channel.TruncateDeviceStorage(deviceId);
        }
        
        /// <summary>
        /// moveData is passed straight through, and the choice it makes is applied by the service.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo ChangeDeviceRecordingStorage(string deviceId, string newStorageId, bool moveData) {
            return base.Channel.ChangeDeviceRecordingStorage(deviceId, newStorageId, moveData);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo[] EnableRecordingStorageEncryption(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password) {
            return base.Channel.EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo[] DisableRecordingStorageEncryption(string recordingStorageId, string password) {
            return base.Channel.DisableRecordingStorageEncryption(recordingStorageId, password);
        }
        
        public VideoOS.Management.Client.Proxy.TaskInfo ChangeRecordingStorageEncryptionMethod(string recordingStorageId, VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod, string password) {
            return base.Channel.ChangeRecordingStorageEncryptionMethod(recordingStorageId, encryptionMethod, password);
        }
        
        /// <summary>
        /// Both oldPassword and newPassword are sent in one request. No comparison between them
        /// happens on this side.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword) {
            return base.Channel.ChangeRecordingStorageEncryptionPassword(recordingStorageId, oldPassword, newPassword);
        }
        
        /// <summary>
        /// startTime and endTime are sent with whatever DateTimeKind they carry. This method does
        /// not check that startTime precedes endTime.
        /// </summary>
        public VideoOS.Management.Client.Proxy.TaskInfo RequestEdgeStorageRetrieval(string deviceId, System.DateTime startTime, System.DateTime endTime, string metadata) {
            return base.Channel.RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata);
        }
        
        public void StopEdgeStorageRetrieval(string taskId) {
            base.Channel.StopEdgeStorageRetrieval(taskId);
        }
        
        public void CleanupTask(string taskId) {
            base.Channel.CleanupTask(taskId);
        }
        
        /// <summary>
        /// QueryBasicUsers takes no argument. The overloads below look up users by id, by sid, or
        /// by an ids array.
        /// </summary>
        public VideoOS.Management.Client.Proxy.BasicUserInfo[] QueryBasicUsers() {
            return base.Channel.QueryBasicUsers();
        }
        
        public VideoOS.Management.Client.Proxy.BasicUserInfo QueryBasicUserById(string id) {
            return base.Channel.QueryBasicUserById(id);
        }
        
        public VideoOS.Management.Client.Proxy.BasicUserInfo QueryBasicUserBySid(string sid) {
            return base.Channel.QueryBasicUserBySid(sid);
        }
        
        public VideoOS.Management.Client.Proxy.BasicUserInfo[] QueryBasicUsersByIds(string[] ids) {
            return base.Channel.QueryBasicUsersByIds(ids);
        }
        
        public VideoOS.Management.Client.Proxy.BasicUserInfo CreateBasicUser(string id, string userName, string password, string description, bool canChangePassword) {
            return base.Channel.CreateBasicUser(id, userName, password, description, canChangePassword);
        }
        
        public VideoOS.Management.Client.Proxy.BasicUserInfo UpdateBasicUser(string id, string userName, string description, bool canChangePassword) {
            return base.Channel.UpdateBasicUser(id, userName, description, canChangePassword);
        }
        
        public void DeleteBasicUser(string id) {
            base.Channel.DeleteBasicUser(id);
        }
        
        public void ChangePasswordBasicUser(string id, string newPassword) {
            base.Channel.ChangePasswordBasicUser(id, newPassword);
        }

        /// <summary>
        /// The monitor methods address a monitor by monitorId. The view-changing ones return the
        /// updated view as GenericObjectInfo2.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyLayoutGeneric(string monitorId, string layoutId)
        {
            return base.Channel.ApplyLayoutGeneric(monitorId, layoutId);
        }

        /// <summary>
        /// cameras and cameraGroups are separate arrays, and either may be null or empty when
        /// passed through. fromPosition is an int that is not range-checked here.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyCamerasToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            return base.Channel.ApplyCamerasToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyCamerasAndLayoutToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            return base.Channel.ApplyCamerasAndLayoutToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition, layoutId);
        }

        /// <summary>
        /// viewItemXmls are raw XML strings that this client does not parse. fromPosition is
        /// forwarded as given.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyViewItemXmlsToMonitorViewGeneric(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return base.Channel.ApplyViewItemXmlsToMonitorViewGeneric(monitorId, viewItemXmls, fromPosition);
        }

        /// <summary>
        /// xmlState is an unparsed string. The call returns nothing.
        /// </summary>
        public void ApplyMonitorStateToMonitorGeneric(string monitorId, string xmlState)
        {
            base.Channel.ApplyMonitorStateToMonitorGeneric(monitorId, xmlState);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyTextAndLayoutToMonitorViewGeneric(string monitorId, string messageToDisplay, int fromPosition, string layoutId)
        {
            return base.Channel.ApplyTextAndLayoutToMonitorViewGeneric(monitorId, messageToDisplay, fromPosition, layoutId);
        }

        /// <summary>
        /// Removes the listed cameras and camera groups from the monitor's view. It returns
        /// nothing, unlike the methods that apply content.
        /// </summary>
        public void RemoveCamerasFromMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups)
        {
            base.Channel.RemoveCamerasFromMonitorViewGeneric(monitorId, cameras, cameraGroups);
        }

        public void ActivateVideoWallPreset(string videoWallPresetId)
        {
            base.Channel.ActivateVideoWallPreset(videoWallPresetId);
        }

        /// <summary>
        /// The slave site addresses arrive as one XML string, not a ServerAddress array. The string
        /// is forwarded as is.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 AttachSlaveSite2(string slaveSiteId, string slaveSiteAddressesXml, string slaveSiteVersion)
        {
            return base.Channel.AttachSlaveSite2(slaveSiteId, slaveSiteAddressesXml, slaveSiteVersion);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 AttachMasterSite2(string masterSiteId, string masterSiteAddressesXml, string masterSiteVersion)
        {
            return base.Channel.AttachMasterSite2(masterSiteId, masterSiteAddressesXml, masterSiteVersion);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 AuthorizeMaster2()
        {
            return base.Channel.AuthorizeMaster2();
        }

        /// <summary>
        /// The status comes back as a bare int, which this method does not interpret.
        /// </summary>
        public int GetServerStatus()
        {
            return base.Channel.GetServerStatus();
        }

        /// <summary>
        /// The view, its custom properties, and per-item property arrays are sent together in one
        /// call. The two jagged arrays are forwarded without any check that their outer lengths
        /// agree.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 CreateViewGeneric(string viewGroupId, VideoOS.Management.VmoClient.Proxy.ObjectPropertyInfo2[] viewProperties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[] viewCustomProperties, VideoOS.Management.VmoClient.Proxy.ObjectPropertyInfo2[][] viewItemsProperties, VideoOS.Management.Client.Proxy.CustomPropertyInfo[][] viewItemsCustomProperties)
        {
            return base.Channel.CreateViewGeneric(viewGroupId, viewProperties, viewCustomProperties, viewItemsProperties, viewItemsCustomProperties);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ClearViewGeneric(string viewId)
        {
            return base.Channel.ClearViewGeneric(viewId);
        }

        /// <summary>
        /// Applies the contents of sourceViewId to destinationViewId. The returned object is the
        /// service's reply for the operation.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ApplyViewToViewGeneric(string sourceViewId, string destinationViewId)
        {
            return base.Channel.ApplyViewToViewGeneric(sourceViewId, destinationViewId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 ClearViewItemGeneric(string viewItemId)
        {
            return base.Channel.ClearViewItemGeneric(viewItemId);
        }

        /// <summary>
        /// ChangeViewItemId replaces existingId with newId and returns nothing. Neither id is
        /// validated here.
        /// </summary>
        public void ChangeViewItemId(string existingId, string newId)
        {
            base.Channel.ChangeViewItemId(existingId, newId);
        }

        /// <summary>
        /// The three information queries take a single id each and return a GenericObjectInfo2 with
        /// whatever properties the service fills.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 GetRecordingServerInformation(string recordingServerId)
        {
            return base.Channel.GetRecordingServerInformation(recordingServerId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 GetRecordingStorageInformation(string recordingStorageId)
        {
            return base.Channel.GetRecordingStorageInformation(recordingStorageId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 GetArchiveStorageInformation(string archiveStorageId)
        {
            return base.Channel.GetArchiveStorageInformation(archiveStorageId);
        }

        public void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            base.Channel.SetRecordingStorageAsDefault(recordingStorageId);
        }

        /// <summary>
        /// The flag is sent as given. Calling with false is the same operation as calling with
        /// true, just with the other value.
        /// </summary>
        public void EnableFramerateReduction(string archiveStorageId, bool enable)
        {
            base.Channel.EnableFramerateReduction(archiveStorageId, enable);
        }

        /// <summary>
        /// Returns the service's bool verdict on the password. A false result is not turned into an
        /// exception here.
        /// </summary>
        public bool ValidateEncryptionPassword(string recordingStorageId, string password)
        {
            return base.Channel.ValidateEncryptionPassword(recordingStorageId, password);
        }

        /// <summary>
        /// Queries state sources either by ids or by types. Both arrays are forwarded unchanged.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            return base.Channel.QuerySystemMonitorStateSourcesByIds(ids);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            return base.Channel.QuerySystemMonitorStateSourcesByTypes(types);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryAllRuleSources()
        {
            return base.Channel.QueryAllRuleSources();
        }

        /// <summary>
        /// markedDataTypes is a Common.MarkedDataDefinitions value sent as given. realTime is
        /// forwarded without interpretation.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.MarkedDataReferenceInfo2 QueryMarkedDataReference(string[] deviceIds, bool realTime, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataTypes)
        {
            return base.Channel.QueryMarkedDataReference(deviceIds, realTime, markedDataTypes);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 QueryMarkedData(string markedDataId)
        {
            return base.Channel.QueryMarkedData(markedDataId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryBookmarksSearch(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            return base.Channel.QueryBookmarksSearch(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, optFromBookmarkId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryBookmarksSearch2(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId)
        {
            return base.Channel.QueryBookmarksSearch2(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, optFromBookmarkId);
        }

        /// <summary>
        /// The eight DateTime bounds are value types, so callers must supply a value for every one
        /// even when they do not want that filter. pageIndex, pageSize and sortOrder are forwarded
        /// unchecked.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryMarkedDataSearch(string[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFromTime, System.DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            return base.Channel.QueryMarkedDataSearch(deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending);
        }

        /// <summary>
        /// QueryMarkedDataSearch2 extends QueryMarkedDataSearch with the same search flags and
        /// filters that QueryBookmarksSearch2 adds. The remaining arguments keep their order.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryMarkedDataSearch2(string[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFromTime, System.DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            return base.Channel.QueryMarkedDataSearch2(deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 CreateMarkedData(VideoOS.Management.VmoClient.Proxy.ObjectPropertyInfo2[] properties)
        {
            return base.Channel.CreateMarkedData(properties);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 UpdateMarkedData(VideoOS.Management.VmoClient.Proxy.ObjectPropertyInfo2[] properties)
        {
            return base.Channel.UpdateMarkedData(properties);
        }

        /// <summary>
        /// Deletion needs both the id and a markedDataType.
        /// </summary>
        public void DeleteMarkedData(string markedDataId, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            base.Channel.DeleteMarkedData(markedDataId, markedDataType);
        }

        public void DeleteBookmarksByDeviceIdBeforeTime(VideoOS.Management.Common.MediaStatusEntry mediaStatus)
        {
            base.Channel.DeleteBookmarksByDeviceIdBeforeTime(mediaStatus);
        }

        /// <summary>
        /// Enable, disable, stop and move each address a failover server by failoverServerId. All
        /// of them return nothing.
        /// </summary>
        public void EnableFailoverServer(string failoverServerId)
        {
            base.Channel.EnableFailoverServer(failoverServerId);
        }

        public void DisableFailoverServer(string failoverServerId)
        {
            base.Channel.DisableFailoverServer(failoverServerId);
        }

        public void StopFailoverService(string failoverServerId)
        {
            base.Channel.StopFailoverService(failoverServerId);
        }

        /// <summary>
        /// insertAtPosition is forwarded without a range check.
        /// </summary>
        public void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition)
        {
            base.Channel.MoveFailoverServer(failoverServerId, newParentId, insertAtPosition);
        }

        /// <summary>
        /// The used flag is forwarded unchanged. The failover and active-driver queries below take
        /// no such flag.
        /// </summary>
        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used)
        {
            return base.Channel.QueryRecordingServerHardwareDrivers(recordingServerId, used);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryFailoverServerHardwareDrivers(string failoverServerId)
        {
            return base.Channel.QueryFailoverServerHardwareDrivers(failoverServerId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2[] QueryActiveRecordingServerHardwareDrivers(string recordingServerId)
        {
            return base.Channel.QueryActiveRecordingServerHardwareDrivers(recordingServerId);
        }

        public VideoOS.Management.VmoClient.Proxy.GenericObjectInfo2 QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            return base.Channel.QueryActiveHardwareDriver(recordingServerId, driverId);
        }

        public void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, System.DateTime time)
        {
            base.Channel.DeleteServerTasksByDeviceIdBeforeTime(deviceId, time);
        }

        /// <summary>
        /// Priority moves take only the profile id and return nothing. The resulting order can only
        /// be seen through later queries.
        /// </summary>
        public void ClientProfileMovePriorityUp(string id)
        {
            base.Channel.ClientProfileMovePriorityUp(id);
        }

        public void ClientProfileMovePriorityDown(string id)
        {
            base.Channel.ClientProfileMovePriorityDown(id);
        }

        public string QueryActiveManagementClientProfileId()
        {
            return base.Channel.QueryActiveManagementClientProfileId();
        }

        public string QueryActiveSmartClientProfileId()
        {
            return base.Channel.QueryActiveSmartClientProfileId();
        }

        public string QueryActiveSmartClientProfileIdBySid(string sid)
        {
            return base.Channel.QueryActiveSmartClientProfileIdBySid(sid);
        }

        public void AttachClientProfileToRole(string id, string roleId)
        {
            base.Channel.AttachClientProfileToRole(id, roleId);
        }

        public void SetSystemSetting(string name, string value)
        {
            base.Channel.SetSystemSetting(name, value);
        }

        public string GetSystemSetting(string name)
        {
            return base.Channel.GetSystemSetting(name);
        }

        /// <summary>
        /// Returns the service's bool for featureName. GetFeatureParameterValue returns a string
        /// that this method does not parse.
        /// </summary>
        public bool IsFeatureLicensed(string featureName)
        {
            return base.Channel.IsFeatureLicensed(featureName);
        }

        public string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return base.Channel.GetFeatureParameterValue(featureName, parameterName);
        }

        /// <summary>
        /// license is sent as a byte array together with ownerXml and sitesInformation. None of
        /// them is inspected here.
        /// </summary>
        public void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            base.Channel.UpdateLicense(license, ownerXml, sitesInformation);
        }

        /// <summary>
        /// Returns the last activation error as a VMOExceptionDetail value instead of throwing it.
        /// </summary>
        public VideoOS.Management.Common.VMOExceptionDetail GetLastAutomaticActivationError()
        {
            return base.Channel.GetLastAutomaticActivationError();
        }

        public void UpdateQuadaRoLicenseRequestPart(string license)
        {
            base.Channel.UpdateQuadaRoLicenseRequestPart(license);
        }

        /// <summary>
        /// Queues activation and returns nothing, so any failure can be read later through
        /// GetLastAutomaticActivationError.
        /// </summary>
        public void QueueAutomaticActivation()
        {
            base.Channel.QueueAutomaticActivation();
        }

        public void RefreshLicenseCache()
        {
            base.Channel.RefreshLicenseCache();
        }
        
        /// <summary>
        /// serviceIds is forwarded as given, including null or empty, and the call returns nothing.
        /// </summary>
        public void ResolveDataCollectorIdOnRegisteredServices(string[] serviceIds)
        {
            base.Channel.ResolveDataCollectorIdOnRegisteredServices(serviceIds);
        }
    }
}
