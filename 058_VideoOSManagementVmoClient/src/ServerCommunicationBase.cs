using System;
using System.Collections.Generic;
using System.Security.Principal;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;
using AccessControlTimeProfileEntry = VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry;
using SecurityAction = VideoOS.Management.Client.Proxy.SecurityAction;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class defines methods that each communicator must implement
    /// If the method is not implemented, it will throw NotSupportedException
    /// </summary>
    internal abstract class ServerCommunicationBase :
        IServer,
        IServerObjectHandling,
        IServerFunctions,
        ISecurity
    {
        #region Fields
        /// <summary>
        /// Reference to the VMO client
        /// </summary>
        protected readonly IVmoClient _vmoClient;
        /// <summary>
        /// Cache for the objects that are retrieved from the server
        /// </summary>
        protected List<VMOWebserviceObject> _objectCache = new List<VMOWebserviceObject>();

        #endregion

        /// <summary>
        /// Every communicator shares this one client, so the server connection and repositories
        /// reached through it are always the ones of the client that created the communicator.
        /// </summary>
        protected ServerCommunicationBase(IVmoClient vmoClient)
        {
            // The client is stored without a null check, so a null client shows up only later as a
            // NullReferenceException on first use of the connection.
            _vmoClient = vmoClient;
        }

        /// <summary>
        /// Returns the name the server will see for this session: the explicitly configured user
        /// when connecting as a named user, otherwise the Windows account of the current process.
        /// </summary>
        protected string GetUserName()
        {
            string userName = null;
            // The connection settings decide the identity; the Windows identity is used only when
            // no explicit user is configured.
            if (_vmoClient.ServerConnection.ConnectAsUser)
            {
                // This value is returned as stored; if the connection is marked as connect-as-user
                // but the name was never set, null is returned.
                userName = _vmoClient.ServerConnection.ConnectAsUserName;
            }
            else
            {
                // WindowsIdentity holds an operating-system token handle, so it is disposed right
                // after the name is read instead of waiting for finalization.
                using (WindowsIdentity myIdentity = WindowsIdentity.GetCurrent())
                {
                    // For a Windows account this is the qualified form that includes the domain or
                    // machine prefix, not the bare account name.
                    userName = myIdentity.Name;
                }
            }
            return userName;
        }


        #region IServerObjectHandling members
        /// <summary>
        /// Create a new object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties">Custom properties</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject CreateObject(Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            // Every operation in this base throws NotSupportedException unless a communicator
            // overrides it, so callers must be ready for this exception on any call a given server
            // version does not support.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updates the specified object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties">Custom properties</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject UpdateObject(Type type, string id, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the specified object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public virtual void DeleteObject(Type type, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the object with the given id and type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject GetObjectById(Type type, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get multiple objects with given ids and type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns all objects related to the object given by parentId, parentType. Related objects are fetched based on the relations of type 'type' of the parent
        /// </summary>
        /// <param name="parentType"></param>
        /// <param name="parentId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual string[] GetObjectRelations(Type parentType, string parentId, Type type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds a group member by id (e.g. adding a camera to a camera group)
        /// </summary>
        /// <param name="parentServerGroupId"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public virtual void AddGroupMembership(string parentServerGroupId, Type type, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove a group member by id (e.g. camera from a camera group)
        /// </summary>
        /// <param name="parentServerGroupId"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public virtual void RemoveGroupMembership(string parentServerGroupId, Type type, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Custom property operations have no override in the communicators shown, so with these
        /// classes they always throw NotSupportedException.
        /// </summary>
        public virtual CustomProperty[] GetCustomProperties(string objectId)
        {
            throw new NotSupportedException();
        }

        public virtual CustomProperty GetCustomProperty(string objectId, string key)
        {
            throw new NotSupportedException();
        }

        public virtual void DeleteCustomProperty(string objectId, string key)
        {
            throw new NotSupportedException();
        }

        public virtual void SaveCustomProperties(string objectId, CustomProperty[] customProperties)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Like the other defaults here, this throws before using any argument, so arguments are
        /// never validated when an operation is unsupported.
        /// </summary>
        public virtual void ActivateVideoWallPreset(string videoWallPresetId)
        {
            throw new NotSupportedException();
        }

        public virtual void BasicUserChangePassword(string basicUserId, string newPassword)
        {
            throw new NotSupportedException();
        }

        public virtual void TriggerUserDefinedEvent(string userDefinedEventId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The metadata device and device group arrays are passed through as given; this base never
        /// inspects them.
        /// </summary>
        public virtual void TriggerPluginEvent(Guid pluginEventId, Guid deviceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stop the retrieval of stored video from the camera's Edge Storage. The final result (canceled or success) of the task can be retrieved by
        /// calling <see cref="ManagementServer.GetTask">GetTask</see> using the taskId returned from <see cref="Item.DoRetrieveStoredData">DoRetrieveStoredData</see>.
        /// The final status (running state) of the task can be obtained by getting the notification when calling <see cref="ManagementServer.CbStart">CbStart</see>.
        /// All tasks are owned by the Management Server and must be cleaned up by calling <see cref="CleanupTask">CleanupTask</see> with the taskId
        /// when retrieved to avoid filling the management server configuration files with tasks that are no longer relevant.
        /// </summary>
        /// <param name="taskId"></param>
        public virtual void StopEdgeStorageRetrieval(string taskId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove the task specified from server configuration database
        /// </summary>
        /// <param name="taskId"></param>
        public virtual void CleanupTask(string taskId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Authorize the management server this method is being called on to be a master site
        /// </summary>
        public virtual VMOWebserviceObject AuthorizeMasterSite()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Mark a child site as inconsistent
        /// </summary>
        /// <param name="childSiteId">ID of child site to be marked inconsistent</param>
        public virtual void MarkChildSiteInconsistent(string childSiteId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronize site from central configuration
        /// </summary>
        /// <param name="siteId">ID of the site to be synchronized</param>
        public virtual void SynchronizeSite(string siteId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronize all sites in the www from central configuration
        /// </summary>
        public virtual void TriggerFullSiteSynchronization()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attach a child site to the management server this method is being called on as a new master site
        /// This is a multi-step method with different intent send for each step. The intent is in the properties of the VMOWebserviceObject returned
        /// </summary>
        /// <param name="childSiteId">id of child site to be attached</param>
        /// <param name="addresses">address collection for the child site (the addresses are part of the child site database)</param>
        /// <param name="childSiteVersion">Version of server being attached</param>
        public virtual VMOWebserviceObject AttachChildSite(string childSiteId, AddressCollection addresses, string childSiteVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attach this management server to a master site
        /// This is a multi-step method with different intent send for each step. The intent is in the properties of the VMOWebserviceObject returned
        /// </summary>
        /// <param name="masterSiteId">id of the master site that we are being attached to</param>
        /// <param name="addresses">address collection for the master site (the addresses are part of the master site database)</param>
        /// <param name="masterSiteVersion">Version of master site that we are being attached to</param>
        public virtual VMOWebserviceObject AttachMasterSite(string masterSiteId, AddressCollection addresses, string masterSiteVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Detach a child site from the management server this method is being called on as a new master site
        /// </summary>
        /// <param name="siteId">id of the site to be detached</param>
        public virtual void DetachSite(string siteId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Monitor and layout operations are only supported where a communicator overrides them; in
        /// the classes shown, only ApplyMonitorStateToMonitor and RemoveCamerasFromMonitorView are
        /// overridden.
        /// </summary>
        public virtual VMOWebserviceObject ApplyLayout(string monitorId, string layoutId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// fromPosition is passed as given; no range check happens on the client side.
        /// </summary>
        public virtual VMOWebserviceObject ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same as ApplyCamerasToMonitorView, plus a layout id.
        /// </summary>
        public virtual VMOWebserviceObject ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each entry in viewItemXmls is one view item's XML, applied starting at fromPosition.
        /// </summary>
        public virtual VMOWebserviceObject ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The monitor state is sent as an XML string; it is not parsed or validated here.
        /// </summary>
        public virtual void ApplyMonitorStateToMonitor(string monitorId, string xmlState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows text on a monitor view starting at fromPosition and applies the given layout.
        /// </summary>
        public virtual VMOWebserviceObject ApplyTextAndLayoutToMonitorView(string monitorId, string messageToDisplay, int fromPosition, string layoutId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cameras and camera groups are passed as two separate arrays, matching the Apply methods
        /// above.
        /// </summary>
        public virtual void RemoveCamerasFromMonitorView(string monitorId, string[] cameras, string[] cameraGroups)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Create a new view under the specified parent group
        /// </summary>
        /// <param name="viewGroupId"></param>
        /// <param name="properties">Containing view properties: Name, Description, Layout, Shared, ViewXml</param>
        /// <param name="customProperties">Custom properties for the new view</param>
        /// <param name="viewItems">Array of view item property collections containing view item properties: Id, Name, Description, Number, ElementType, StreamId, StreamRef, MessageToDisplay</param>
        /// <param name="viewItemsCustomProperties">Array of view item custom property collections</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties, VmoPropertyCollection[] viewItems, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Replace the content of the view item with empty
        /// </summary>
        /// <param name="viewItemId"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject ClearViewItem(string viewItemId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike ClearViewItem, this takes the id of a whole view.
        /// </summary>
        public virtual VMOWebserviceObject ClearView(string viewId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Apply the view to another view
        /// </summary>
        /// <param name="sourceViewId"></param>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject ApplyViewToView(string sourceViewId, string viewId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Change the id of the view item
        /// </summary>
        /// <param name="oldViewItemId"></param>
        /// <param name="newViewItemId"></param>
        /// <param name="viewId">Device id of the owner of the view item</param>
        public virtual void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get recording server information
        /// </summary>
        /// <param name="recordingServerId">recording server id for which the information is returned</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject GetRecordingServerInformation(string recordingServerId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get information about storage directories for a recording server
        /// </summary>
        /// <param name="recordingStorageId"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get information about storage directories for an archive storage
        /// </summary>
        /// <param name="archiveStorageId"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validate given recording storage password
        /// </summary>
        /// <param name="recordingStorageId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public virtual bool ValidateEncryptionPasswordRecordingStorage(string recordingStorageId, string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Enable recording storage encryption 
        /// </summary>
        /// <param name="recordingStorageId"></param>
        /// <param name="method">encryption method</param>
        /// <param name="password">new encryption password</param>
        public virtual VMOWebserviceObject[] EnableRecordingStorageEncryption(string recordingStorageId, StorageEncryptionMethod method, string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Disable recording storage encryption 
        /// </summary>
        /// <param name="recordingStorageId"></param>
        /// <param name="password">encryption password</param>
        public virtual VMOWebserviceObject[] DisableRecordingStorageEncryption(string recordingStorageId, string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set recording storage as default
        /// </summary>
        /// <param name="recordingStorageId"></param>
        public virtual void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Enable/disable framerate reduction on the given archive storage
        /// </summary>
        /// <param name="archiveStorageId"></param>
        /// <param name="enabled"></param>
        public virtual void EnableFramerateReductionArchiveStorage(string archiveStorageId, bool enabled)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IServerFunctions members
        /// <summary>
        /// Get an object reference to new marked data that are created after the realTime timestamp
        /// This could be used to create a preview on a client over the production bookmarks
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="realTime"></param>
        /// <param name="markedDataTypes"></param>
        /// <returns>Reference to an object to be fetched using the normal GetObjectById method</returns>
        public virtual MarkedDataReference QueryMarkedDataReference(string[] deviceIds, Boolean realTime, MarkedDataDefinitions.MarkedDataTypes markedDataTypes)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query monitor state sources by ids
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query monitor state sources by types
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get all rules that refer to other entities than themselves
        /// </summary>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] QueryAllRuleSources()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets details about a marked data (bookmark)
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject QueryMarkedData(string markedDataId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Free search for bookmarks by various filters
        /// </summary>
        /// <param name="centerTime">reference to the filter time</param>
        /// <param name="timeLimit">determines the time before (after) centerTime for search</param>
        /// <param name="countLimit">max number of results wanted</param>
        /// <param name="deviceTypes">determines object types of the filter list of devices </param>
        /// <param name="optDeviceIds">list of filtered object ids</param>
        /// <param name="optUsers">list of users that created or edited the bookmark to be searched</param>
        /// <param name="optSearchStr">string in the bookmark header, description or reference to be searched </param>
        /// <param name="optFromBookmarkId">starts search from a specified bookmark</param>
        /// <returns>list of found markedDatas</returns>
        public virtual VMOWebserviceObject[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Extends QueryBookmarksSearch with flags that choose which bookmark fields the search
        /// string is matched against, plus separate header and description filters.
        /// </summary>
        public virtual VMOWebserviceObject[] QueryBookmarksSearch2(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers,
                                                           string optSearchStr, bool optionalSearchHeader, bool optionalSearchDescription,
                                                           bool optionalSearchReference, bool optionalSearchUser, string optionalHeaderFilter,
                                                           string optionalDescriptionFilter, string optFromBookmarkId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for bookmarks by various filters
        /// </summary>
        /// <param name="deviceIds">Array with device id's</param>
        /// <param name="searchText">Text to search for in marked data.</param>
        /// <param name="users"></param>
        /// <param name="createdFromTime">Marked data created between createdFromTime and createdToTime</param>
        /// <param name="createdToTime">See createdFromTime</param>
        /// <param name="markedDataFromTime">Marked data time between markedDataFromTime and markedDataToTime, if >= 01-01-1970 used as filter</param>
        /// <param name="markedDataToTime">See markedDataFromTime</param>
        /// <param name="tagTimeFromTime">Marked data time between tagTimeFromTime and tagTimeToTime, if >= 01-01-1970 used as filter</param>
        /// <param name="tagTimeToTime">See tagTimeFromTime</param>
        /// <param name="retentionExpireFrom">Retention expire time between retentionExpireStart and retentionExpireEnd, if >= 01-01-1970 used as filter</param>
        /// <param name="retentionExpireTo">See retentionExpireFrom</param>
        /// <param name="pageIndex">Current page index</param>
        /// <param name="pageSize">Size of page</param>
        /// <param name="sortOrder">Name of property to sort on</param>
        /// <param name="sortAscending">AscendingSort true/false</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] QueryMarkedDataSearch(string[] deviceIds,
                                                         string searchText,
                                                         string[] users,
                                                         DateTime createdFromTime,
                                                         DateTime createdToTime,
                                                         DateTime markedDataFromTime,
                                                         DateTime markedDataToTime,
                                                         DateTime tagTimeFromTime,
                                                         DateTime tagTimeToTime,
                                                         DateTime retentionExpireFrom,
                                                         DateTime retentionExpireTo,
                                                         int pageIndex,
                                                         int pageSize,
                                                         string sortOrder,
                                                         bool sortAscending)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Extends QueryMarkedDataSearch with field selection flags and header and description
        /// filters; the remaining parameters keep the same meaning and order.
        /// </summary>
        public virtual VMOWebserviceObject[] QueryMarkedDataSearch2(string[] deviceIds,
                                                          string searchText,
                                                          bool optionalSearchHeader,
                                                          bool optionalSearchDescription,
                                                          bool optionalSearchReference,
                                                          bool optionalSearchUser,
                                                          string optionalHeaderFilter,
                                                          string optionalDescriptionFilter,
                                                          string[] users,
                                                          DateTime createdFromTime,
                                                          DateTime createdToTime,
                                                          DateTime markedDataFromTime,
                                                          DateTime markedDataToTime,
                                                          DateTime tagTimeFromTime,
                                                          DateTime tagTimeToTime,
                                                          DateTime retentionExpireFrom,
                                                          DateTime retentionExpireTo,
                                                          int pageIndex,
                                                          int pageSize,
                                                          string sortOrder,
                                                          bool sortAscending)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a new marked data (bookmark)
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject CreateMarkedData(VmoPropertyCollection properties)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updates marked data (bookmark) 
        /// </summary>
        /// <param name="markedDataVMOWebserviceObject"></param>
        /// <returns></returns>
        public virtual VMOWebserviceObject UpdateMarkedData(VMOWebserviceObject markedDataVMOWebserviceObject)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes given a marked data (bookmark) by ID
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="markedDataType">Determines the type of markedDataId</param>
        public virtual void DeleteMarkedData(String markedDataId, MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// All bookmark selection comes from the given media status entry; no separate device id or
        /// time parameter is taken.
        /// </summary>
        public virtual void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads an identity from the database.
        /// </summary>
        /// <param name="searchFactor"> Property to search for.</param>
        /// <param name="factoryValue"> Value to search for.</param>
        /// <param name="queryMembership">Whether to query for members.</param>
        /// <returns></returns>
        public virtual Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This is the plural form of ReadIdentity: one search factor is applied to every value in
        /// factoryValues.
        /// </summary>
        public virtual Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads an identity from the database, attached to the specified identity source.
        /// </summary>
        /// <param name="searchFactor"> Property to search for.</param>
        /// <param name="factorValue"> Value to search for.</param>
        /// <returns></returns>
        public virtual Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes an identity from the database. Removing a role will delete all its members as well.
        /// </summary>
        /// <param name="memberSid">The identity member SID to remove.</param>
        public virtual void RemoveIdentity(string memberSid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Has no membership option; the Extended overloads below add one.
        /// </summary>
        public virtual Identity[] QueryRoleMembers(string roleId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the 2.0.2 communicator and the ones derived from it override this, and they send
        /// includeMappedExternalUsers as false.
        /// </summary>
        public virtual Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Overridden from 2.2.1 on, where the flag is forwarded to the server unchanged.
        /// </summary>
        public virtual Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///  Copies the source role into the destination role given by name and description.
        ///  The copy operation will copy all properties except the identity of the role.
        /// </summary>
        /// <param name="sourceRoleId">Id of the role to copy properties from.</param>
        /// <param name="name">The new name of the role.</param>
        /// <param name="description">The new description of the role</param>
        /// <returns>The new role as a VMOWebserviceObject.</returns>
        public virtual VMOWebserviceObject CopyRole(string sourceRoleId, string name, string description)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Add a member (user or group) to a role.
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="memberSid">SID of member to be added.</param>
        /// <returns>The identity added.</returns>
        public virtual Identity AddMemberToRole(string roleId, string memberSid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove a member (user or group) from a role.
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="memberSid">SID of member to be removed.</param>
        public virtual void RemoveMemberFromRole(string roleId, string memberSid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a list of SecurityAction objects the given object class supports.
        /// </summary>
        /// <param name="classId"></param>
        public virtual SecurityAction[] QueryObjectClassActions(string classId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Register an object in the security system. The object will be registered with an empty ACL with inheritance with no parent.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="classId"></param>
        public virtual void RegisterObject(string objectId, string classId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unregister object from security system.
        /// </summary>
        /// <param name="objectId"></param>
        public virtual void UnregisterObject(string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check permission for the calling user.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="actionId"></param>
        public virtual void CheckPermission(string objectId, string actionId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query an objects access control list.
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public virtual AccessControlEntry[] QueryAccessControlList(string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query an objects access control list for entries involving a certain identity.
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public virtual AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Add entries to an objects access control list.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="entries"></param>
        public virtual void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove entries from an objects access control list.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="entries"></param>
        public virtual void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Overwrite entries in an objects access control list.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="entries"></param>
        public virtual void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses the access control list with inheritance for an object.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="parentObjectId"></param>
        public virtual void SetInheritance(string objectId, string parentObjectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check if member identities have permission to an action on an object.
        /// </summary>
        /// <param name="identityList"></param>
        /// <param name="actionId"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public virtual Boolean[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check if an identity member has permission to a list of actions on an object.
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="actionIdList"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public virtual Boolean[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check an identity members tree of permissions up against the tree of security actions and objects.
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="actionId"></param>
        /// <param name="objectIdList"></param>
        /// <returns></returns>
        public virtual Boolean[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query an time-based access entry.
        /// </summary>
        /// <param name="identity">The identities SID.</param>
        /// <param name="actionId">The actions ID.</param>
        /// <param name="objectId">The objects ID.</param>
        /// <returns>An existing entry or an empty AccessControlTimeProfileEntry instance</returns>
        public virtual AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create or update access entry.
        /// </summary>
        /// <param name="identity">The identities SID.</param>
        /// <param name="actionId">The actions ID.</param>
        /// <param name="objectId">The objects ID</param>
        /// <param name="timeProfileId">The time profile ID.</param>
        /// <param name="isDefaultTimeProfile">Wheter or no a default time profile should be used.</param>
        /// <returns>A new entry or an updated entry.</returns>
        public virtual AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, bool isDefaultTimeProfile)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete a time-based access entry.
        /// </summary>
        /// <param name="identity">THe identities SID.</param>
        /// <param name="actionId">The actions ID.</param>
        /// <param name="objectId">The objects ID</param>
        public virtual void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Failover server and hardware driver queries have no overrides in the communicators
        /// shown.
        /// </summary>
        public virtual void EnableFailoverServer(string failoverServerId)
        {
            throw new NotSupportedException();
        }

        public virtual void DisableFailoverServer(string failoverServerId)
        {
            throw new NotSupportedException();
        }

        public virtual void StopFailoverService(string failoverServerId)
        {
            throw new NotSupportedException();
        }

        public virtual void MoveFailoverServer(string failoverServerId, string newParentGroupId, int insertAtPosition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The used flag is passed through unchanged; this base never interprets it.
        /// </summary>
        public virtual VMOWebserviceObject[] QueryRecordingServerHardwareDrivers(string recordingServerId, bool used)
        {
            throw new NotSupportedException();
        }

        public virtual VMOWebserviceObject[] QueryFailoverServerHardwareDrivers(string failoverServerId)
        {
            throw new NotSupportedException();
        }

        public virtual VMOWebserviceObject[] QueryActiveHardwareDrivers(string recordingServerId)
        {
            throw new NotSupportedException();
        }

        public virtual VMOWebserviceObject QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a value indicating whether the specified feature is licensed
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns>Value indicating whether the specified feature is licensed</returns>
        public virtual Boolean IsFeatureLicensed(string featureName)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Gets the value of a paticular parameter
        /// </summary>
        /// <param name="featureName">The name of the feature</param>
        /// <param name="parameterName">The name of the parameter that value needs to be retrived</param>
        /// <returns>Value of the parameter</returns>
        public virtual String GetFeatureParameterValue(string featureName, string parameterName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update license with new license - calls VLS synchronously.
        /// The ownerXml must be signed with same key as the license and can be empty.
        /// The sitesInformation can be null when no site information is in the license response.
        /// </summary>
        /// <param name="license">License</param>
        /// <param name="ownerXml">XML defining license owner</param>
        /// <param name="sitesInformation">Licensee site information</param>
        public virtual void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updates the DRARIVEL plugins license request part of the license request, when a DRARIVEL plugin with licensing part is installed on the RemoteManagementClient
        /// </summary>
        public virtual void UpdateQuadaRoLicenseRequestPart(String license)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Add a task for automatic activation client.
        /// </summary>
        public virtual void QueueAutomaticActivation()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Refresh license cache
        /// </summary>
        public virtual void RefreshLicenseCache()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the last error returned from automatic activation server
        /// </summary>
        /// <returns></returns>
        public virtual VMOExceptionDetail GetLastAutomaticActivationError()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set a system settings property, this could be a password or a preset string value
        /// </summary>
        /// <param name="name"></param>
        /// <param name="password"></param>
        public virtual void SetSystemSetting(string name, string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get a system settings property
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual string GetSystemSetting(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Counterpart to DeleteBookmarksByDeviceIdBeforeTime for server tasks, taking the device
        /// id and cutoff time directly.
        /// </summary>
        public virtual void DeleteServerTasksByDeviceBeforeTime(string deviceId, DateTime time)
        {
            throw new NotSupportedException();
        }

        #endregion


        #region ISecurity members
        /// <summary>
        /// The ISecurity checks take a namespace id, unlike the IsPermittedBy methods above, which
        /// have none.
        /// </summary>
        public virtual bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId)
        {
            throw new NotSupportedException();
        }

        public virtual bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks the listed actions for the calling user, so no identity parameter is taken.
        /// </summary>
        public virtual bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId)
        {
            throw new NotSupportedException();
        }

        public virtual bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not overridden by the communicators shown, so it always throws with them.
        /// </summary>
        public virtual bool IsAdministrator()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Retrieve the DRARIVEL ObjectGroupKind string
        /// </summary>
        /// <param name="drarivelObjectGroupId"></param>
        /// <returns></returns>
        public virtual string GetDRARIVELObjectGroupKind(string drarivelObjectGroupId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Retrieve the DRARIVEL ObjectGroupSubKind string
        /// </summary>
        /// <param name="drarivelObjectGroupId"></param>
        /// <returns></returns>
        public virtual string GetDRARIVELObjectGroupSubKind(string drarivelObjectGroupId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Move ClientProfile priority to above (-1)
        /// </summary>
        /// <param name="profileId"></param>
        public virtual void ClientProfileMoveUpPriority(string profileId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Move ClientProfile priority to below (+1)
        /// </summary>
        /// <param name="profileId"></param>
        public virtual void ClientProfileMoveDownPriority(string profileId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the Active ManagementClientProfile ID
        /// </summary>
        /// <returns></returns>
        public virtual string QueryActiveManagementClientProfileId()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the Active SmartClientProfile ID
        /// </summary>
        /// <returns></returns>
        public virtual string QueryActiveSmartClientProfileId()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the Active SmartClientProfile ID for a given SID.
        /// </summary>
        /// <returns></returns>
        public virtual string QueryActiveSmartClientProfileId(string sid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attach a SmartClientProfile to role
        /// </summary>
        /// <param name="profileId"></param>
        /// <param name="roleId"></param>
        public virtual void AttachClientProfileToRole(string profileId, string roleId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the current status of the server: online or offline
        /// </summary>
        /// <returns>
        /// 0 - Status_Offline
        /// 1 - Status_Online
        /// 	
        /// </returns>
        public virtual int GetServerStatus()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a resource GetCreatePrivateViewRoot(Smart Client = 0, Management Client = 1)
        /// </summary>
        /// <returns></returns>
        public virtual String GetCreatePrivateViewRoot()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Smart client checking whether client / server has been offline for a certain amount of time
        /// </summary>
        /// <param name="actionId">requested PermityedTimeBaseAction</param>
        /// <param name="objectId">identify parent object of the requested methods</param>
        /// <returns>Confirm if permitted units with a bool</returns>
        public virtual Boolean IsPermittedTimeBasedAction(string actionId, string objectId)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// This is not virtual-only: it wraps the property collection into a single unnamed
        /// parameter object and delegates to the array overload, so it works wherever that overload
        /// is overridden.
        /// </summary>
        public virtual VMOWebserviceObject[] Execute(String functionName, VmoPropertyCollection parameters)
        {
            // The string cast selects the constructor that takes a type name over the one that
            // takes a Type, since a bare null would make the call ambiguous.
            VMOWebserviceObject parametersObject = new VMOWebserviceObject(parameters, null, null, (string)null);
            // The result is exactly what the array overload returns; this base throws there unless
            // it is overridden.
            return this.Execute(functionName, new VMOWebserviceObject[] { parametersObject });
        }

        /// <summary>
        /// Execute a specific server extension with parameters.
        /// </summary>
        /// <param name="functionName"> ServerExtensionCommand defining server extension and name of the desired function.</param>
        /// <param name="parameters"> Parameters to give the function.</param>
        /// <returns></returns>
        public virtual VMOWebserviceObject[] Execute(String functionName, VMOWebserviceObject[] parameters)
        {
            // The 10.0 generic communicator and every class derived from it override this to call
            // the server directly.
            throw new NotSupportedException();
        }


    }
}
