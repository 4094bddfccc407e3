/*
 * Turns each call from the object model into one management server operation and turns the reply
 * back into VMOWebserviceObject. Initialize must run first, because every request goes through the
 * inherited ServiceClient inside Call. Outgoing objects pass through ToPropertyInfos,
 * ToGenericObjectInfo2 or ToObjectPropertyInfos, and custom properties through
 * ConvertToCustomPropertyInfos. Replies pass through a ToWebserviceObject overload chosen by the
 * reply's contract type. A null reply object is always returned as null rather than thrown on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.Common;
using BasicUserInfo = VideoOS.Management.Client.Proxy.BasicUserInfo;
using CustomPropertyInfo = VideoOS.Management.Client.Proxy.CustomPropertyInfo;
using EncryptionMethod = VideoOS.Management.Client.Proxy.EncryptionMethod;
using GenericObjectInfo = VideoOS.Management.Client.Proxy.GenericObjectInfo;
using GenericObjectKey = VideoOS.Management.Client.Proxy.GenericObjectKey;
using ObjectPropertyInfo = VideoOS.Management.Client.Proxy.ObjectPropertyInfo;
using ServerGroupInfo = VideoOS.Management.Client.Proxy.ServerGroupInfo;
using ServerGroupOptions = VideoOS.Management.Client.Proxy.ServerGroupOptions;
using SiteInfo = VideoOS.Management.Client.Proxy.SiteInfo;
using TaskInfo = VideoOS.Management.Client.Proxy.TaskInfo;
using UserDefinedEventInfo = VideoOS.Management.Client.Proxy.UserDefinedEventInfo;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// Wrapper for the ManagementServerService service. The generic operations (the "2" family)
    /// carry objects as entity name, id, properties and relations; the older typed operations
    /// carry the contracts of server groups, sites, tasks, basic users and user-defined events.
    /// Both come back as <see cref="VMOWebserviceObject"/>s with the property names that the
    /// object model reads.
    /// </summary>
    internal sealed class ManagementServerProxy : ProxyClientServiceBase<ManagementServerServiceClient>
    {
        public override string ServiceName => ResolveServiceName("ManagementServerService");

        /// <summary>
        /// This urn only names the service; the client that carries requests is built in Initialize
        /// from GetBinding and GetEndpointAddress.
        /// </summary>
        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:managementserverservice");

        /// <summary>
        /// Null until Initialize has run, because the null-conditional yields null while
        /// ServiceClient is null.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        internal ManagementServerProxy(ServerConnection serverConnection) : base(serverConnection)
        {
        }

        /// <summary>
        /// Can be called again to rebuild the client. The old client is closed first; if Close
        /// throws, for instance on a faulted channel, Abort tears it down instead, so the rebuild
        /// still goes ahead.
        /// </summary>
        public override void Initialize()
        {
            if (ServiceClient != null)
            {
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown rather than handled with Abort. No new
                    // client is then built, and IsInitialized keeps its earlier value.
                    throw;
                }
                catch
                {
                    ServiceClient.Abort();
                }
            }

            ServiceClient = new ManagementServerServiceClient(GetBinding(), GetEndpointAddress());
            // Endpoint and credentials are configured after construction but before any call,
            // because a WCF client's credentials become read-only once its channel factory opens.
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            // Set only after every earlier step has succeeded, so a failure anywhere above leaves
            // the flag unchanged.
            IsInitialized = true;
        }

        #region Generic objects

        internal VMOWebserviceObject QueryObject2(string entityName, string id, string[] propertiesToLoad)
        {
            // propertiesToLoad is sent as given. A null reply from the server comes back as null
            // rather than as an empty object.
            return ToWebserviceObject(Call(() => ServiceClient.QueryObject2(entityName, id, propertiesToLoad)));
        }

        internal VMOWebserviceObject[] QueryObjects2(string entityName, string[] ids, string[] propertiesToLoad)
        {
            // Calls the server's QueryObjects operation, whose GenericObjectInfo2 array goes
            // through ToWebserviceObjects. A null array from the server gives null, not an empty
            // array.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryObjects(entityName, ids, propertiesToLoad)));
        }

        internal string[] QueryRelationIds2(string entityName, string parentEntityName, string parentId, string[] propertiesToLoad)
        {
            // Only ids come back, and the server's array is returned without conversion.
            return Call(() => ServiceClient.QueryObjectCollectionIds(entityName, parentEntityName, parentId, propertiesToLoad));
        }

        internal VMOWebserviceObject CreateObject2(VMOWebserviceObject webserviceObject, CustomPropertyCollection customProperties)
        {
            // Only the collection's dirty entries are sent, each tagged with webserviceObject.Id.
            // A null collection is sent as null.
            CustomPropertyInfo[] customPropertyInfos = ConvertToCustomPropertyInfos(webserviceObject.Id, customProperties?.DirtyCustomPropertyArray());
            // The entity name is derived from webserviceObject.Type through
            // EntityNameAttributeHandlerWrapper. Only the properties go to the server, with no id
            // and no relations.
            return ToWebserviceObject(Call(() => ServiceClient.CreateObject2(EntityNameAttributeHandlerWrapper.GetEntityName(webserviceObject.Type),
                ToPropertyInfos(webserviceObject.Properties), customPropertyInfos)));
        }

        internal VMOWebserviceObject UpdateObject2(VMOWebserviceObject webserviceObject, CustomProperty[] customProperties)
        {
            // Unlike CreateObject2, this sends the whole object with its id and relations. The
            // custom properties are sent exactly as given, without any filtering to dirty entries.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateObject2(ToGenericObjectInfo2(webserviceObject),
                ConvertToCustomPropertyInfos(webserviceObject.Id, customProperties))));
        }

        internal void DeleteObject2(string entityName, string id)
        {
            // The entity name is passed as a plain string here, and nothing is returned.
            Call(() => ServiceClient.DeleteObject2(entityName, id));
        }

        internal VMOWebserviceObject[] Execute(string functionName, VMOWebserviceObject[] parameters)
        {
            // Each parameter goes through ToGenericObjectInfo2, which reads its Type, so every
            // element must be non-null. A null parameter array is sent as null.
            return ToWebserviceObjects(Call(() => ServiceClient.Execute(functionName, parameters?.Select(ToGenericObjectInfo2).ToArray())));
        }

        internal VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection viewProperties, CustomPropertyCollection customProperties,
            VmoPropertyCollection[] viewItemsProperties, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            // Select is called on viewItemsProperties directly, so it must not be null. A null
            // viewItemsCustomProperties is sent as null, and a null entry inside it becomes a null
            // array. All custom properties here carry a null object id.
            return ToWebserviceObject(Call(() => ServiceClient.CreateViewGeneric(viewGroupId, ToPropertyInfos(viewProperties),
                ConvertToCustomPropertyInfos(null, customProperties?.DirtyCustomPropertyArray()),
                viewItemsProperties.Select(ToPropertyInfos).ToArray(),
                viewItemsCustomProperties?.Select(c => ConvertToCustomPropertyInfos(null, c?.DirtyCustomPropertyArray())).ToArray())));
        }

        internal VMOWebserviceObject CreateMarkedData(VmoPropertyCollection properties)
        {
            // The whole marked data object is described by its properties; no id is passed
            // separately.
            return ToWebserviceObject(Call(() => ServiceClient.CreateMarkedData(ToPropertyInfos(properties))));
        }

        internal VMOWebserviceObject UpdateMarkedData(VMOWebserviceObject markedData)
        {
            // Only the properties are sent, so the server receives the object's id only if the
            // properties themselves hold it.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateMarkedData(ToPropertyInfos(markedData.Properties))));
        }

        internal VMOWebserviceObject QueryMarkedData(string markedDataId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryMarkedData(markedDataId)));
        }

        internal void DeleteMarkedData(string markedDataId, MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            Call(() => ServiceClient.DeleteMarkedData(markedDataId, markedDataType));
        }

        internal MarkedDataReference QueryMarkedDataReference(IVmoRepositories repositories, string[] deviceIds, bool realTime, MarkedDataDefinitions.MarkedDataTypes markedDataTypes)
        {
            // A null reply gives null. A reply without a device list gets an empty array, so the
            // MarkedDataReference constructor always receives an array.
            MarkedDataReferenceInfo2 reference = Call(() => ServiceClient.QueryMarkedDataReference(deviceIds, realTime, markedDataTypes));
            return reference == null ? null : new MarkedDataReference(repositories, reference.Reference, reference.Time, reference.Devices ?? new string[0]);
        }

        internal VMOWebserviceObject[] QueryMarkedDataSearch(string[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFromTime,
            DateTime retentionExpireToTime, int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            // Every filter, including both ends of each time range, goes to the server unchanged.
            // Paging is by pageIndex and pageSize, and ordering by sortOrder and sortAscending.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryMarkedDataSearch(deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime,
                markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending)));
        }

        internal VMOWebserviceObject[] QueryMarkedDataSearch2(string[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference,
            bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime,
            DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFromTime, DateTime retentionExpireToTime,
            int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            // Adds the four search flags and the header and description filters to the parameters
            // of QueryMarkedDataSearch. All values pass through unchanged, and the result converts
            // the same way.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryMarkedDataSearch2(deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser,
                headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime,
                retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending)));
        }

        internal VMOWebserviceObject[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds,
            string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            // Each DeviceType is sent as its ToString() name through ToNames, and a null array
            // stays null. The optional arguments are passed through as given.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryBookmarksSearch(centerTime, timeLimit, countLimit, ToNames(deviceTypes), optDeviceIds, optUsers,
                optSearchStr, optFromBookmarkId)));
        }

        internal VMOWebserviceObject[] QueryBookmarksSearch2(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter,
            string descriptionFilter, string optFromBookmarkId)
        {
            // Same conversions as QueryBookmarksSearch, with the search flags and the header and
            // description filters added.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryBookmarksSearch2(centerTime, timeLimit, countLimit, ToNames(deviceTypes), optDeviceIds, optUsers,
                optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, optFromBookmarkId)));
        }

        internal void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus)
        {
            Call(() => ServiceClient.DeleteBookmarksByDeviceIdBeforeTime(mediaStatus));
        }

        internal void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, DateTime time)
        {
            Call(() => ServiceClient.DeleteServerTasksByDeviceIdBeforeTime(deviceId, time));
        }

        internal VMOWebserviceObject[] QueryAllRuleSources()
        {
            // The sources come back as generic objects. A null reply gives null, and each entry
            // converts through ToWebserviceObject.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryAllRuleSources()));
        }

        internal VMOWebserviceObject[] QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            return ToWebserviceObjects(Call(() => ServiceClient.QuerySystemMonitorStateSourcesByTypes(types)));
        }

        internal VMOWebserviceObject[] QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            return ToWebserviceObjects(Call(() => ServiceClient.QuerySystemMonitorStateSourcesByIds(ids)));
        }

        internal VMOWebserviceObject[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used)
        {
            // used goes to the server unchanged; the active-driver query below is a separate
            // server operation with no such flag.
            return ToWebserviceObjects(Call(() => ServiceClient.QueryRecordingServerHardwareDrivers(recordingServerId, used)));
        }

        internal VMOWebserviceObject[] QueryActiveRecordingServerHardwareDrivers(string recordingServerId)
        {
            return ToWebserviceObjects(Call(() => ServiceClient.QueryActiveRecordingServerHardwareDrivers(recordingServerId)));
        }

        internal VMOWebserviceObject QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryActiveHardwareDriver(recordingServerId, driverId)));
        }

        internal VMOWebserviceObject[] QueryFailoverServerHardwareDrivers(string failoverServerId)
        {
            return ToWebserviceObjects(Call(() => ServiceClient.QueryFailoverServerHardwareDrivers(failoverServerId)));
        }

        internal VMOWebserviceObject GetRecordingServerInformation(string recordingServerId)
        {
            // The information calls return a single generic object each, converted like
            // QueryObject2 replies.
            return ToWebserviceObject(Call(() => ServiceClient.GetRecordingServerInformation(recordingServerId)));
        }

        internal VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.GetRecordingStorageInformation(recordingStorageId)));
        }

        internal VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.GetArchiveStorageInformation(archiveStorageId)));
        }

        #endregion

        #region Views and monitors

        internal VMOWebserviceObject ApplyLayoutGeneric(string monitorId, string layoutId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ApplyLayoutGeneric(monitorId, layoutId)));
        }

        internal VMOWebserviceObject ApplyCamerasToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            // cameras and cameraGroups are sent as separate arrays together with fromPosition. The
            // updated monitor view comes back as a generic object.
            return ToWebserviceObject(Call(() => ServiceClient.ApplyCamerasToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition)));
        }

        internal VMOWebserviceObject ApplyCamerasAndLayoutToMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ApplyCamerasAndLayoutToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition, layoutId)));
        }

        internal VMOWebserviceObject ApplyViewItemXmlsToMonitorViewGeneric(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ApplyViewItemXmlsToMonitorViewGeneric(monitorId, viewItemXmls, fromPosition)));
        }

        internal VMOWebserviceObject ApplyTextAndLayoutToMonitorView(string monitorId, string messageToDisplay, int fromPosition, string layoutId)
        {
            // Calls the server's ApplyTextAndLayoutToMonitorViewGeneric, and the reply converts
            // like the other generic monitor replies.
            return ToWebserviceObject(Call(() => ServiceClient.ApplyTextAndLayoutToMonitorViewGeneric(monitorId, messageToDisplay, fromPosition, layoutId)));
        }

        internal void ApplyMonitorStateToMonitor(string monitorId, string xmlState)
        {
            // Returns nothing, so unlike the Apply calls above, the caller gets no updated monitor
            // view back.
            Call(() => ServiceClient.ApplyMonitorStateToMonitorGeneric(monitorId, xmlState));
        }

        internal void RemoveCamerasFromMonitorViewGeneric(string monitorId, string[] cameras, string[] cameraGroups)
        {
            Call(() => ServiceClient.RemoveCamerasFromMonitorViewGeneric(monitorId, cameras, cameraGroups));
        }

        internal void ActivateVideoWallPreset(string videoWallPresetId)
        {
            Call(() => ServiceClient.ActivateVideoWallPreset(videoWallPresetId));
        }

        internal VMOWebserviceObject ApplyViewToView(string sourceViewId, string destinationViewId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ApplyViewToViewGeneric(sourceViewId, destinationViewId)));
        }

        internal VMOWebserviceObject ClearView(string viewId)
        {
            // Both clearing calls return the changed object as the server reports it after the
            // call.
            return ToWebserviceObject(Call(() => ServiceClient.ClearViewGeneric(viewId)));
        }

        internal VMOWebserviceObject ClearViewItem(string viewItemId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ClearViewItemGeneric(viewItemId)));
        }

        internal void ChangeViewItemId(string existingId, string newId)
        {
            // Sends the two ids only; no object comes back to refresh the caller's copy.
            Call(() => ServiceClient.ChangeViewItemId(existingId, newId));
        }

        #endregion

        #region Client profiles, licenses and settings

        internal void ClientProfileMovePriorityUp(string profileId)
        {
            // The priority moves return nothing; the caller must query again to see the new order.
            Call(() => ServiceClient.ClientProfileMovePriorityUp(profileId));
        }

        internal void ClientProfileMovePriorityDown(string profileId)
        {
            Call(() => ServiceClient.ClientProfileMovePriorityDown(profileId));
        }

        internal void AttachClientProfileToRole(string profileId, string roleId)
        {
            Call(() => ServiceClient.AttachClientProfileToRole(profileId, roleId));
        }

        internal string QueryActiveManagementClientProfileId()
        {
            // The profile queries return a bare id string from the server, not an object.
            return Call(() => ServiceClient.QueryActiveManagementClientProfileId());
        }

        internal string QueryActiveSmartClientProfileId()
        {
            return Call(() => ServiceClient.QueryActiveSmartClientProfileId());
        }

        internal string QueryActiveSmartClientProfileId(string sid)
        {
            // This overload, which takes a sid, calls the server's separate
            // QueryActiveSmartClientProfileIdBySid operation.
            return Call(() => ServiceClient.QueryActiveSmartClientProfileIdBySid(sid));
        }

        internal int GetServerStatus()
        {
            // The status arrives as a raw int and is not mapped to any type here.
            return Call(() => ServiceClient.GetServerStatus());
        }

        internal bool IsFeatureLicensed(string featureName)
        {
            return Call(() => ServiceClient.IsFeatureLicensed(featureName));
        }

        internal string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return Call(() => ServiceClient.GetFeatureParameterValue(featureName, parameterName));
        }

        internal void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            // The license bytes, owner XML and sites information go to the server together in one
            // call, unchanged.
            Call(() => ServiceClient.UpdateLicense(license, ownerXml, sitesInformation));
        }

        internal void UpdateQuadaRoLicenseRequestPart(string license)
        {
            Call(() => ServiceClient.UpdateQuadaRoLicenseRequestPart(license));
        }

        internal void QueueAutomaticActivation()
        {
            Call(() => ServiceClient.QueueAutomaticActivation());
        }

        internal VMOExceptionDetail GetLastAutomaticActivationError()
        {
            // The server's exception detail is returned as is, without conversion into an object
            // model type.
            return Call(() => ServiceClient.GetLastAutomaticActivationError());
        }

        internal void RefreshLicenseCache()
        {
            Call(() => ServiceClient.RefreshLicenseCache());
        }

        internal void SetSystemSetting(string name, string value)
        {
            Call(() => ServiceClient.SetSystemSetting(name, value));
        }

        internal string GetSystemSetting(string name)
        {
            // Settings are read and written as name and value strings, with no typing on this
            // side.
            return Call(() => ServiceClient.GetSystemSetting(name));
        }

        #endregion

        #region Events

        internal void TriggerUserDefinedEvent(string userDefinedEventId)
        {
            Call(() => ServiceClient.TriggerUserDefinedEvent(userDefinedEventId));
        }

        internal void TriggerUserDefinedEvent2(string userDefinedEventId)
        {
            // Both trigger forms take only the event id and return nothing, but they call
            // different server operations.
            Call(() => ServiceClient.TriggerUserDefinedEvent2(userDefinedEventId));
        }

        internal void TriggerPluginEvent(Guid pluginEventId, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData)
        {
            // The plugin event id, source id and metadata id arrays are passed straight through
            // with customData.
            Call(() => ServiceClient.TriggerPluginEvent(pluginEventId, sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData));
        }

        internal void TriggerPluginEventBulk(PluginEventInfo[] pluginEvents)
        {
            Call(() => ServiceClient.TriggerPluginEventBulk(pluginEvents));
        }

        internal VMOWebserviceObject[] QueryUserDefinedEvents(string parentId)
        {
            // Select runs on the reply directly, so this requires a non-null array. Each entry
            // becomes a UserDefinedEvent object with Id, Name, Subtype and LastModified.
            return Call(() => ServiceClient.QueryUserDefinedEvents(parentId)).Select(ToWebserviceObject).ToArray();
        }

        internal VMOWebserviceObject CreateUserDefinedEvent(string parentId, VMOWebserviceObject userDefinedEvent)
        {
            VmoPropertyCollection properties = userDefinedEvent.Properties;
            // Only Name and Subtype are read from the object's properties; every other property of
            // the object is left out of the request.
            return ToWebserviceObject(Call(() => ServiceClient.CreateUserDefinedEvent(parentId, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Subtype"))));
        }

        internal VMOWebserviceObject UpdateUserDefinedEvent(VMOWebserviceObject userDefinedEvent)
        {
            // Only the id and Name are sent, so Subtype and any other property cannot change
            // through this call.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateUserDefinedEvent(userDefinedEvent.Id, userDefinedEvent.Properties.GetPropertyValue<string>("Name"))));
        }

        internal void DeleteUserDefinedEvent(string userDefinedEventId)
        {
            Call(() => ServiceClient.DeleteUserDefinedEvent(userDefinedEventId));
        }

        #endregion

        #region Custom properties

        internal CustomProperty[] GetCustomProperties(string objectId)
        {
            CustomPropertyInfo[] infos = Call(() => ServiceClient.GetCustomProperties(objectId));
            // A null reply gives an empty array rather than null, unlike the generic object
            // queries.
            return infos == null ? new CustomProperty[0] : infos.Select(info => new CustomProperty(info.Name, info.Value)).ToArray();
        }

        internal CustomProperty GetCustomProperty(string objectId, string key)
        {
            CustomPropertyInfo info = Call(() => ServiceClient.GetCustomProperty(objectId, key));
            // A missing property comes back from the server as null and is returned as null.
            return info == null ? null : new CustomProperty(info.Name, info.Value);
        }

        internal void UpdateCustomProperty(string objectId, CustomProperty[] customProperties)
        {
            // Calls the plural UpdateCustomProperties with the whole array, each entry tagged with
            // objectId.
            Call(() => ServiceClient.UpdateCustomProperties(objectId, ConvertToCustomPropertyInfos(objectId, customProperties)));
        }

        internal void DeleteCustomProperty(string objectId, string key)
        {
            Call(() => ServiceClient.DeleteCustomProperty(objectId, key));
        }

        /// <summary>
        /// The custom properties as the server's contracts carry them; null stays null.
        /// </summary>
        internal static CustomPropertyInfo[] ConvertToCustomPropertyInfos(string objectId, CustomProperty[] customProperties)
        {
            // Each CustomProperty's Key becomes Name, and the same objectId, which may be null, is
            // set on every entry.
            return customProperties?.Select(p => new CustomPropertyInfo { ObjectId = objectId, Name = p.Key, Value = p.Value }).ToArray();
        }

        #endregion

        #region Sites

        internal VMOWebserviceObject AttachMasterSite2(string masterSiteId, string masterSiteAddressesXml, string masterSiteVersion)
        {
            // The 2 forms of the site calls return generic objects, which carry their own entity
            // name in the reply.
            return ToWebserviceObject(Call(() => ServiceClient.AttachMasterSite2(masterSiteId, masterSiteAddressesXml, masterSiteVersion)));
        }

        internal VMOWebserviceObject AttachSlaveSite2(string slaveSiteId, string slaveSiteAddressesXml, string slaveSiteVersion)
        {
            return ToWebserviceObject(Call(() => ServiceClient.AttachSlaveSite2(slaveSiteId, slaveSiteAddressesXml, slaveSiteVersion)));
        }

        internal VMOWebserviceObject AuthorizeMaster2()
        {
            return ToWebserviceObject(Call(() => ServiceClient.AuthorizeMaster2()));
        }

        internal VMOWebserviceObject AuthorizeMaster()
        {
            // The older site calls return SiteInfo. It is mapped to fixed property names under the
            // entity name given here: MasterSite for the master, ChildSite for a slave.
            return ToWebserviceObject(Call(() => ServiceClient.AuthorizeMaster()), "MasterSite");
        }

        internal VMOWebserviceObject CreateMasterSite(string masterSiteId, ServerAddress[] addresses, string masterSiteVersion)
        {
            return ToWebserviceObject(Call(() => ServiceClient.CreateMasterSite(masterSiteId, addresses, masterSiteVersion)), "MasterSite");
        }

        internal VMOWebserviceObject CreateSlaveSite(string slaveSiteId, ServerAddress[] addresses, string slaveSiteVersion)
        {
            return ToWebserviceObject(Call(() => ServiceClient.CreateSlaveSite(slaveSiteId, addresses, slaveSiteVersion)), "ChildSite");
        }

        internal VMOWebserviceObject QueryMasterSite()
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryMasterSite()), "MasterSite");
        }

        internal VMOWebserviceObject QuerySlaveSite(string siteId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QuerySlaveSite(siteId)), "ChildSite");
        }

        internal VMOWebserviceObject[] QuerySlaveSites(string siteId)
        {
            // Select runs on the reply directly, so this requires a non-null array; every SiteInfo
            // becomes a ChildSite object.
            return Call(() => ServiceClient.QuerySlaveSites(siteId)).Select(site => ToWebserviceObject(site, "ChildSite")).ToArray();
        }

        internal void DeleteSite(string siteId)
        {
            Call(() => ServiceClient.DeleteSite(siteId));
        }

        internal void MarkInconsistent(string siteId)
        {
            Call(() => ServiceClient.MarkInconsistent(siteId));
        }

        internal void SynchronizeSite(string siteId)
        {
            // The server operation is called by the name it has on the service client.
            Call(() => ServiceClient.SyncronizeSite(siteId));
        }

        internal void TriggerFullSiteSynchronization()
        {
            Call(() => ServiceClient.TriggerFullSiteSynchronization());
        }

        #endregion

        #region Server groups

        internal VMOWebserviceObject[] QueryServerGroups(string groupStructureType, string parentGroupId, string entityName, bool isTopServerGroup, VmoRelation[] parentRelations)
        {
            // Members of a top group have no group parent; others are related to their parent
            // group and, through it, to the parent's own relations.
            VmoRelationCollection relations = ParentRelations(entityName, parentGroupId, isTopServerGroup, parentRelations);
            // One relation collection is built before the call and shared by every returned group
            // object. A change to one group's relations therefore shows in all of them.
            return Call(() => ServiceClient.QueryServerGroups(groupStructureType, parentGroupId))
                .Select(group => ToWebserviceObject(group, entityName, relations)).ToArray();
        }

        internal VMOWebserviceObject QueryServerGroupById(string parentGroupId, string serverGroupId, string entityName)
        {
            // No relations are built here, so the returned object's relation collection is null,
            // unlike the objects from QueryServerGroups.
            return ToWebserviceObject(Call(() => ServiceClient.QueryServerGroupById(parentGroupId, serverGroupId)), entityName, null);
        }

        internal ServerGroupInfo[] QueryPrivateServerGroups()
        {
            // Private view groups are those under ServerGroup.PrivateViewGroupId in the VIEW_GROUP
            // structure. The raw ServerGroupInfo array is returned without conversion.
            return Call(() => ServiceClient.QueryServerGroups("VIEW_GROUP", ServerGroup.PrivateViewGroupId));
        }

        internal ServerGroupInfo CreatePrivateUserServerGroup(string userName)
        {
            // The user name becomes the group name, with an empty description and default options.
            return Call(() => ServiceClient.CreateServerGroup(userName, string.Empty, "VIEW_GROUP", ServerGroup.PrivateViewGroupId, new ServerGroupOptions()));
        }

        internal VMOWebserviceObject CreateServerGroup(VMOWebserviceObject serverGroup, string groupStructureType, string entityName, CustomProperty[] customProperties,
            bool isTopServerGroup, VmoRelation[] parentRelations)
        {
            VmoPropertyCollection properties = serverGroup.Properties;
            // The same parent id is sent to the server and then used to build the relations of the
            // returned object.
            string parentGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
            // UserDefinedId is read from the Id property, while the custom properties are tagged
            // with serverGroup.Id. The two are read separately and need not be equal.
            var options = new ServerGroupOptions
            {
                UserDefinedId = properties.GetPropertyValue<string>("Id"),
                CustomProperties = ConvertToCustomPropertyInfos(serverGroup.Id, customProperties)
            };
            ServerGroupInfo created = Call(() => ServiceClient.CreateServerGroup(properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), groupStructureType, parentGroupId, options));
            // For a group that is not top-level, ParentRelations gives the new group a weak
            // relation to its parent, followed by the parent's own relations.
            return ToWebserviceObject(created, entityName, ParentRelations(entityName, parentGroupId, isTopServerGroup, parentRelations));
        }

        internal VMOWebserviceObject UpdateServerGroup(VMOWebserviceObject serverGroup, string entityName, CustomProperty[] customProperties)
        {
            VmoPropertyCollection properties = serverGroup.Properties;
            // Here UserDefinedId is serverGroup.Id itself. Because ServerGroupInfo carries no
            // relations, the object's existing relations are attached to the returned object.
            var options = new ServerGroupOptions
            {
                UserDefinedId = serverGroup.Id,
                CustomProperties = ConvertToCustomPropertyInfos(serverGroup.Id, customProperties)
            };
            return ToWebserviceObject(Call(() => ServiceClient.UpdateServerGroup(serverGroup.Id, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), options)), entityName, serverGroup.Relations);
        }

        internal void DeleteServerGroup(string serverGroupId)
        {
            Call(() => ServiceClient.DeleteServerGroup(serverGroupId));
        }

        #endregion

        #region Tasks and storages

        internal VMOWebserviceObject QueryTask(string taskId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryTask(taskId)));
        }

        internal VMOWebserviceObject[] QueryTasks()
        {
            // Select runs on the reply directly, so both task queries require a non-null array;
            // each TaskInfo becomes a Task object.
            return Call(() => ServiceClient.QueryTasks()).Select(ToWebserviceObject).ToArray();
        }

        internal VMOWebserviceObject[] QueryTasks(string recordingServerId)
        {
            return Call(() => ServiceClient.QueryTasksByRecordingServer(recordingServerId)).Select(ToWebserviceObject).ToArray();
        }

        internal void CleanupTask(string taskId)
        {
            Call(() => ServiceClient.CleanupTask(taskId));
        }

        internal VMOWebserviceObject TruncateDeviceStorage(string deviceId)
        {
            // The storage operations that return one object convert it like QueryObject2 replies,
            // so a null reply gives null.
            return ToWebserviceObject(Call(() => ServiceClient.TruncateDeviceStorage(deviceId)));
        }

        internal VMOWebserviceObject ChangeDeviceRecordingStorage(string deviceId, string newStorageId, bool moveData)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ChangeDeviceRecordingStorage(deviceId, newStorageId, moveData)));
        }

        internal VMOWebserviceObject MoveRecordingStorage(string recordingStorageId, string newPath)
        {
            return ToWebserviceObject(Call(() => ServiceClient.MoveRecordingStorage(recordingStorageId, newPath)));
        }

        internal VMOWebserviceObject DeleteRecordingStorage(string recordingStorageId, bool deleteIfOffline)
        {
            return ToWebserviceObject(Call(() => ServiceClient.DeleteRecordingStorage(recordingStorageId, deleteIfOffline)));
        }

        internal VMOWebserviceObject MoveArchiveStorage(string archiveStorageId, string newPath)
        {
            return ToWebserviceObject(Call(() => ServiceClient.MoveArchiveStorage(archiveStorageId, newPath)));
        }

        internal VMOWebserviceObject DeleteArchiveStorage(string archiveStorageId, bool deleteIfOffline)
        {
            return ToWebserviceObject(Call(() => ServiceClient.DeleteArchiveStorage(archiveStorageId, deleteIfOffline)));
        }

        internal VMOWebserviceObject ChangeRecordingStorageEncryptionMethod(string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ChangeRecordingStorageEncryptionMethod(recordingStorageId, encryptionMethod, password)));
        }

        internal VMOWebserviceObject ChangeRecordingStorageEncryptionPassword(string recordingStorageId, string oldPassword, string newPassword)
        {
            return ToWebserviceObject(Call(() => ServiceClient.ChangeRecordingStorageEncryptionPassword(recordingStorageId, oldPassword, newPassword)));
        }

        internal VMOWebserviceObject[] EnableRecordingStorageEncryption(string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            // Returns one object per entry of the reply; Select runs on the reply directly, so the
            // reply must not be null.
            return Call(() => ServiceClient.EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password)).Select(ToWebserviceObject).ToArray();
        }

        internal VMOWebserviceObject[] DisableRecordingStorageEncryption(string recordingStorageId, string password)
        {
            return Call(() => ServiceClient.DisableRecordingStorageEncryption(recordingStorageId, password)).Select(ToWebserviceObject).ToArray();
        }

        internal VMOWebserviceObject RequestEdgeStorageRetrieval(string deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            return ToWebserviceObject(Call(() => ServiceClient.RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata)));
        }

        internal void StopEdgeStorageRetrieval(string taskId)
        {
            Call(() => ServiceClient.StopEdgeStorageRetrieval(taskId));
        }

        internal void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            Call(() => ServiceClient.SetRecordingStorageAsDefault(recordingStorageId));
        }

        internal void EnableFramerateReduction(string archiveStorageId, bool enable)
        {
            Call(() => ServiceClient.EnableFramerateReduction(archiveStorageId, enable));
        }

        internal bool ValidateEncryptionPassword(string recordingStorageId, string password)
        {
            // The password check returns the server's answer as a bool; nothing changes on this
            // side.
            return Call(() => ServiceClient.ValidateEncryptionPassword(recordingStorageId, password));
        }

        #endregion

        #region Failover servers

        internal void EnableFailoverServer(string failoverServerId)
        {
            Call(() => ServiceClient.EnableFailoverServer(failoverServerId));
        }

        internal void DisableFailoverServer(string failoverServerId)
        {
            Call(() => ServiceClient.DisableFailoverServer(failoverServerId));
        }

        internal void StopFailoverService(string failoverServerId)
        {
            Call(() => ServiceClient.StopFailoverService(failoverServerId));
        }

        internal void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition)
        {
            // insertAtPosition is passed to the server as given, together with the new parent id.
            Call(() => ServiceClient.MoveFailoverServer(failoverServerId, newParentId, insertAtPosition));
        }

        #endregion

        #region Basic users

        internal VMOWebserviceObject[] QueryBasicUsers()
        {
            // Select runs on the reply directly, so this requires a non-null array. Each entry
            // becomes a BasicUser object.
            return Call(() => ServiceClient.QueryBasicUsers()).Select(ToWebserviceObject).ToArray();
        }

        internal VMOWebserviceObject QueryBasicUserById(string id)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryBasicUserById(id)));
        }

        internal VMOWebserviceObject CreateBasicUser(VMOWebserviceObject basicUser)
        {
            VmoPropertyCollection properties = basicUser.Properties;
            // The password is read from the object's properties only when creating.
            // UpdateBasicUser never sends it, and ChangePasswordBasicUser sets it separately.
            return ToWebserviceObject(Call(() => ServiceClient.CreateBasicUser(basicUser.Id, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Password"), properties.GetPropertyValue<string>("Description"), properties.GetPropertyValue<bool>("CanChangePassword"))));
        }

        internal VMOWebserviceObject UpdateBasicUser(VMOWebserviceObject basicUser)
        {
            VmoPropertyCollection properties = basicUser.Properties;
            // Name, Description and CanChangePassword are sent with the id; the Password property
            // is not read here.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateBasicUser(basicUser.Id, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), properties.GetPropertyValue<bool>("CanChangePassword"))));
        }

        internal void DeleteBasicUser(string id)
        {
            Call(() => ServiceClient.DeleteBasicUser(id));
        }

        internal void ChangePasswordBasicUser(string id, string newPassword)
        {
            Call(() => ServiceClient.ChangePasswordBasicUser(id, newPassword));
        }

        #endregion

        #region Older generic objects

        internal VMOWebserviceObject QueryObject(string objectName, string id)
        {
            // The older API addresses an object by GenericObjectKey, and here only its Id is set.
            // The reply carries no entity name, so objectName is stamped onto the result.
            return ToWebserviceObject(Call(() => ServiceClient.QueryObject(objectName, new GenericObjectKey { Id = id }, null)), objectName);
        }

        internal VMOWebserviceObject[] QueryObjectCollection(string objectName, string parentObjectName)
        {
            // Passes a null parentId, so the key carries only the parent type.
            return QueryObjectCollection(objectName, parentObjectName, null);
        }

        internal VMOWebserviceObject[] QueryObjectCollection(string objectName, string parentObjectName, string parentId)
        {
            var key = new GenericObjectKey { Type = parentObjectName, ParentId = parentId };
            // Every entry converts under objectName, and Select runs on the reply directly, so the
            // reply must not be null.
            return Call(() => ServiceClient.QueryObjectCollection(objectName, key, null)).Select(info => ToWebserviceObject(info, objectName)).ToArray();
        }

        internal VMOWebserviceObject CreateObject(string objectName, VMOWebserviceObject webserviceObject)
        {
            // ToObjectPropertyInfos copies values flat, so a nested VmoPropertyCollection is sent
            // as is rather than turned into an entry array the way ToPropertyInfos does.
            return ToWebserviceObject(Call(() => ServiceClient.CreateObject(objectName, ToObjectPropertyInfos(webserviceObject.Properties))), objectName);
        }

        internal VMOWebserviceObject UpdateObject(string objectName, VMOWebserviceObject webserviceObject)
        {
            // Only the key's Id and the properties are sent; the object's relations are not part
            // of this request.
            var info = new GenericObjectInfo { Key = new GenericObjectKey { Id = webserviceObject.Id }, Properties = ToObjectPropertyInfos(webserviceObject.Properties) };
            return ToWebserviceObject(Call(() => ServiceClient.UpdateObject(objectName, info)), objectName);
        }

        internal void DeleteObject(string objectName, string id)
        {
            Call(() => ServiceClient.DeleteObject(objectName, new GenericObjectKey { Id = id }));
        }

        #endregion

        #region Conversions

        private static VMOWebserviceObject[] ToWebserviceObjects(GenericObjectInfo2[] infos)
        {
            // A null array stays null, and a null entry becomes a null element.
            return infos?.Select(ToWebserviceObject).ToArray();
        }

        private static VMOWebserviceObject ToWebserviceObject(GenericObjectInfo2 info)
        {
            if (info == null)
            {
                return null;
            }
            // Every object built here gets a relation collection, empty when the server sent none,
            // so these replies never carry null relations.
            var relations = new VmoRelationCollection();
            if (info.Relations != null)
            {
                // Each relation's entity name string, id and weak flag are copied into a
                // VmoRelation.
                relations.AddRange(info.Relations.Select(r => new VmoRelation(r.EntityName, r.Id, r.IsWeakRelation)));
            }
            return new VMOWebserviceObject(ToPropertyCollection(info.Properties), relations, info.Id, info.EntityName);
        }

        /// <summary>
        /// A property whose value is an array of properties is a nested property collection.
        /// </summary>
        private static VmoPropertyCollection ToPropertyCollection(ObjectPropertyInfo2[] properties)
        {
            var collection = new VmoPropertyCollection();
            // A null array gives an empty collection.
            foreach (ObjectPropertyInfo2 property in properties ?? new ObjectPropertyInfo2[0])
            {
                // The pattern match works because the KnownType on ObjectPropertyInfo2 lets the
                // serializer produce a real ObjectPropertyInfo2 array. Nested levels convert
                // recursively: an entry A whose value is [B = 1] becomes A mapped to a collection
                // holding B = 1.
                if (property.Value is ObjectPropertyInfo2[] nested)
                {
                    collection.Add(property.Name, ToPropertyCollection(nested));
                }
                else
                {
                    // Any other value, including a string array or null, is stored exactly as it
                    // arrived.
                    collection.Add(property.Name, property.Value);
                }
            }
            return collection;
        }

        private static ObjectPropertyInfo2[] ToPropertyInfos(VmoPropertyCollection properties)
        {
            // The inverse of ToPropertyCollection: a nested collection is turned back into an
            // entry array at any depth. A null collection gives null rather than an empty array.
            return properties?.Select(p => new ObjectPropertyInfo2
            {
                Name = p.Key,
                Value = p.Value is VmoPropertyCollection nested ? ToPropertyInfos(nested) : p.Value
            }).ToArray();
        }

        private static GenericObjectInfo2 ToGenericObjectInfo2(VMOWebserviceObject webserviceObject)
        {
            // Type names become entity names through EntityNameAttributeHandlerWrapper, for the
            // object and for each relation alike. A null relation collection is sent as null.
            return new GenericObjectInfo2
            {
                EntityName = EntityNameAttributeHandlerWrapper.GetEntityName(webserviceObject.Type),
                Id = webserviceObject.Id,
                Properties = ToPropertyInfos(webserviceObject.Properties),
                Relations = webserviceObject.Relations?.Select(r => new RelationPropertyInfo
                {
                    EntityName = EntityNameAttributeHandlerWrapper.GetEntityName(r.Type),
                    Id = r.Id,
                    IsWeakRelation = r.IsWeakRelation
                }).ToArray()
            };
        }

        private static VMOWebserviceObject ToWebserviceObject(GenericObjectInfo info, string objectName)
        {
            if (info == null)
            {
                return null;
            }
            var properties = new VmoPropertyCollection();
            // Values of the older contract are copied flat with no nesting, and a null property
            // list gives an empty collection.
            foreach (ObjectPropertyInfo property in info.Properties ?? new ObjectPropertyInfo[0])
            {
                properties.Add(property.Name, property.Value);
            }
            // The relation collection is null, and a missing key gives a null id.
            return new VMOWebserviceObject(properties, null, info.Key?.Id, objectName);
        }

        private static ObjectPropertyInfo[] ToObjectPropertyInfos(VmoPropertyCollection properties)
        {
            // Unlike ToPropertyInfos, there is no null check here, so properties must not be null.
            return properties.Select(p => new ObjectPropertyInfo { Name = p.Key, Value = p.Value }).ToArray();
        }

        private static string[] ToNames(DeviceType[] deviceTypes)
        {
            // Each DeviceType goes as its enum name, and a null array stays null.
            return deviceTypes?.Select(t => t.ToString()).ToArray();
        }

        private static VmoRelationCollection ParentRelations(string entityName, string parentGroupId, bool isTopServerGroup, VmoRelation[] parentRelations)
        {
            // For a top group the result is empty. Otherwise the first entry is a weak relation,
            // the true argument, to parentGroupId under entityName, followed by parentRelations in
            // their order. For example, parent g2 with parent relations [g1] gives [g2 weak, g1].
            var relations = new VmoRelationCollection();
            if (!isTopServerGroup)
            {
                relations.Add(new VmoRelation(entityName, parentGroupId, true));
                if (parentRelations != null)
                {
                    relations.AddRange(parentRelations);
                }
            }
            return relations;
        }

        private static VMOWebserviceObject ToWebserviceObject(ServerGroupInfo group, string entityName, VmoRelationCollection relations)
        {
            if (group == null)
            {
                return null;
            }
            // These keys are the names the object model reads for a server group.
            // ParentServerGroupId is also what CreateServerGroup reads back when creating.
            var properties = new VmoPropertyCollection
            {
                { "Id", group.Id },
                { "Name", group.Name },
                { "Description", group.Description },
                { "ParentServerGroupId", group.ParentId },
                { "CreatedDate", group.CreatedDate },
                { "LastModified", group.LastModified }
            };
            return new VMOWebserviceObject(properties, relations, group.Id, entityName);
        }

        private static VMOWebserviceObject ToWebserviceObject(SiteInfo site, string entityName)
        {
            if (site == null)
            {
                return null;
            }
            // ConnectionState is stored as its name. Addresses become XML through
            // ServerAddresses.GetAsXml, or null when the site has no address list.
            var properties = new VmoPropertyCollection
            {
                { "Id", site.Id },
                { "Name", site.Name },
                { "Description", site.Description },
                { "LastModified", site.LastModified },
                { "LastStatusHandshake", site.LastStatusHandshake },
                { "MarkedInconsistent", site.MarkedInconsistent },
                { "MasterSiteId", site.MasterSiteId },
                { "ServiceAccount", site.ServiceAccount },
                { "SynchronizationStatus", site.SynchronizationStatus },
                { "Version", site.Version },
                { "ConnectionState", site.ConnectionState.ToString() },
                { "Addresses", site.Addresses == null ? null : ServerAddresses.GetAsXml(site.Addresses) }
            };
            return new VMOWebserviceObject(properties, null, site.Id, entityName);
        }

        private static VMOWebserviceObject ToWebserviceObject(TaskInfo task)
        {
            if (task == null)
            {
                return null;
            }
            // Status is the exception status's name, and StatusDetails is the last exception. Both
            // are null when the task has no AsyncStatus.
            var properties = new VmoPropertyCollection
            {
                { "Id", task.Id },
                { "Target", task.Target },
                { "PercentCompleted", task.PercentCompleted },
                { "StartTime", task.StartTime },
                { "EndTime", task.EndTime },
                { "Status", task.AsyncStatus?.ExceptionStatus.ToString() },
                { "StatusDetails", task.AsyncStatus?.LastException }
            };
            // The task's key and value pairs are gathered into a nested collection under
            // InputParameters, which stays empty, not null, when the task has none.
            var inputParameters = new VmoPropertyCollection();
            foreach (var parameter in task.TaskProperties ?? new VideoOS.Management.Client.Proxy.KeyValueInfo[0])
            {
                inputParameters.Add(parameter.Key, parameter.Value);
            }
            properties.Add("InputParameters", inputParameters);
            // The entity name is fixed to Task, as it is fixed to UserDefinedEvent and BasicUser
            // in the overloads below.
            return new VMOWebserviceObject(properties, null, task.Id, "Task");
        }

        private static VMOWebserviceObject ToWebserviceObject(UserDefinedEventInfo userDefinedEvent)
        {
            if (userDefinedEvent == null)
            {
                return null;
            }
            var properties = new VmoPropertyCollection
            {
                { "Id", userDefinedEvent.Id },
                { "Name", userDefinedEvent.Name },
                { "Subtype", userDefinedEvent.Subtype },
                { "LastModified", userDefinedEvent.LastModified }
            };
            return new VMOWebserviceObject(properties, null, userDefinedEvent.Id, "UserDefinedEvent");
        }

        private static VMOWebserviceObject ToWebserviceObject(BasicUserInfo basicUser)
        {
            if (basicUser == null)
            {
                return null;
            }
            var properties = new VmoPropertyCollection
            {
                { "Id", basicUser.Id },
                { "Name", basicUser.Name },
                { "Description", basicUser.Description },
                { "Sid", basicUser.Sid },
                { "CanChangePassword", basicUser.CanChangePassword },
                { "CreatedDate", basicUser.CreatedDate },
                { "LastModified", basicUser.LastModified }
            };
            return new VMOWebserviceObject(properties, null, basicUser.Id, "BasicUser");
        }

        #endregion
    }
}
