using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Common;
using VideoOS.Management.ManagedMetadata;
using System.Xml;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;
using AccessControlTimeProfileEntry = VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry;
using SecurityAction = VideoOS.Management.Client.Proxy.SecurityAction;
using ServerGroupInfo = VideoOS.Management.Client.Proxy.ServerGroupInfo;

namespace VideoOS.Management.VmoClient
{
    ///<summary>
    /// Implementation of the interface for getting and manipulating management server data
    ///</summary>
    internal class ServerCommunicationGenericBase : ServerCommunicationBase
    {
        /// <summary>
        /// Cached on first read by PrivateUserViewGroupId; an empty or null value means "not looked
        /// up yet", so a lookup that finds no group is repeated on every read.
        /// </summary>
        private string _privateUserViewGroupId;
        /// <summary>
        /// Cached on first read by HomeSiteId; an empty or null value makes the next read ask
        /// _vmoClient.ManagementServer again.
        /// </summary>
        private string _homeSiteId;

        internal ServerCommunicationGenericBase(IVmoClient vmoClient) : base(vmoClient)
        {

        }

        /// <summary>
        /// Try to create the new object on the server
        /// </summary>
        /// <param name="type">type of entity to create</param>
        /// <param name="properties">property values for the new entity</param>
        /// <param name="customProperties">any custom property values</param>
        /// <returns>data as given from server on construction</returns>
        public override VMOWebserviceObject CreateObject(Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject newWebserviceObject = null;
            VMOWebserviceObject webserviceObject;
            VmoRelation[] relations = null;
            string parentServerGroupId;
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case "PublicViewGroup":

                    // View groups cannot be created directly under a management server id. The
                    // parent is first mapped to the matching top-level group and written back into
                    // properties, so that the server receives the converted parent.
                    parentServerGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    parentServerGroupId = ConvertManagementServerIdToTopServerId(entityName, parentServerGroupId);
                    properties.SetPropertyValue<string>("ParentServerGroupId", parentServerGroupId);
                    // Relations are read for the converted parent, not the one the caller
                    // supplied, so that they describe the group the new object will actually live
                    // under.
                    relations = _vmoClient.Repositories.Notification.GetRelations(typeof(PublicViewGroup), parentServerGroupId);
                    webserviceObject = new VMOWebserviceObject(properties, null, String.Empty, type);
                    // CreateServerGroup is told whether the parent is a top-level group. This flag
                    // must be computed from the converted id, because a raw management server id
                    // is not in the top-group list unless it is the fixed shared id.
                    newWebserviceObject = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateServerGroup(webserviceObject, "VIEW_GROUP", entityName, customProperties.DirtyCustomPropertyArray(), IsTopServerGroup(parentServerGroupId), relations);

                    break;

                case "PrivateViewGroup":

                    // Same steps as the public case; only the relation type and the private top
                    // group that the conversion picks differ.
                    parentServerGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    parentServerGroupId = ConvertManagementServerIdToTopServerId(entityName, parentServerGroupId);
                    properties.SetPropertyValue<string>("ParentServerGroupId", parentServerGroupId);
                    relations = _vmoClient.Repositories.Notification.GetRelations(typeof(PrivateViewGroup), parentServerGroupId);
                    webserviceObject = new VMOWebserviceObject(properties, null, String.Empty, type);
                    newWebserviceObject = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateServerGroup(webserviceObject, "VIEW_GROUP", entityName, customProperties.DirtyCustomPropertyArray(), IsTopServerGroup(parentServerGroupId), relations);

                    break;

                // Every other entity type is sent with an empty id, on the assumption that the
                // server assigns one. All custom properties are passed here, while the view-group
                // branches pass only the dirty ones.
                default:
                    webserviceObject = new VMOWebserviceObject(properties, null, "", type);
                    newWebserviceObject = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject2(webserviceObject, customProperties);
                    break;
            }
            
            return newWebserviceObject;
        }

        /// <summary>
        /// Try to update the object on the server
        /// </summary>
        /// <param name="type">type of entity to update</param>
        /// <param name="id">id for the object</param>
        /// <param name="properties">property values for the entity</param>
        /// <param name="customProperties">any custom property values</param>
        /// <returns>updated webservice object, given from server</returns>
        public override VMOWebserviceObject UpdateObject(Type type, string id, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            // The id is sent along with the properties so that the server knows which object to
            // change. Only dirty custom properties are sent, so values that have not changed are
            // left alone.
            VMOWebserviceObject webserviceObject = new VMOWebserviceObject(properties, null, id, type);
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateObject2(webserviceObject, customProperties.DirtyCustomPropertyArray());
        }

        /// <summary>
        /// Try to delete the object with given id on the server
        /// </summary>
        /// <param name="type">type of entity to delete</param>
        /// <param name="id">id of the object to delete</param>
        public override void DeleteObject(Type type, string id)
        {
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject2(entityName, id);
        }

        /// <summary>
        /// Query for an object with a given id
        /// </summary>
        /// <param name="type">type to query</param>
        /// <param name="id">id of object</param>
        /// <returns>the object</returns>
        public override VMOWebserviceObject GetObjectById(Type type, string id)
        {
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject2(entityName, id, null);
        }

        /// <summary>
        /// Query for objects with given ids
        /// </summary>
        /// <param name="type">type to query</param>
        /// <param name="ids">ids of objects</param>
        /// <returns>the objects</returns>
        public override VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids)
        {
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjects2(entityName, ids, null);
        }

        /// <summary>
        /// Non-recursive dependency/ownership method
        /// Queries for objects where the object itself is included in the result
        /// </summary>
        /// <param name="parentType">Type owning the object of interest</param>
        /// <param name="parentId">id owning the object of interest</param>
        /// <param name="type">type of object</param>
        /// <returns>the objects</returns>
        public override string[] GetObjectRelations(Type parentType, string parentId, Type type)
        {
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryRelationIds2(entityName, EntityNameAttributeHandlerWrapper.GetEntityName(parentType), parentId, null);
        }

        /// <summary>
        /// Get custom properties for given object (by ID)
        /// </summary>
        /// <param name="objectId">Object ID</param>
        public override CustomProperty[] GetCustomProperties(string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetCustomProperties(objectId);
        }

        /// <summary>
        /// Get custom property for given object (by ID) and key
        /// </summary>
        /// <param name="objectId">Object ID</param>
        /// <param name="key">Key for which to get custom property</param>
        public override CustomProperty GetCustomProperty(string objectId, string key)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetCustomProperty(objectId, key);
        }

        /// <summary>
        /// Delete custom property for given object (by ID) and key
        /// </summary>
        /// <param name="objectId">Object ID</param>
        /// <param name="key">Key for which to delete custom property</param>
        public override void DeleteCustomProperty(string objectId, string key)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteCustomProperty(objectId, key);
        }

        /// <summary>
        /// Set custom properties for given object (by ID)
        /// </summary>
        /// <param name="objectId">Object ID</param>
        /// <param name="customProperties">Array of custom properties representing the key-value pairs that constitute custom properties for the object</param>
        public override void SaveCustomProperties(string objectId, CustomProperty[] customProperties)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateCustomProperty(objectId, customProperties);
        }

        /// <summary>
        /// Triggers UserDefinedEvent to raise on the Event Server
        /// </summary>
        /// <param name="userDefinedEventId">ID of UserDefinedEvent</param>
        public override void TriggerUserDefinedEvent(string userDefinedEventId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TriggerUserDefinedEvent2(userDefinedEventId);
        }

        /// <summary>
        /// Triggers DRARIVEL 6 plugin-defined event on the event server
        /// </summary>
        /// <param name="pluginEventId">DRARIVEL 6 plugin-defined event id to trigger</param>
        /// <param name="sourceId">ID of the entity to be the source of the event</param>
        /// <param name="metadataDeviceIds">IDs of device entities to include in event semantic</param>
        /// <param name="metadataDeviceGroupIds">IDs of device group entities to include in event semantic</param>
        /// <param name="customData">Custom payload in XML format</param>
        public override void TriggerPluginEvent(Guid pluginEventId, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TriggerPluginEvent(pluginEventId, sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData);
        }

        /// <summary>
        /// Changes the password of Basic User
        /// </summary>
        /// <param name="basicUserId">ID of Basic User</param>
        /// <param name="newPassword">New password</param>
        public override void BasicUserChangePassword(string basicUserId, string newPassword)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangePasswordBasicUser(basicUserId, newPassword);
        }

        /// <summary>
        /// Checks whether a feature is licensed
        /// </summary>
        /// <param name="featureName">the feature name (as defined in the license file)</param>
        /// <returns>true if licensed</returns>
        public override bool IsFeatureLicensed(string featureName)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().IsFeatureLicensed(featureName);
        }

        /// <summary>
        /// Gets the value of a parameter of a feature (provided the two are licensed)
        /// </summary>
        /// <param name="featureName">the feature name (as defined in the license file)</param>
        /// <param name="parameterName">the parameter name (as defined in the license file)</param>
        /// <returns>the value - null if feature is not licensed at all, string.empty if parameter is not found</returns>
        public override string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetFeatureParameterValue(featureName, parameterName);
        }

        /// <summary>
        /// Update the license on the management server, i.e. replace the old with the new
        /// </summary>
        /// <param name="license">new license data</param>
        /// <param name="ownerXml">ownerXml is null or XML data of licenceOwner(s) and the hardware devices they are associated with</param>
        /// <param name="sitesInformation">sitesInformation is null or string in XML format with additional information about devices for a given site</param>
        public override void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateLicense(license, ownerXml, sitesInformation);
        }

        /// <summary>
        /// Perform automatic activation
        /// </summary>
        public override void QueueAutomaticActivation()
        {
             _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueueAutomaticActivation();
        }

        /// <summary>
        /// Get last automatic license activation error, if any
        /// </summary>
        /// <returns>last automatic license activation error if an error is present</returns>
        public override VMOExceptionDetail GetLastAutomaticActivationError()
        {
             return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetLastAutomaticActivationError();
        }

        /// <summary>
        /// Update the license on the management server, i.e. replace the old with the new
        /// </summary>
        /// <param name="license">DRARIVEL Plugins license request part in encrypted XML format</param>
        public override void UpdateQuadaRoLicenseRequestPart(string license)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateQuadaRoLicenseRequestPart(license);
        }

        /// <summary>
        /// Set a system setting
        /// </summary>
        /// <param name="name">System setting name</param>
        /// <param name="value">System setting value</param>
        public override void SetSystemSetting(string name, string value)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().SetSystemSetting(name, value);
        }

        /// <summary>
        /// Get a system setting value
        /// </summary>
        /// <param name="name">System setting name</param>
        /// <returns>value of the setting or string.empty if not found</returns>
        public override string GetSystemSetting(string name)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetSystemSetting(name);
        }

        /// <summary>
        /// Query system monitor state sources
        /// </summary>
        /// <param name="types">types to query</param>
        /// <returns>webservice objects not having any relations</returns>
        public override VMOWebserviceObject[] QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QuerySystemMonitorStateSourcesByTypes(types);
        }

        /// <summary>
        /// Query system monitor state sources
        /// </summary>
        /// <param name="ids">ids to query</param>
        /// <returns>webservice objects not having any relations</returns>
        public override VMOWebserviceObject[] QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QuerySystemMonitorStateSourcesByIds(ids);
        }
        
        /// <summary>
        /// Get data for all rule sources
        /// </summary>
        /// <returns>webservice objects not having any relations</returns>
        public override VMOWebserviceObject[] QueryAllRuleSources()
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryAllRuleSources();
        }

        /// <summary>
        /// Activate a videowall preset
        /// </summary>
        /// <param name="videoWallPresetId">Id of videowall preset to activate.</param>
        public override void ActivateVideoWallPreset(string videoWallPresetId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ActivateVideoWallPreset(videoWallPresetId);
        }

        /// <summary>
        /// Apply a layout to a videowall monitor
        /// </summary>
        /// <param name="monitorId">Id of the videowall monitor to apply the layout to.</param>
        /// <param name="layoutId">Id of layout to apply</param>
        /// <returns>VMOWebserviceObject from the monitor</returns>
        public override VMOWebserviceObject ApplyLayout(string monitorId, string layoutId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyLayoutGeneric(monitorId, layoutId);
        }

        /// <summary>
        /// Apply a layout to a videowall monitor
        /// </summary>
        /// <param name="monitorId">Id of the videowall monitor to apply the layout to.</param>
        /// <param name="cameras">Array of ids of cameras to apply</param>
        /// <param name="cameraGroups">Array of ids of camera groups to apply</param>
		/// <param name="fromPosition">Position index in monitor from where the assignment should start, specify null to clear existing contents of the monitor, where index is an integer starting 1 or higher</param>		
        /// <returns>VMOWebserviceObject from the monitor</returns>
        public override VMOWebserviceObject ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyCamerasToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition);
        }

        /// <summary>
        /// Apply a layout to a videowall monitor
        /// </summary>
        /// <param name="monitorId">Id of the videowall monitor to apply the layout to.</param>
        /// <param name="cameras">Array of ids of cameras to apply</param>
        /// <param name="cameraGroups">Array of ids of camera groups to apply</param>
		/// <param name="fromPosition">Position index in monitor from where the assignment should start, specify null to clear existing contents of the monitor, where index is an integer starting 1 or higher</param>
        /// <param name="layoutId">Id of layout to apply</param>
        /// <returns>VMOWebserviceObject from the monitor</returns>
        public override VMOWebserviceObject ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyCamerasAndLayoutToMonitorViewGeneric(monitorId, cameras, cameraGroups, fromPosition, layoutId);
        }

        /// <summary>
        /// Apply ViewItems from Xml to a videowall monitor
        /// </summary>
        /// <param name="monitorId">Id of the videowall monitor to apply the cameras to.</param>
        /// <param name="viewItemXmls">Array of viewitem xmls</param>
        /// <param name="fromPosition">Position index in monitor from where the assignment should start, specify null to clear existing contents of the monitor, where index is an integer starting 1 or higher</param>        
        /// <returns>VMOWebserviceObject from the monitor</returns>
        public override VMOWebserviceObject ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyViewItemXmlsToMonitorViewGeneric(monitorId, viewItemXmls, fromPosition);
        }

        /// <summary>
        /// Apply text and a layout to a videowall monitor
        /// </summary>
        /// <param name="monitorId">Id of the videowall monitor to apply the Text.</param>
        /// <param name="messageToDisplay">Text to apply</param>
        /// <param name="fromPosition">Position index in monitor from where the assignment should start, specify null to clear existing contents of the monitor, where index is an integer starting 1 or higher</param>
        /// <param name="layoutId">Id of layout to apply</param>
        /// <returns>VMOWebserviceObject from the monitor</returns>
        public override VMOWebserviceObject ApplyTextAndLayoutToMonitorView(string monitorId, string messageToDisplay, int fromPosition, string layoutId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyTextAndLayoutToMonitorView(monitorId, messageToDisplay, fromPosition, layoutId);
        }

        /// <summary>
        /// Get Hierarchical (DRARIVEL import/export) configuration settings
        /// </summary>
        public override VMOWebserviceObject AuthorizeMasterSite()
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().AuthorizeMaster2();
        }

        /// <summary>
        /// Mark slave site inconsistent
        /// </summary>
        /// <param name="slaveSiteId">slave site to mark inconsistent</param>
        public override void MarkChildSiteInconsistent(string slaveSiteId)
        {
            // Site ids are sent upper-case, invariant culture, so lower-case GUID strings map to
            // the same site; a null id throws.
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().MarkInconsistent(slaveSiteId.ToUpperInvariant());
        }

        /// <summary>
        /// Synchronize site
        /// </summary>
        /// <param name="siteId">the site to synchronize</param>
        public override void SynchronizeSite(string siteId)
        {
            // Upper-cased the same way as in MarkChildSiteInconsistent.
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().SynchronizeSite(siteId.ToUpperInvariant());
        }
        /// <summary>
        /// Asks the server to synchronize all linked sites; nothing is checked or returned here.
        /// </summary>
        public override void TriggerFullSiteSynchronization()
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TriggerFullSiteSynchronization();
        }
        /// <summary>
        /// Attach Child Management Server, DRARIVEL Import/Export
        /// </summary>
        /// <param name="addresses">Child Management Server addresses for addresses on which the Management Server accepts connections</param>
        /// /// <param name="childSiteVersion">The Child Site version.</param>
        public override VMOWebserviceObject AttachChildSite(string slaveSiteId, AddressCollection addresses, string childSiteVersion)
        {
            // The addresses are turned into server address XML before sending; a null collection
            // throws.
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().AttachSlaveSite2(slaveSiteId, addresses.ToServerAddressXml(), childSiteVersion);
        }

        /// <summary>
        /// Attach Master Management Server, DRARIVEL Import/Export
        /// </summary>
        /// <param name="masterSiteId">The Master Management Server id.</param>
        /// <param name="addresses">Master Management Server addresses for addresses on which the Management Server accepts connections</param>
        /// <param name="masterSiteVersion">The masterSiteVersion.</param>
        public override VMOWebserviceObject AttachMasterSite(string masterSiteId, AddressCollection addresses, string masterSiteVersion)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().AttachMasterSite2(masterSiteId, addresses.ToServerAddressXml(), masterSiteVersion);
        }

        /// <summary>
        /// Detach Site, DRARIVEL Import/Export
        /// </summary>
        /// <param name="siteId">site (i.e. Management Server) ID to be detached</param>
        public override void DetachSite(string siteId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteSite(siteId);
        }

        /// <summary>
        /// Clear ViewItem
        /// </summary>
        /// <param name="viewItemId">ViewItem ID to be cleared</param>
        public override VMOWebserviceObject ClearViewItem(string viewItemId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ClearViewItem(viewItemId);
        }

        /// <summary>
        /// Clear View
        /// </summary>
        /// <param name="viewId">View ID to be cleared</param>
        public override VMOWebserviceObject ClearView(string viewId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ClearView(viewId);
        }

        /// <summary>
        /// Apply a View to another View
        /// </summary>
        /// <param name="sourceViewId">The source View ID</param>
        /// <param name="viewId">The target View ID</param>
        public override VMOWebserviceObject ApplyViewToView(string sourceViewId, string viewId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyViewToView(sourceViewId, viewId);
        }

        /// <summary>
        /// Create a View with ViewItems
        /// </summary>
        /// <param name="viewGroupId">ViewGroup ID, which the created View belongs to</param>
        /// <param name="properties">New View property values</param>
        /// <param name="customProperties">New View custom property values</param>
        /// <param name="viewItemsProperties">New View Items property values</param>
        /// <param name="viewItemsCustomProperties">New View Items custom property values</param>
        /// <returns>Created View and its associated ViewItems</returns>
        public override VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties, VmoPropertyCollection[] viewItemsProperties, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            // The view and its items are sent without ids, since the new objects have none yet.
            VMOWebserviceObject webserviceObject = new VMOWebserviceObject(properties, null, null, "View");
            var viewItems = new List<VMOWebserviceObject>();
            // There is one item object per property collection, in the same order as
            // viewItemsCustomProperties, which the server is expected to pair up by index; a null
            // viewItemsProperties throws here.
            foreach (VmoPropertyCollection props in viewItemsProperties)
            {
                viewItems.Add(new VMOWebserviceObject(props, null, null, "ViewItem"));
            }
            string serverGroupType = null;
            VmoRelation[] relations = null;
            // The group is looked up only in the local cache. On a cache miss, relations and
            // serverGroupType stay null and the view is still created.
            ServerGroup viewGroup = _vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(viewGroupId);
            if (viewGroup != null)
            {
                relations = viewGroup.Relations.ToArray();
                // A cached group that is neither public nor private keeps its relations but gets a
                // null group type.
                if (viewGroup is PublicViewGroup)
                {
                    serverGroupType = "PublicViewGroup";
                }
                else if (viewGroup is PrivateViewGroup)
                {
                    serverGroupType = "PrivateViewGroup";
                }
            }

            return _vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().CreateView(viewGroupId, webserviceObject, customProperties,
                                                                              viewItems.ToArray(), viewItemsCustomProperties, relations, serverGroupType);
        }

        /// <summary>
        /// Change ViewItem's ID
        /// </summary>
        /// <param name="oldViewItemId">Old ViewItem ID</param>
        /// <param name="newViewItemId">New ViewItem ID</param>
        public override void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId)
        {
            // A rename is refused unless the old item is already in the local cache, so it only
            // works on items this client has loaded.
            if (_vmoClient.Repositories.GetGenericRepository<ViewItem>().GetObjectFromCache(oldViewItemId) == null)
                throw new NotSupportedException();
            _vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ChangeViewItemId(oldViewItemId, newViewItemId, viewId);
        }
        /// <summary>
        /// Get RecordingServer Information
        /// </summary>
        /// <param name="recordingServerId">GUID the RecordingServer was registered with</param>
        public override VMOWebserviceObject GetRecordingServerInformation(string recordingServerId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetRecordingServerInformation(recordingServerId);
        }

        /// <summary>
        /// Retrieves storage information for a specific recording storage.
        /// </summary>
        /// <param name="recordingStorageId">ID of recording storage</param>
        public override VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetRecordingStorageInformation(recordingStorageId);
        }

        /// <summary>
        /// Retrieves storage information for a specific archive storage.
        /// </summary>
        /// <param name="archiveStorageId">ID of archive storage</param>
        public override VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetArchiveStorageInformation(archiveStorageId);
        }

        /// <summary>
        /// Check if the sent in password is valid against the storage.
        /// </summary>
        /// <param name="recordingStorageId">Id of the recording storage, or recording storage</param>
        /// <param name="password">password</param>
        /// <returns>True if password is matching the storage.</returns>
        public override bool ValidateEncryptionPasswordRecordingStorage(string recordingStorageId, string password)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ValidateEncryptionPassword(recordingStorageId, password);
        }

        /// <summary>
        /// Enable encryption.
        /// </summary>
        /// <param name="recordingStorageId">Recording Storage Id, or recording storage id.</param>
        /// <param name="method">Encryption method</param>
        /// <param name="password">Encryption password</param>
        /// <returns>List of edited objects, including updated model to be returned to client</returns>
        public override VMOWebserviceObject[] EnableRecordingStorageEncryption(string recordingStorageId, StorageEncryptionMethod method, string password)
        {
            VideoOS.Management.Client.Proxy.EncryptionMethod outMethod;
            // The client enum is mapped to the proxy enum by member name, so the two enums must
            // keep matching names. A method with no proxy counterpart throws ArgumentException
            // before any call is made.
            if (!Enum.TryParse(method.ToString(), out outMethod))
                throw new ArgumentException("Unsupported encryption methods should be validated in entity class",
                    "method");
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().EnableRecordingStorageEncryption(recordingStorageId, outMethod, password);
        }

        /// <summary>
        /// Disable encryption during recording
        /// </summary>
        /// <param name="recordingStorageId">Recording Storage Id, or recording storage id.</param>
        /// <param name="password">Encryption password</param>
        /// <returns>List of edited objects, including updated model to be returned to client</returns>
        public override VMOWebserviceObject[] DisableRecordingStorageEncryption(string recordingStorageId, string password)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DisableRecordingStorageEncryption(recordingStorageId, password);
        }

        /// <summary>
        /// Set the storage as default
        /// </summary>
        /// <param name="recordingStorageId">Recording Storage Id, or omit id of archive.</param>
        public override void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().SetRecordingStorageAsDefault(recordingStorageId);
        }

        /// <summary>
        /// Enable framerate reduction
        /// </summary>
        public override void EnableFramerateReductionArchiveStorage(string archiveStorageId, bool enabled)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().EnableFramerateReduction(archiveStorageId, enabled);
        }

        /// <summary>
        /// Get MD reference objects given device ids, realtime mode and MD types to include
        /// </summary>
        public override MarkedDataReference QueryMarkedDataReference(string[] deviceIds, bool realTime, MarkedDataDefinitions.MarkedDataTypes markedDataTypes)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryMarkedDataReference(_vmoClient.Repositories, deviceIds, realTime, markedDataTypes);
        }

        /// <summary>
        /// Query for MD object data given MD id
        /// </summary>
        /// <param name="markedDataId">guid</param>
        /// <returns>vmowsobject</returns>
        public override VMOWebserviceObject QueryMarkedData(string markedDataId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryMarkedData(markedDataId);
        }

        /// <summary>
        /// Query bookmark search
        /// </summary>
        public override VMOWebserviceObject[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryBookmarksSearch(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, optFromBookmarkId);
        }
        
        /// <summary>
        /// Query marked data search
        /// </summary>
        public override VMOWebserviceObject[] QueryMarkedDataSearch(string[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryMarkedDataSearch(deviceIds,searchText,users,createdFromTime,createdToTime,markedDataFromTime,
                                                                                        markedDataToTime,tagTimeFromTime,tagTimeToTime,
                                                                                        retentionExpireFrom,retentionExpireTo,pageIndex,pageSize,sortOrder,sortAscending);
        }

        /// <summary>
        /// Create MarkedData object
        /// </summary>
        public override VMOWebserviceObject CreateMarkedData(VmoPropertyCollection properties)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateMarkedData(properties);
        }

        /// <summary>
        /// Update MarkedData object
        /// </summary>
        public override VMOWebserviceObject UpdateMarkedData(VMOWebserviceObject markedDataVMOWebserviceObject)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateMarkedData(markedDataVMOWebserviceObject);
        }

        /// <summary>
        /// Delete MarkedData object
        /// </summary>
        public override void DeleteMarkedData(string markedDataId, MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteMarkedData(markedDataId, markedDataType);
        }
        /// <summary>
        /// Delete Bookmarks by DeviceId before time
        /// </summary>
        /// <param name="mediaStatus">Media status containing time and devices</param>
        public override void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteBookmarksByDeviceIdBeforeTime(mediaStatus);
        }

        /// <summary>
        /// Enable failover server
        /// </summary>
        /// <param name="failoverServerId">Failover server Ids</param>
        public override void EnableFailoverServer(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().EnableFailoverServer(failoverServerId);
        }

        /// <summary>
        /// Disable failover server
        /// </summary>
        /// <param name="failoverServerId">Failover server Id</param>
        public override void DisableFailoverServer(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DisableFailoverServer(failoverServerId);
        }

        /// <summary>
        /// Stop failover service
        /// </summary>
        /// <param name="failoverServerId">Failover server Id</param>
        public override void StopFailoverService(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().StopFailoverService(failoverServerId);
        }

        /// <summary>
        /// Move failover server
        /// </summary>
        /// <param name="failoverServerId">Failover server id</param>
        /// <param name="newParentGroupId">New group id to move to, null if root-level</param>
        /// <param name="insertAtPosition">New position, start = 1</param>
        public override void MoveFailoverServer(string failoverServerId, string newParentGroupId, int insertAtPosition)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().MoveFailoverServer(failoverServerId, newParentGroupId, insertAtPosition);
        }

        /// <summary>
        /// Query hardware drivers for recorder
        /// </summary>
        public override VMOWebserviceObject[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryRecordingServerHardwareDrivers(recordingServerId, used);
        }

        /// <summary>
        /// Query hardware drivers for failover server
        /// </summary>
        public override VMOWebserviceObject[] QueryFailoverServerHardwareDrivers(string failoverServerId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryFailoverServerHardwareDrivers(failoverServerId);
        }

        /// <summary>
        /// Query active hardware drivers for recorder
        /// </summary>
        public override VMOWebserviceObject[] QueryActiveHardwareDrivers(string recordingServerId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryActiveRecordingServerHardwareDrivers(recordingServerId);
        }

        /// <summary>
        /// Query one active hardware driver for recorder
        /// </summary>
        public override VMOWebserviceObject QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryActiveHardwareDriver(recordingServerId, driverId);
        }

        /// <summary>
        /// Delete server tasks by device Id
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="time">server task completed time</param>
        public override void DeleteServerTasksByDeviceBeforeTime(string deviceId, DateTime time)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteServerTasksByDeviceIdBeforeTime(deviceId, time);
        }

        /// <summary>
        /// Cleanup task based on taskId
        /// </summary>
        /// <param name="taskId">server task Id</param>
        public override void CleanupTask(string taskId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CleanupTask(taskId);
        }

        /// <summary>
        /// Stop Edge Storage retrieval
        /// </summary>
        /// <param name="taskId">server task Id</param>
        public override void StopEdgeStorageRetrieval(string taskId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().StopEdgeStorageRetrieval(taskId);
        }

        /// <summary>
        /// Read the identity information for a specific user
        /// </summary>
        /// <param name="searchFactor">The identity search factor</param>
        /// <param name="factoryValue">The factory value (for example if the search factor is LogOnName the factory value could be MarkII\Domain42)</param>
        /// <param name="queryMembership">Query membership</param>
        public override Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentity(searchFactor, factoryValue, queryMembership);
        }

        /// <summary>
        /// Read the identity information for a specific user
        /// </summary>
        /// <param name="searchFactor">The identity search factor</param>
        /// <param name="factoryValues">The factory value (for example if the search factor is LogOnName the factory value could be MarkII\Domain42)</param>
        /// <param name="queryMembership">Query membership</param>
        public override Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentities(searchFactor, factoryValues, queryMembership);
        }

        /// <summary>
        /// Read the identity information from source
        /// </summary>
        /// <param name="searchFactor">Search factor.</param>
        /// <param name="factorValue">Factor value.</param>
        public override Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentityFromSource(searchFactor, factorValue);
        }

        /// <summary>
        /// Remove a basic user from the identity table. This will also remove all all links (ACL entries) to security relevant objects
        /// </summary>
        /// <param name="userSid">The Basic User SID</param>
        public override void RemoveIdentity(string userSid)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RemoveIdentity(userSid);
        }

        /// <summary>
        /// Query the role members for an specific role.
        /// </summary>
        /// <param name="roleId">Sid of the role used for the query</param>
        public override Identity[] QueryRoleMembers(string roleId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoleMembers(roleId);
        }

        /// <summary>
        /// Make a copy of a role
        /// </summary>
        /// <param name="sourceRoleId">The role id (a guid as a string) for the role to be copied</param>
        /// <param name="name">The name that shall be used for the new role</param>
        /// <param name="description">The description that shall be used for the new role</param>
        public override VMOWebserviceObject CopyRole(string sourceRoleId, string name, string description)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CopyRole(sourceRoleId, name, description);
        }

        /// <summary>
        /// Add a member to a role (member can be a user or a group)
        /// </summary>
        /// <param name="roleId">The role id (a guid as a string) that the new member shall be added to</param>
        /// <param name="memberSid">The id (sid) for the member (a guid as a string)</param>
        public override Identity AddMemberToRole(string roleId, string memberSid)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().AddMemberToRole(roleId, memberSid);
        }

        /// <summary>
        /// Remove a member to a role (member can be a user or a group)
        /// </summary>
        /// <param name="roleId">The role id (a guid as a string)</param>
        /// <param name="memberSid">The id (sid) for the member (a guid as a string)</param>
        public override void RemoveMemberFromRole(string roleId, string memberSid)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RemoveMemberFromRole(roleId, memberSid);
        }

        /// <summary>
        /// Query the actions that are defined for a specific object class.
        /// </summary>
        /// <param name="classId">The id for the object class</param>
        public override SecurityAction[] QueryObjectClassActions(string classId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryObjectClassActions(classId);
        }
        
        /// <summary>
        /// Registers an object (i.e. adds it to the list of objects that have an ACL where security characters are defined)
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        /// <param name="classId">The class id for the object</param>
        public override void RegisterObject(string objectId, string classId)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RegisterObject(objectId, classId);
        }

        /// <summary>
        /// Unregister an object (i.e. remove it from the list of objects that have an ACL where security characters are defined)
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        public override void UnregisterObject(string objectId)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().UnregisterObject(objectId);
        }

        /// <summary>
        /// Checks if a permission is given for a specific object
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        /// <param name="actionId">The action id for the requested action</param>
        public override void CheckPermission(string objectId, string actionId)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CheckPermission(objectId, actionId);
        }

        /// <summary>
        /// Get the ACL (Access Control List) for a specific object
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        public override AccessControlEntry[] QueryAccessControlList(string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryAccessControlList(objectId);
        }

        /// <summary>
        /// Get the ACL (Access Control List) for a specific object
        /// </summary>
        /// <param name="identity">The Sid for a specific identity</param>
        /// <param name="objectId">The id for the object</param>
        public override AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryAccessControlList(identity, objectId);
        }

        /// <summary>
        /// Adds a new Access Control Entry to an object
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        /// <param name="entries">Access Control List entries</param>
        public override void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().AddAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Removes an Access Control Entry from an object
        /// </summary>
        /// <param name="objectId">The id for the object</param>
        /// <param name="entries">Access Control List entry</param>
        public override void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RemoveAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Replace the current ACL for an object with a new
        /// </summary>
        /// <param name="objectId">The id for the object that shall have its ACL replaced</param>
        /// <param name="entries">The new Access Control List with all entries</param>
        public override void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReplaceAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Set inheritance
        /// </summary>
        /// <param name="objectId">The objectId for the child object</param>
        /// <param name="parentObjectId">The objectId for the parent object</param>
        public override void SetInheritance(string objectId, string parentObjectId)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().SetInheritance(objectId, parentObjectId);
        }

        /// <summary>
        /// Checks efficient permission (to minimize round trips)
        /// </summary>
        /// <param name="identityList">List of identities</param>
        /// <param name="actionId">An action Id</param>
        /// <param name="objectId">The id for an object</param>
        /// <returns>True if permitted.</returns>
        public override bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByIdentityList(identityList, actionId, objectId);
        }

        /// <summary>
        /// Checks efficient permission (to minimize round trips)
        /// </summary>
        /// <param name="identity">An identity</param>
        /// <param name="actionIdList">List of Action Ids</param>
        /// <param name="objectId">The id for an object</param>
        /// <returns>True if permitted.</returns>
        public override bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByActionList(identity, actionIdList, objectId);
        }

        /// <summary>
        /// Checks efficient permission (to minimize round trips)
        /// </summary>
        /// <param name="identity">An identity</param>
        /// <param name="actionId">An action Id</param>
        /// <param name="objectIdList">List of Object Ids</param>
        /// <returns>True if permitted.</returns>
        public override bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByObjectList(identity, actionId, objectIdList);
        }

        /// <summary>
        /// Retrieve time based permission entry for an identity, action and an object
        /// </summary>
        /// <param name="identity">The Sid for a specific identity</param>
        /// <param name="actionId">The id for the requested action</param>
        /// <param name="objectId">The id for the requested object</param>
        public override AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryTimeBasedAccessEntry(identity, actionId, objectId);
        }

        /// <summary>
        /// Create or update a time based permission entry for an identity, action and an object
        /// </summary>
        /// <param name="identity">The Sid for a specific identity</param>
        /// <param name="actionId">The id for the action</param>
        /// <param name="objectId">The id for the object</param>
        /// <param name="timeProfileId">The id for the time profile</param>
        /// <param name="isDefaultTimeProfile">Whether the time profile is a default definition or the normal time profile</param>
        public override AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, 
            string objectId, string timeProfileId, bool isDefaultTimeProfile)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>()
                .CreateUpdateTimeBasedAccessEntry(identity, actionId, objectId, timeProfileId, isDefaultTimeProfile);
        }

        /// <summary>
        /// Delete time based permission entry for an identity, action and an object
        /// </summary>
        /// <param name="identity">The Sid for a specific identity</param>
        /// <param name="actionId">The id for the action</param>
        /// <param name="objectId">The id for the object</param>
        public override void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().DeleteTimeBasedAccessEntry(identity, actionId, objectId);
        }

        /// <summary>
        /// Checks efficient permission by namespace (to minimize round trips)
        /// </summary>
        /// <param name="namespaceId">A namespace id</param>
        /// <param name="identityList">List of identities</param>
        /// <param name="actionId">An action Id</param>
        /// <param name="objectId">The id for an object</param>
        /// <returns>True if permitted.</returns>
        public override bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().HasPermissionByIdentityList(namespaceId, identityList, actionId, objectId);
        }

        /// <summary>
        /// Checks efficient permission by namespace (to minimize round trips)
        /// </summary>
        /// <param name="namespaceId">A namespace id</param>
        /// <param name="identity">An identity</param>
        /// <param name="actionList">List of Action Ids</param>
        /// <param name="objectId">The id for an object</param>
        /// <returns>True if permitted.</returns>
        public override bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().HasPermissionByActionList(namespaceId,identity, actionList, objectId);
        }

        /// <summary>
        /// Checks efficient permission by namespace (to minimize round trips)
        /// </summary>
        /// <param name="namespaceId">A namespace id</param>
        /// <param name="actionList">List of action Ids</param>
        /// <param name="objectId">The id for an object</param>
        /// <returns>True if permitted.</returns>
        public override bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId);
        }

        /// <summary>
        /// Checks efficient permission by namespace (to minimize round trips)
        /// </summary>
        /// <param name="namespaceId">A namespace id</param>
        /// <param name="identity">An identity</param>
        /// <param name="actionId">An action Id</param>
        /// <param name="objectList">List of Object Ids</param>
        /// <returns>True if permitted.</returns>
        public override bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().HasPermissionByObjectList(namespaceId, identity, actionId, objectList);
        }

        /// <summary>
        /// Is User(Administrator)
        /// </summary>
        /// <returns>True of current user is an administrator.</returns>
        public override bool IsAdministrator()
        {
            // The role id is compared as a Guid, so its letter case does not matter, unlike the
            // string comparisons elsewhere in this class, which have to ignore case explicitly.
            var administratorRoleId = Guid.Parse("1f30d14b-ba91-4e8a-8838-eda17931f8fc");
            var userName = _vmoClient.ServerConnection.LogOnName;

            // The identity is looked up by the connection's log-on name with members requested;
            // without its memberships the MemberOfRoles list may not be filled in.
            Identity user = ReadIdentity(SearchFactor.AccountName, userName, QueryMembership.Direct);
            // A missing user or a null role list counts as "not administrator" rather than
            // throwing, so this never fails just because the server returned nothing.
            return user != null && user.MemberOfRoles != null && user.MemberOfRoles.Any(f => f == administratorRoleId);
        }

        /// <summary>
        /// Does Id represent some management server?
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>true if a management server</returns>
        protected bool IsManagementServerId(string id)
        {
            // The id matches when it equals the home site id or this fixed id, ignoring case, so
            // upper- and lower-case GUID strings are treated as the same server.
            if (string.Equals(id, HomeSiteId, StringComparison.OrdinalIgnoreCase)
                || string.Equals(id, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is the parent group one of the top-level server-groups
        /// </summary>
        /// <param name="parentGroupId">parent group id</param>
        /// <returns>true or false</returns>
        protected bool IsTopServerGroup(string parentGroupId)
        {
            // The parent counts as a top-level group when it equals one of these fixed ids or the
            // current user's private view group id, ignoring case.
            if (string.Equals(parentGroupId, "430C2FE2-B233-42DA-B508-1A22EF03383D", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (string.Equals(parentGroupId, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (string.Equals(parentGroupId, "4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Reading PrivateUserViewGroupId may call the server the first time, so this check can
            // cost a round trip; a null parent id matches it when no private group exists, because
            // string.Equals treats two nulls as equal.
            if (string.Equals(parentGroupId, PrivateUserViewGroupId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (string.Equals(parentGroupId, "6A85FFC3-C134-4338-A072-024817CB5820", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert the user ID to the corresponding top-group ID, if it is the parent group id
        /// </summary>
        /// <param name="entityName">entity name is either a PublicViewGroup or PrivateViewGroup</param>
        /// <param name="parentGroupId">parent id of group</param>
        /// <returns>the converted id, otherwise the original value id as is</returns>
        protected string ConvertManagementServerIdToTopServerId(string entityName, string parentGroupId)
        {
            // Only a management server id is rewritten. Any other parent id, including null, comes
            // back unchanged, as does a management server id for an entity name not listed below.
            if (IsManagementServerId(parentGroupId))
            {
                // Public view groups and view layout groups share one top group, and failover
                // servers and failover server groups share another. For example, a PublicViewGroup
                // under the home site id is re-parented to the 430C2FE2 top group.
                if (string.Equals(entityName, "PublicViewGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                else if (string.Equals(entityName, "PrivateViewGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = PrivateUserViewGroupId;
                else if (string.Equals(entityName, "ViewLayoutGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                else if (string.Equals(entityName, "FailoverServerGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
                else if (string.Equals(entityName, "FailoverServer", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
            }
            return parentGroupId;
        }

        /// <summary>
        /// Create the user view group if is does not already exist
        /// </summary>
        /// <returns>id of user group</returns>
        protected string CreatePrivateUserViewGroupIfNeeded()
        {
            // The private view group is matched to the user by name, ignoring case; the first
            // match wins if there are several.
            var userName = GetUserName();
            // A null result from the server is allowed here and means there are no groups yet, so
            // a new one gets created.
            ServerGroupInfo[] groups = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryPrivateServerGroups();
            if (groups != null)
            {
                ServerGroupInfo found = groups.FirstOrDefault(i => string.Compare(i.Name, userName, StringComparison.OrdinalIgnoreCase) == 0);
                if (found != null)
                {
                    return found.Id;
                }
            }

            ServerGroupInfo privateUserGroup = null;
            // Any failure while creating the group is swallowed and reported as null, so callers
            // must handle a null id.
            try
            {
                privateUserGroup = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreatePrivateUserServerGroup(userName);
            }
            catch
            {
                privateUserGroup = null;
            }
            if (privateUserGroup == null)
                return null;
            return privateUserGroup.Id;
        }

        /// <summary>
        /// Get the user view group id 
        /// </summary>
        protected string PrivateUserViewGroupId
        {
            get
            {
                // A null result is not cached, so later reads query the server again, for example
                // once the group has been created.
                if (string.IsNullOrEmpty(_privateUserViewGroupId))
                {
                    _privateUserViewGroupId = GetPrivateUserViewGroupId();
                }
                return _privateUserViewGroupId;
            }
        }

        /// <summary>
        /// Get the ID for the private user group id
        /// </summary>
        protected string GetPrivateUserViewGroupId()
        {
            // This uses the same case-insensitive name match as
            // CreatePrivateUserViewGroupIfNeeded, but never creates a group; it returns null when
            // none is found.
            string userName = GetUserName();
            var groups = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryPrivateServerGroups();
            // As in CreatePrivateUserViewGroupIfNeeded, a null group array from the server means
            // there are no groups, so null is returned.
            if (groups == null)
            {
                return null;
            }
            foreach (var i in groups)
            {
                if (string.Equals(i.Name, userName, StringComparison.OrdinalIgnoreCase))
                {
                    return i.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the ID for home site with given server instance
        /// </summary>
        protected string GetHomeSiteId()
        {
            // The home site id is the connected management server's id as a string, compared
            // elsewhere ignoring case.
            return _vmoClient.ManagementServer.Id.ToString();
        }

        /// <summary>
        /// Id of home site
        /// </summary>
        protected string HomeSiteId
        {
            get
            {
                // Computed once and then reused; the management server id is not read again unless
                // the cached value is empty.
                if (string.IsNullOrEmpty(_homeSiteId))
                {
                    _homeSiteId = GetHomeSiteId();
                }
                return _homeSiteId;
            }
        }
    }
}
