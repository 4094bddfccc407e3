using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Server calls that go beyond plain create, read, update and delete. Most results come back as
    /// generic VMOWebserviceObject values.
    /// </summary>
    internal interface IServerFunctions
    {
        /// <summary>
        /// Generic method call endpoint
        /// </summary>
        /// <param name="functionName">Function name</param>
        /// <param name="parameters">Parameters</param>
        VMOWebserviceObject[] Execute(string functionName, VmoPropertyCollection parameters);

        /// <summary>
        /// Generic method call endpoint
        /// </summary>
        /// <param name="functionName">Function name</param>
        /// <param name="parameters">Parameters</param>
        VMOWebserviceObject[] Execute(string functionName, VMOWebserviceObject[] parameters);

        /// <summary>
        /// Activate known video wall preset id.
        /// </summary>
        /// <param name="videoWallPresetId"></param>
        void ActivateVideoWallPreset(string videoWallPresetId);

        /// <summary>
        /// Allows for non-administrator user to change his/her password.
        /// </summary>
        void BasicUserChangePassword(string basicUserId, string newPassword);

        /// <summary>
        /// Triggers user defined event (without source id and data)
        /// </summary>
        /// <param name="userDefinedEventId"></param>
        void TriggerUserDefinedEvent(string userDefinedEventId);

        /// <summary>
        /// Triggers plugin event from a plugin.
        /// </summary>
        /// <param name="pluginEventId">Id of the plugin event. Requires that the plugin has been registred its plugin events.</param>
        /// <param name="sourceId">Id of the device/object that produced the event. <see cref="Guid.Empty"/> if unset.</param>
        /// <param name="metadataDeviceIds">Array of metadata device ids that are associated with the event.</param>
        /// <param name="customData">Optional data to accompany the event.</param>
        void TriggerPluginEvent(Guid pluginEventId, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData);

        /// <summary>
        /// Authorizes a master site to access this site
        /// </summary>
        /// <returns>AuthorizeMasterSiteResponse containing siteId, addressList and
        /// authenticationToken. This is the information a
        /// master site needs to access this site.
        /// </returns>
        VMOWebserviceObject AuthorizeMasterSite();

        /// <summary>
        /// Function to mark a specific child site as inconsistent
        /// </summary>
        /// <param name="childSiteId">The guid of the child site that needs marking as inconsistent</param>
        void MarkChildSiteInconsistent(string childSiteId);

        /// <summary>
        /// Function to update the inconsistent flag for a specific site
        /// </summary>
        /// <param name="siteId">The guid of the site to synchronize</param>
        void SynchronizeSite(string siteId);

        /// <summary>
        /// Trigger synchronization process for all child sites (or a specific site)
        /// </summary>
        void TriggerFullSiteSynchronization();

        /// <summary>
        /// Attaches a child site to this site
        /// </summary>
        /// <param name="childSiteId">Guid of child site</param>
        /// <param name="addresses">List of addresses which can access child site</param>
        /// <param name="childSiteVersion">Version of child site as e.g. "2014:2"</param>
        /// <returns>AttachChildSiteResponse containing siteId, addressList and
        /// authenticationToken. This is the information a child site can use to automatically add this
        /// site in same site hierarchy.
        /// </returns>
        VMOWebserviceObject AttachChildSite(string childSiteId, AddressCollection addresses, string childSiteVersion);

        /// <summary>
        /// Attaches a masterSite to this site
        /// </summary>
        /// <param name="masterSiteId">Guid of master site</param>
        /// <param name="addresses">List of addresses which can access master site</param>
        /// <param name="masterSiteVersion">Version of master site as e.g. "2016"</param>
        /// <returns>AttachChildSiteResponse containing siteId, addressList and
        /// authenticationToken. This is the information a child site can use to automatically add this
        /// site in same site hierarchy.
        /// </returns>
        VMOWebserviceObject AttachMasterSite(string masterSiteId, AddressCollection addresses, string masterSiteVersion);

        /// <summary>
        /// Remove a Site
        /// </summary>
        /// <param name="siteId">Guid of site to be detached from hierarchy</param>
        void DetachSite(string siteId);

        /// <summary>
        /// Requests that a server should apply a selected layout for a selected monitor[View]
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="layoutId">layoutId of layout object</param>
        /// <returns>Task handle</returns>
        VMOWebserviceObject ApplyLayout(string monitorId, string layoutId);

        /// <summary>
        /// Requests that a server should apply a selection of cameras and/or camera groups to a specified monitor[View] from a designated start position.
        /// Cameras will be applied to view from specified start position, overwriting what is already present. 
        /// A value of position -1 means apply starting from the "default position" (not same as 0 in view).
        /// If the layout/positions does not contain all current items, additional positions are added run-time to layout.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="cameras">array of cameraIds</param>
        /// <param name="cameraGroups">array of cameraGroupIds</param>
        /// <param name="fromPosition">position in view where to start overwriting items or -1 for "default position"</param>
        VMOWebserviceObject ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition);

        /// <summary>
        /// Requests that a server should apply a selection of layout with cameras and/or camera groups to a specified monitor[View] from a designated start position.
        /// Cameras will be applied to view from specified start position, overwriting what is already present. 
        /// A value of position -1 means apply starting from the "default position" (not same as 0 in view).
        /// If the layout/positions does not contain all current items, additional positions are added run-time to layout.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="cameras">array of cameraIds</param>
        /// <param name="cameraGroups">array of cameraGroupIds</param>
        /// <param name="fromPosition">position in view where to start overwriting items or -1 for "default position"</param>
        /// <param name="layoutId">layoutId of layout object</param>
        VMOWebserviceObject ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId);

        /// <summary>
        /// Requests that a server should apply a selection of non-camera items to a specified monitor[View] from a designated start position.
        /// Items will be applied to view from specified start position, overwriting what is already present. 
        /// A value of position -1 means apply starting from the "default position" (not same as 0 in view).
        /// If the layout/positions does not contain all current items, additional positions are added run-time to layout.
        /// Each non-camera item must be specified as an item xml.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="viewItemXmls">array of xml. Item xml should be like this: &lt;ViewItem&gt;&lt;ViewItemId&gt;24fb7e23-5579-45a4-8174-ed0669cd40cb&lt;/ViewItemId&gt;&lt;Properties&gt;&lt;Property Id=..."/&gt;&lt;Property Id=..."/&gt;&lt;/ViewItem&gt;"</param>
        /// <param name="fromPosition">position in monitor[View] where to start overwriting items or -1 for "default position"</param>
        VMOWebserviceObject ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition);

        /// <summary>
        /// Requests that a server should apply a specified monitor state to a specified monitor, including status and content related to the monitor state.
        /// For state types like camera, camera group, monitor state and layout, the monitor view will be updated according to the state current information and if the layout will fit 
        /// this will be used, otherwize a new layout will be created at run-time.
        /// For other monitor state types the content will be overwritten by the specified monitor state information.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="xmlState">monitor state as xml (see MonitorState class for rules and XSD)</param>
        void ApplyMonitorStateToMonitor(string monitorId, string xmlState);

        /// <summary>
        /// Requests that a server should apply text and layout to a specified monitor[View] and show the text on clients whose should display the text. 
        /// If the layout/positions does not contain all current items, additional positions are added run-time to layout.
        /// The resulting monitor status is Text.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="messageToDisplay">text messages shown in views using the monitor</param>
        /// <param name="fromPosition">position in monitor[View] where to start overwriting items or -1 for "default position"</param>
        /// <param name="layoutId">layoutId of layout object</param>
        VMOWebserviceObject ApplyTextAndLayoutToMonitorView(string monitorId, string messageToDisplay, int fromPosition, string layoutId);

        /// <summary>
        /// Requests that a server should remove from newCameras items in a specified monitor[View].
        /// If newCameras contains items of type camera groups, all cameras in each camera group belonging to the camera groups is removed from monitor[View].
        /// layout/positions are <b>not</b> changed.
        /// </summary>
        /// <param name="monitorId">the monitor[View] to work with</param>
        /// <param name="cameras">array of cameraIds</param>
        /// <param name="cameraGroups">array of cameraGroupIds</param> 
        void RemoveCamerasFromMonitorView(string monitorId, string[] cameras, string[] cameraGroups);

        /// <summary>
        /// Requests that a server should create a View object with positions and viewItems, and return the created object back.
        /// Positions in layout range from 1..LayoutWidth*LayoutHeigth (numbered left to right, top to bottom)
        /// </summary>
        /// <param name="viewGroupId">ViewGroup in which parent the new view should be created</param>
        /// <param name="properties">View properties is a standard collection, and layout is specified in "Layout" property</param>
        /// <param name="customProperties">Custom properties is additional properties to be configured</param>
        /// <param name="viewItems">Each viewItem is typed as VmoPropertyCollection (standard collection), with at least available property in all types 'Type=' type of viewItem and 'Position=' position in layout for each viewItem.
        /// Other attributes differs depending on the viewItem type, e.g.:
        /// <code>Type=Camera, CameraId=6100fc3d-2a96-48aa-ba55-453f51f98e27</code>
        /// <code>Type=CameraGroup, CameraGroupId=6100fc3d-2a96-48aa-ba55-453f51f98e27</code>
        /// <code>Type=MeltaLiomonitor, MeltaLioMonitorId=6100fc3d-2a96-48aa-ba55-453f51f98e27</code>
        /// </param>
        /// <param name="viewItemsCustomProperties">Each collection of extra properties for a viewItem is typed as CustomPropertyCollection</param>
        /// <returns>The created View as a generic object</returns>
        VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties, VmoPropertyCollection[] viewItems, CustomPropertyCollection[] viewItemsCustomProperties);

        /// <summary>
        /// Requests that a server should clear a viewItem from viewId.
        /// The viewItem created from send in viewItem type and id's.
        /// </summary>
        /// <param name="viewItemId">Type and Id as in ViewItem object</param>
        /// <returns>The Resulting View after viewItem removal</returns>
        VMOWebserviceObject ClearViewItem(string viewItemId);

        /// <summary>
        /// Requests that a server should clear the view of all its content.
        /// </summary>
        /// <param name="viewId">view</param>
        /// <returns>The Resulting View after removal of its contents</returns>
        VMOWebserviceObject ClearView(string viewId);

        /// <summary>
        /// Requests that a server should apply a source view to a destination view 
        /// </summary>
        /// <param name="sourceViewId">view to get content from</param>
        /// <param name="viewId">view to apply content to</param>
        VMOWebserviceObject ApplyViewToView(string sourceViewId, string viewId);

        /// <summary>
        /// Requests that a server should Change the ViewId of a ViewItem in a View
        /// </summary>
        void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId);

        /// <summary>
        /// Get information about specified recording server
        /// </summary>
        /// <param name="recordingServerId">id of recording server to get infromation about</param>
        /// <returns>RecordingServerInformation</returns>
        VMOWebserviceObject GetRecordingServerInformation(string recordingServerId);

        /// <summary>
        /// Get information about specified recording storage
        /// </summary>
        /// <param name="recordingStorageId">id of recording storage to get infromation about</param>
        VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId);

        /// <summary>
        /// Get information about specified archive storage
        /// </summary>
        /// <param name="archiveStorageId">id of archive storage to get infromation about</param>
        VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId);

        /// <summary>
        /// Validate if given password is valid to decrypt the encryption key on a recording storage.
        /// </summary>
        /// <param name="recordingStorageId">id of recording storage to validate</param>
        /// <param name="password">password to validate</param>
        /// <returns>return true if password ok</returns>
        bool ValidateEncryptionPasswordRecordingStorage(string recordingStorageId, string password);

        /// <summary>
        /// Enable encryption on a recording storage
        /// </summary>
        /// <returns>Collection of hardware that needs its encryption password updated</returns>
        VMOWebserviceObject[] EnableRecordingStorageEncryption(string recordingStorageId, StorageEncryptionMethod method,
            string password);

        /// <summary>
        /// Disable encryption on a recording storage
        /// </summary>
        /// <returns>Collection of hardware that needs their encryption passwords removed</returns>
        VMOWebserviceObject[] DisableRecordingStorageEncryption(string recordingStorageId, string password);

        /// <summary>
        /// Set a recording storage as the default storage for a recording server
        ///     This is only possible if the storage is not currently containing any recordings
        /// </summary>
        void SetRecordingStorageAsDefault(string recordingStorageId);

        /// <summary>
        /// Enables or disables the frame rate reduction of an archive storage.
        /// </summary>
        void EnableFramerateReductionArchiveStorage(string archiveStorageId, bool enabled);

        /// <summary>
        /// Requests server to return all system monitor state source by their ids
        /// </summary>
        /// <param name="ids">list of system monitor state ids to return data about</param>
        /// <returns>List of returned system monitor state sources (may contain omitted since no data was available).</returns>
        VMOWebserviceObject[] QuerySystemMonitorStateSourcesByIds(string[] ids);

        /// <summary>
        /// Requests server to return all data states sources
        /// </summary>
        /// <param name="types">list of types to search for</param>
        /// <returns>List of returned data states sources matching items as defined by types list.</returns>
        VMOWebserviceObject[] QuerySystemMonitorStateSourcesByTypes(string[] types);

        /// <summary>
        /// Requests server to return all rules
        /// </summary>
        /// <returns>List of rules.</returns>
        VMOWebserviceObject[] QueryAllRuleSources();

        /// <summary>
        /// Requests server to return a new MarkedDataReference object. This object contains a reference to server side log provider, realtime and played back video providers
        /// LogItem, VideoItem, PlaybackVideoItem types: See class for description
        /// </summary>
        /// <param name="deviceIds">list of devices to request to return</param>
        /// <param name="realTime">set true to also handle realtime events</param>
        /// <param name="markedDataTypes">bitmask values combining different datatypes, that Marked data must contain to be matching, e.g. MarkedDataTypes.VideoItem | MarkedDataTypes.LogItem</param>
        /// <returns>MarkedDataReference</returns>
        MarkedDataReference QueryMarkedDataReference(string[] deviceIds, bool realTime,
            Common.MarkedDataDefinitions.MarkedDataTypes markedDataTypes);

        /// <summary>
        /// Find the Marked Data specified
        /// </summary>
        /// <param name="markedDataId">Id of marked data to query</param>
        /// <returns>Matching MarkedData as TamperEntry i a generic object</returns>
        VMOWebserviceObject QueryMarkedData(string markedDataId); //Should not be used since new QueryMarkedDataSearch was made

        /// <summary>
        /// Find all bookmarks that match criteria
        /// </summary>
        /// <param name="centerTime">defines the center time</param>
        /// <param name="timeLimit">defines the limit of time search (earlier or later)</param>
        /// <param name="countLimit">defines the maximum number of items to return</param>
        /// <param name="deviceTypes">do not return any bookmarks for these device types</param>
        /// <param name="optDeviceIds">optionally, construct a array OR filter that is true for every bookmarks matching any of these ids</param>
        /// <param name="optUsers">opttionally, construct a array OR that is true for every bookmark matching any of these users (done case insensitive
        /// compare startswith this value for each user)</param>
        /// <param name="optSearchStr">optionally, construct a array OR that is true for every bookmark matching Name of description
        /// compare startswith this value for each user)</param>
        /// <param name="optFromBookmarkId">optionally find only elements from same id, to be used to get next set of elements</param>
        /// <returns>List of MarkedData object found (also includes TemplateData since Id can be searched for)</returns>
        VMOWebserviceObject[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit,
            Common.DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId);

        /// <summary>
        /// Same as QueryBookmarksSearch, with added flags that pick which fields the search text is
        /// matched against (header, description, reference, user), plus separate filters for header
        /// and description.
        /// </summary>
        VMOWebserviceObject[] QueryBookmarksSearch2(DateTime centerTime, DateTime timeLimit, int countLimit,
            Common.DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool optionalSearchHeader, bool optionalSearchDescription, bool optionalSearchReference, bool optionalSearchUser,
            string optionalHeaderFilter, string optionalDescriptionFilter, string optFromBookmarkId);

        /// <summary>
        /// Find all Marked Data that match the criteria
        /// </summary>
        /// <param name="deviceIds"> return only Marked Data matching any of these cameras (pass null to match all cameras)</param>
        /// <param name="searchText"> return only Marked Data matching or partially matching any of the fields (from camera, header, description, end user)
        /// </param>
        /// <param name="users"> return only Marked Data matching or partially matching any of the users in the list
        /// </param>
        /// <param name="createdFromTime"> return only Marked Data created at or after those time (DateTime.MinValue for match all)
        /// </param>
        /// <param name="createdToTime"> return only Marked Data created at or before those time (DateTime.MaxValue for match all)
        /// </param>
        /// <param name="markedDataFromTime"> return only Marked Data marking at or after those time (DateTime.MinValue for match all)
        /// </param>
        /// <param name="markedDataToTime"> return only Marked Data marking at or before those time (DateTime.MaxValue for match all)
        /// </param>
        /// <param name="tagTimeFromTime"> return only Marked Data tagtime at or after those time (DateTime.MinValue for match all)
        /// </param>
        /// <param name="tagTimeToTime"> return only Marked Data tagtime at or before those time (DateTime.MaxValue for match all)
        /// </param>
        /// <param name="retentionExpireFrom"> return only Marked Data retention expire from this time (DateTime.MinValue for match all)
        /// </param>
        /// <param name="retentionExpireTo"> return only Marked Data retention expire to this time (DateTime.MaxValue for match all)
        /// </param>
        /// <param name="pageIndex"> start from
        /// </param>
        /// <param name="pageSize"> maximum number of returned items
        /// </param>
        /// <param name="sortOrder"> <see cref="MarkedDataDefinitions.SortKeys"/>
        /// </param>
        /// <param name="sortAscending"> true to get sorting in ascending order
        /// </param>
        /// <returns>List of MarkedData matching these criteria</returns>
        VMOWebserviceObject[] QueryMarkedDataSearch(string[] deviceIds, string searchText,
            string[] users, DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize,
            String sortOrder, bool sortAscending);

        /// <summary>
        /// Same as QueryMarkedDataSearch, with added flags that pick which fields the search text
        /// is matched against, plus separate filters for header and description.
        /// </summary>
        VMOWebserviceObject[] QueryMarkedDataSearch2(string[] deviceIds, string searchText,
            bool optionalSearchHeader, bool optionalSearchDescription, bool optionalSearchReference, bool optionalSearchUser,
            string optionalHeaderFilter, string optionalDescriptionFilter,
            string[] users, DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize,
            String sortOrder, bool sortAscending);

        /// <summary>
        /// Create new Marked/Tampered Data in server database
        /// </summary>
        /// <param name="properties">properties should send in MarkedDataType in the PropertyType of the main item.
        /// MarkedData will always result in a generated Id (not possible to create with static guid since guarantees could not be given...
        /// the device specified, or current user as "instigator" otherwise, are always updated with the new MarkedData and added automatically.
        /// Not allowed to use ApplyPropertiesFromCustomProperties.
        /// Please note that the item times specified will be treated as UTC times, the order of the items in the collection will be kept! Normal use is to order startTime closest to markedData.Time
        /// Use any other string value as given value for MarkedDataType, will result in "default" value by type: E.g. "MarkedDataTypeMarkedData" will be used (defined in type).
        /// </param>
        VMOWebserviceObject CreateMarkedData(VmoPropertyCollection properties);

        /// <summary>
        /// Updates the Marked/Tampered Data in server database
        /// </summary>
        /// <param name="markedDataVMOWebserviceObject">object to update on server
        /// </param>
        /// <returns>Returned updated object</returns>
        VMOWebserviceObject UpdateMarkedData(VMOWebserviceObject markedDataVMOWebserviceObject);

        /// <summary>
        /// Delete the Marked Data on server
        /// </summary>
        /// <param name="markedDataId">markedDataId</param>
        /// <param name="markedDataType">markedDataType (pass a valid marked data type)</param>
        void DeleteMarkedData(string markedDataId, Common.MarkedDataDefinitions.MarkedDataTypes markedDataType);

        /// <summary>
        /// Delete LogItems from device before given time
        /// Time will be truncated to sec!
        /// </summary>
        /// <param name="mediaStatus">defines a device id and time. Before that given time all Log Items
        /// will be delete found for that device. All other parts of MediaStatusEntry is ignored.</param>
        void DeleteBookmarksByDeviceIdBeforeTime(Common.MediaStatusEntry mediaStatus);

        /// <summary>
        /// Enables a failover server that earlier has been disabled.
        /// </summary>
        /// <param name="failoverServerId">Failover server id.</param>
        void EnableFailoverServer(string failoverServerId);


        /// <summary>
        /// Disables a failover server, to prevet it from being chosen by the Failover Management Service.
        /// </summary>
        /// <param name="failoverServerId">Failover server id.</param>
        void DisableFailoverServer(string failoverServerId);

        /// <summary>
        /// Stops a failover servers failover service.
        /// </summary>
        /// <param name="failoverServerId">Failover server id.</param>
        void StopFailoverService(string failoverServerId);

        /// <summary>
        /// Moves a failover server to another failover reecording server group
        /// <param name="newParentGroupId">
        /// for moving a cold failover server, set this to its current groups id.
        /// For moving a hot failover server, set it to the destination failover recording server grous id.
        /// </param>
        /// <param name="insertAtPosition">Specifies a position for the device, where 0 is top of rank device list.</param>
        /// </summary>
        void MoveFailoverServer(string failoverServerId, string newParentGroupId, int insertAtPosition);

        /// <summary>
        /// Gets all hardware drivers from all active Recording Server Services.
        /// This list may be influenced by the <paramref name="used"/> parameter.
        /// <param name="used">True returns a list that contains all hardware drivers that is in use.
        /// False return a list a the hardware drivers that is possibly available but not necessarily in use.</param>
        /// </summary>
        /// <param name="recordingServerId">Guid of the recording server.</param>
        /// <returns> Array of HardwareDriverData </returns>
        VMOWebserviceObject[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used);

        /// <summary>
        /// Failover Server Service only: Gets hardware drivers from one specific Failover Recording Server Service.
        /// <param name="failoverServerId">Guid of the failoer server.</param>
        /// </summary>
        /// <returns> Array of HardwareDriverData </returns>
        VMOWebserviceObject[] QueryFailoverServerHardwareDrivers(string failoverServerId);

        /// <summary>
        /// Recording Server Service only: Gets all hardware drivers from the server that is currently loaded an active.
        /// <param name="recordingServerId">Guid of the recording server. Set <see cref="Guid.Empty"/> to specify all recording servers.</param>
        /// </summary>
        /// <returns> Array of HardwareDriverData </returns>
        VMOWebserviceObject[] QueryActiveHardwareDrivers(string recordingServerId);

        /// <summary>
        /// Recording Server Service only: Gets a hardware driver from the server that is currently loaded an active.
        /// <param name="recordingServerId">Guid of the recording server.
        /// <param name="driverId">Guid of the driver. Set <see cref="Guid.Empty"/> to specify all recording servers.</param>
        /// </param>
        /// </summary>
        /// <returns> HardwareDriverData </returns>
        VMOWebserviceObject QueryActiveHardwareDriver(string recordingServerId, string driverId);

        /// <summary>
        /// Stop the edge storage retrieval task
        /// </summary>
        /// <param name="taskId"> taskId
        /// </param>
        void StopEdgeStorageRetrieval(string taskId);

        /// <summary>
        /// Cleanup a task
        /// </summary>
        /// <param name="taskId"> taskId
        /// </param>
        void CleanupTask(string taskId);

        /// <summary>
        /// Is a specified feature in the license bitmask activated?
        /// </summary>
        /// <param name="featureName">FeatureName: "IsVerificationAndTamperingFeatureActivated",
        /// "IsCasinoClientFeatureActivated"</param>
        /// <returns>true if this client or server can use the feature</returns>
        bool IsFeatureLicensed(string featureName);

        /// <summary>
        /// Get a defined parameter for the feature (if the feature exist and support using that parameter)
        /// </summary>
        /// <param name="featureName">FeatureName: "ProductVersion"</param>
        /// <param name="parameterName">FeatureName: "VersionNumber"</param>
        string GetFeatureParameterValue(string featureName, string parameterName);

        /// <summary>
        /// Update license on server directly, get result from updating license back
        /// </summary>
        void UpdateLicense(byte[] license, string ownerXml, string sitesInformation);

        /// <summary>
        /// Update the license on server directly with the DRARIVEL Plugin version-independent license request, get result back
        /// </summary>
        /// <param name="license">DRARIVEL Plugin version-independent license request</param>
        void UpdateQuadaRoLicenseRequestPart(string license);

        /// <summary>
        /// Activate automatic license handling on server
        /// </summary>
        void QueueAutomaticActivation();

        /// <summary>
        /// Invalidate the cached license(s)
        /// </summary>
        void RefreshLicenseCache();

        /// <summary>
        /// Sets system setting
        /// </summary>
        /// <param name="name">Name of it (unique)</param>
        /// <param name="value">Value of it</param>
        void SetSystemSetting(string name, string value);

        /// <summary>
        /// Gets system setting
        /// </summary>
        /// <param name="name">Name of it (unique)</param>
        /// <returns>Value of it</returns>
        string GetSystemSetting(string name);

        /// <summary>
        /// Gets the last (if any) Automatic license activation error (if any), so a new activation error can be filtered out
        /// </summary>
        /// <returns>VMOExceptionDetail from Automatic License Activation service</returns>
        Common.VMOExceptionDetail GetLastAutomaticActivationError();

        /// <summary>
        /// Delete a periodically running server task (update or get data tasks only for now)
        /// </summary>
        void DeleteServerTasksByDeviceBeforeTime(string deviceId, DateTime time);

        /// <summary>
        /// Move up i prioritet
        /// </summary>
        void ClientProfileMoveUpPriority(string profileId);

        /// <summary>
        /// Move down i prioritet
        /// </summary>
        void ClientProfileMoveDownPriority(string profileId);

        /// <summary>
        /// Find first active of any RelevanceType.* type
        /// </summary>
        /// <returns>Management Client Profile GUID of first active that match any RelevanceType.* type</returns>
        string QueryActiveManagementClientProfileId();

        /// <summary>
        /// Find first active of any RelevanceType.* type
        /// </summary>
        /// <returns>The Smart Client Profile GUID of first active that match any RelevanceType.* type</returns>
        string QueryActiveSmartClientProfileId();

        /// <summary>
        /// Find first active of any RelevanceType.* type
        /// </summary>
        /// <param name="sid">Optional Role SID</param>
        /// <returns>The Smart Client Profile GUID of first active that match any RelevanceType.* type or the default
        /// if the Role SID was not found or no relevant for that Role SID is defined yet</returns>
        string QueryActiveSmartClientProfileId(string sid);

        /// <summary>
        /// Attach a Client Profile to a Role
        /// </summary>
        /// <param name="profileId">The id of the Client Profile</param>
        /// <param name="roleId">The id of the Role</param>
        void AttachClientProfileToRole(string profileId, string roleId);

        /// <summary>
        /// Get server status as a number
        /// </summary>
        /// <returns>Server status</returns>
        int GetServerStatus();

        /// <summary>
        /// Returns internal Guid used in service to represent creation of a new private view root element.
        /// </summary>
        /// <returns>Fixed Guid as string</returns>
        string GetCreatePrivateViewRoot();
    }
}
