/*
 * WCF service contract listing the management server's remote operations, grouped by region:
 * generic object access, storage, users, monitors, federated sites, views, recording servers,
 * system monitor and rules, marked data, failover, drivers, server tasks, client profiles,
 * settings and licensing. Most data crosses the wire as GenericObject2, ObjectProperty2 and
 * CustomProperty arrays rather than typed entities. This lets one set of calls serve many entity
 * kinds, chosen by entityName strings and addressed by string ids. Every operation except the last
 * declares VMOExceptionDetail as its fault type, so clients can catch those errors as
 * FaultException<VMOExceptionDetail>.
 */
using System;
using System.ServiceModel;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The Namespace value becomes the XML namespace of this contract's messages and metadata, so
    /// changing it breaks every client built against the current value. Operation names must be
    /// unique within a WCF contract. A changed signature therefore needs a new name, as the
    /// 2-suffixed operations have, rather than an overload, and existing clients keep the first
    /// form unchanged.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/ManagementServerService/2008/06/Vmo/01")]
    interface IManagementServerService
    {
        #region common and central management service

        /// <summary>
        /// Generic entry point that selects work by a function name string. Arguments and results
        /// are both GenericObject2 arrays, so the contract itself fixes neither their count nor
        /// their shape.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] Execute(string functionName, GenericObject2[] parameters); 

        /// <summary>
        /// Takes one entity name, one id and a propertiesToLoad string array, and returns a single
        /// GenericObject2; QueryObjects below is the batch form, which takes an id array.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 QueryObject2(string entityName, string id, string[] propertiesToLoad);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryObjects(string entityName, string[] ids, string[] propertiesToLoad);

        /// <summary>
        /// Returns plain strings, not objects, for a parent given as an entity name plus id. A
        /// caller that needs the objects makes a second call such as QueryObjects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string[] QueryObjectCollectionIds(string entityName, string parentEntityName, string parentId, string[] propertiesToLoad);

        /// <summary>
        /// Create takes ordinary and custom properties as separate arrays, while UpdateObject2
        /// sends back a whole GenericObject2 instead of a property list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 CreateObject2(string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 UpdateObject2(GenericObject2 genericObject, CustomProperty[] customProperties);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteObject2(string entityName, string id);

        /// <summary>
        /// These two return the typed ServerGroupOld instead of GenericObject2, and groups are
        /// scoped by a groupStructureType string plus a parent group id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ServerGroupOld[] QueryServerGroups(string groupStructureType, string parentGroupId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ServerGroupOld CreateServerGroup(string name, string description, string groupStructureType, string parentGroupId, ServerGroupOptions serverGroupOptions);

        /// <summary>
        /// Custom properties are addressed by object id, and optionally by name, through their own
        /// calls. They can be read or changed without sending the object they belong to.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        CustomProperty[] GetCustomProperties(string objectId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        CustomProperty GetCustomProperty(string objectId, string name);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UpdateCustomProperties(string objectId, CustomProperty[] customPropertyArray);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteCustomProperty(string objectId, string name);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void TriggerUserDefinedEvent2(string userDefinedEventId);
        
        /// <summary>
        /// Ids here are Guids, while most other operations use strings. TriggerPluginEventBulk
        /// carries many events in one call as PluginEventInfo items.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void TriggerPluginEvent(Guid pluginEventId, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void TriggerPluginEventBulk(PluginEventInfo[] pluginEvents);

        /// <summary>
        /// The site operations take a siteId string. TriggerFullSiteSynchronization takes no
        /// arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteSite(string siteId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void SyncronizeSite(string siteId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void MarkInconsistent(string siteId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void TriggerFullSiteSynchronization();        
        #endregion common and central management service

        #region storage service

        /// <summary>
        /// Enable and disable both take a password and return TaskOld arrays rather than void. The
        /// task operations below take a taskId string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        TaskOld[] EnableRecordingStorageEncryption(string recordingStorageId, EncryptionMethod encryptionMethod, string password);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        TaskOld[] DisableRecordingStorageEncryption(string recordingStorageId, string password);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void StopEdgeStorageRetrieval(string taskId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void CleanupTask(string taskId);

        #endregion storage service

        #region user management

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ChangePasswordBasicUser(string id, string newPassword);
        #endregion user management

        #region monitor service

        /// <summary>
        /// Monitor operations name the monitor by string id and mostly return a GenericObject2.
        /// ApplyMonitorStateToMonitorGeneric and RemoveCamerasFromMonitorViewGeneric return
        /// nothing, and state is passed as an XML string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyLayoutGeneric(string monitorId, string layoutId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyCamerasToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyCamerasAndLayoutToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyViewItemXmlsToMonitorViewGeneric(string monitorId, string[] viewItemXmls, int fromPosition);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ApplyMonitorStateToMonitorGeneric(string monitorId, string xmlState);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyTextAndLayoutToMonitorViewGeneric(string monitorId, string messageToDisplay, int fromPosition, string layoutId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RemoveCamerasFromMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ActivateVideoWallPreset(string videoWallPresetId);

        #endregion monitor service

        #region federated architecture service

        /// <summary>
        /// The attach calls send the other site's addresses as one XML string plus a version
        /// string. GetServerStatus returns a bare int whose values this contract does not define.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 AttachSlaveSite2(string slaveSiteId, string slaveSiteAddressesXml, string slaveSiteVersion);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 AttachMasterSite2(string masterSiteId, string masterSiteAddressesXml, string masterSiteVersion);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 AuthorizeMaster2();

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        int GetServerStatus();

        #endregion federated architecture service

        #region IView service

        /// <summary>
        /// Creates a view and its items in one call. View-level properties arrive as flat arrays
        /// and item-level properties as arrays of arrays, one inner array per item.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 CreateViewGeneric(string viewGroupId, ObjectProperty2[] viewProperties, CustomProperty[] viewCustomProperties, ObjectProperty2[][] viewItemsProperties, CustomProperty[][] viewItemsCustomProperties);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ClearViewGeneric(string viewId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ApplyViewToViewGeneric(string sourceViewId, string destinationViewId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 ClearViewItemGeneric(string viewItemId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ChangeViewItemId(string existingId, string newId);

        #endregion IView service

        #region archive, storage and recording server service
        
        /// <summary>
        /// Each of these information calls takes a single string id and returns a GenericObject2;
        /// ValidateEncryptionPassword answers with a bool.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 GetRecordingServerInformation(string recordingServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 GetRecordingStorageInformation(string recordingStorageId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 GetArchiveStorageInformation(string archiveStorageId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void SetRecordingStorageAsDefault(string recordingStorageId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableFramerateReduction(string archiveStorageId, bool enable);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool ValidateEncryptionPassword(string recordingStorageId, string password);

        #endregion archive, storage and recording server service

        #region system monitor and business rule service

        /// <summary>
        /// System monitor state sources can be fetched by ids or by type names, and
        /// QueryAllRuleSources takes no filter at all.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QuerySystemMonitorStateSourcesByIds(string[] ids);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QuerySystemMonitorStateSourcesByTypes(string[] types);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryAllRuleSources();

        #endregion system monitor and business rule service

        #region marked data and bookmark service

        /// <summary>
        /// Selects marked data by device ids, a realTime flag and a MarkedDataTypes value, and
        /// returns the typed MarkedDataReference2 rather than a GenericObject2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MarkedDataReference2 QueryMarkedDataReference(string[] deviceIds, bool realTime, MarkedDataDefinitions.MarkedDataTypes markedDataTypes);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 QueryMarkedData(string markedDataId);

        /// <summary>
        /// QueryBookmarksSearch2 keeps this operation's leading parameters and adds search-scope
        /// flags plus header and description filters before optFromBookmarkId. The first form stays
        /// available unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryBookmarksSearch2(DateTime centerTime, DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId);

        /// <summary>
        /// Paged search driven by pageIndex, pageSize, a sortOrder string and sortAscending, with
        /// five from/to DateTime pairs. DateTime is a value type and cannot be null, so every bound
        /// must be sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryMarkedDataSearch(string[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFromTime, DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending);
        
        /// <summary>
        /// Same as QueryMarkedDataSearch, but with the four search-scope flags and the header and
        /// description filters inserted after searchText.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryMarkedDataSearch2(string[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFromTime, DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending);

        /// <summary>
        /// Create and update take only an ObjectProperty2 array, with no entity name or id
        /// parameter, so anything that identifies the record must travel inside the properties.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 CreateMarkedData(ObjectProperty2[] properties);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 UpdateMarkedData(ObjectProperty2[] properties);

        /// <summary>
        /// Deletion needs the marked data type as well as the id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteMarkedData(string markedDataId, MarkedDataDefinitions.MarkedDataTypes markedDataType);

        /// <summary>
        /// Takes a single MediaStatusEntry instead of separate device id and time arguments, unlike
        /// the server task variant below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus);

        #endregion marked data and bookmark service

        #region failover service

        /// <summary>
        /// Failover servers are addressed by string id. MoveFailoverServer also takes a new parent
        /// id and an int insert position.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableFailoverServer(string failoverServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DisableFailoverServer(string failoverServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void StopFailoverService(string failoverServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition);

        #endregion

        #region hardware device driver service

        /// <summary>
        /// The recording-server variant takes a used flag. The failover variant takes only the
        /// server id, and the active variants can narrow the result to one driver id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryFailoverServerHardwareDrivers(string failoverServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2[] QueryActiveRecordingServerHardwareDrivers(string recordingServerId);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        GenericObject2 QueryActiveHardwareDriver(string recordingServerId, string driverId);

        #endregion hardware device driver service

        #region service ServerTask

        /// <summary>
        /// Deletes by a device id string and a DateTime cut-off.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, DateTime time);

        #endregion service ServerTask

        #region Client profile service
        
        /// <summary>
        /// Profile priority changes one step per call, so a caller moves a profile several places
        /// by repeating the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ClientProfileMovePriorityUp(string id);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ClientProfileMovePriorityDown(string id);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string QueryActiveManagementClientProfileId();

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string QueryActiveSmartClientProfileId();

        /// <summary>
        /// Like QueryActiveSmartClientProfileId, but for a sid supplied by the caller instead of no
        /// argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string QueryActiveSmartClientProfileIdBySid(string sid);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void AttachClientProfileToRole(string id, string roleId);
        #endregion

        #region SystemSettings service

        /// <summary>
        /// Unlike IManagementServerComponent.SetSystemSetting, which returns bool, this operation
        /// returns void, so no success flag reaches the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void SetSystemSetting(string name, string value);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string GetSystemSetting(string name);

        #endregion SystemSettings service

        #region License service

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool IsFeatureLicensed(string featureName);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string GetFeatureParameterValue(string featureName, string parameterName);

        /// <summary>
        /// The license arrives as raw bytes alongside owner and site information strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UpdateLicense(byte[] license, string ownerXml, string sitesInformation);

        /// <summary>
        /// Returns VMOExceptionDetail as an ordinary result, not as a fault, so a caller reads the
        /// error without catching anything.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VMOExceptionDetail GetLastAutomaticActivationError();
        
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UpdateQuadaRoLicenseRequestPart(string license);

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void QueueAutomaticActivation();

        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RefreshLicenseCache();

        #endregion License service

        /// <summary>
        /// The only operation without a FaultContract, so it declares no typed VMOExceptionDetail
        /// fault for clients to catch.
        /// </summary>
        [OperationContract]
        void ResolveDataCollectorIdOnRegisteredServices(string[] serviceIds);
    }
}
