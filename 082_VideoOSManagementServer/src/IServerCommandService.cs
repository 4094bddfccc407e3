using System;
using System.ServiceModel;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// Command Service for handling management server MeltaLio Management related commands.
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    interface IServerCommandService
    {
        // *************************************************************
        // Info
        // *************************************************************

        /// <summary>
        /// Get the SOAP protocol version of the server. 
        /// Each SOAP protocol is backward compatible.
        /// 
        /// </summary>
        /// <returns>
        /// SOAP protocol version.
        /// </returns>
        /// 
        [OperationContract]
        int GetVersion();

        /// <summary>
        /// Get the server version
        /// </summary>
        /// <returns>
        /// Server version.
        /// </returns>
        [OperationContract]
        string GetServerVersion();

        /// <summary>
        /// Returns product information. Unlike the security contract, no operation in this service
        /// declares a fault contract, so server-side exceptions reach clients as untyped faults.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ProductInfo GetProductInfo();

        /// <summary>
        /// Returns licence information for the whole system rather than for the calling user, which
        /// is why it takes no token.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SystemLicenseInfo GetSystemLicenseInfo();

        /// <summary>
        /// Return information about the constraints on Client Versions set on the server.
        /// </summary>
        /// <returns>
        /// Current Client version constraints
        /// </returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SmartClientVersion GetSmartClientVersion();

        /// <summary>
        /// Check a specific client version against the constraints on Client Versions set on the server.
        /// </summary>
        /// <param name="major">Major version to check</param>
        /// <param name="minor">Minor version to check</param>
        /// <param name="revision">Revision to check</param>
        /// <returns>
        /// Current Client version constraints
        /// </returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);

        /// <summary>
        /// Check if server is online
        /// </summary>
        /// <returns>
        /// True if online
        /// </returns>
        [OperationContract]
        bool IsOnline();

        // *************************************************************
        // Login / Logout
        // *************************************************************

        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.LoginInfo Login(Guid instanceId, string currentToken);

        /// <summary>
        /// Ends the session identified by the instance id and token that Login established. Pass
        /// the same instance id that was used at login.
        /// </summary>
        [OperationContract]
        void Logout(Guid instanceId, string currentToken);

        /// <summary>
        /// Takes a user domain name and an authorization action type, and returns the result as a
        /// string.
        /// </summary>
        [OperationContract]
        string Authorize(string userDomainName, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType type);

        /// <summary>
        /// Returns information about the user who owns the token.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.UserInfo GetUserInfo(string token);

        // *************************************************************
        // Configuration
        // *************************************************************

        /// <summary>
        /// Get the configuration
        /// </summary>
        /// <param name="token">ServerTask token</param>
        /// <returns>ConfigurationInfo structure containing information about the configuration.</returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ConfigurationInfo GetConfiguration(string token);

        /// <summary>
        /// Returns configuration details for the recorders with the given ids. The token limits the
        /// result to what the session is allowed to see.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RecorderInfo[] GetConfigurationRecorders(string token, Guid[] recorderIds);

        /// <summary>
        /// Returns configuration details for the hardware with the given ids, scoped to the token
        /// in the same way.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.HardwareInfo[] GetConfigurationHardware(string token, Guid[] hardwareIds);

        /// <summary>
        /// Get a list of all individually disabled devices
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.DeviceDisabledInfo[] GetDevicesDisabled(string token);

        /// <summary>
        /// Get a list of all VMO services running
        /// </summary>
        [OperationContract]
        System.Collections.DictionaryEntry[] GetVmoServicesList();

        /// <summary>
        /// Get a list of all view groups (All views and private views)
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo[] GetViewGroups(string token);

        /// <summary>
        /// Get view group (All views or private view) depending on group guid
        /// </summary>
        /// <param name="token">'All Views' or user private viewgroup from GetviewGroups</param>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ViewGroupInternal GetViewGroupData(string token, Guid viewGroupId);

        /// <summary>
        /// Set the view group 'viewGroupGuid' specific data
        /// </summary>
        /// <param name="token">'All Views' or user private viewgroup from GetviewGroups</param>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SetViewGroupDataResultType SetViewGroupData(string token, Guid viewGroupId, VideoOS.WebService.Common.ServerCommandService.ViewGroupInternalData viewGroupdata);

        /// <summary>
        /// Global custom settings are shared by all users, while the User variants are stored per
        /// user of the token. Settings are addressed by a Guid.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobal(string token, Guid customSettingId);

        /// <summary>
        /// Returns the custom setting stored for the user of the token, not the shared global
        /// value.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUser(string token, Guid customSettingId);

        /// <summary>
        /// The forceOverride flag is passed alongside the data to the server. The result type
        /// reports the outcome instead of throwing an exception.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride);

        /// <summary>
        /// Per-user counterpart of SetCustomSettingDataGlobal. It takes the same forceOverride flag
        /// and returns the same result type.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser(string token, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride);

        /// <summary>
        /// The numbered variants sit alongside the earlier methods with identical signatures. Both
        /// must stay, because existing clients bind to each operation name.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobal2(string token, Guid customSettingId);

        /// <summary>
        /// Second variant of the per-user get. The first must not be removed or changed, since
        /// clients bind to each operation name.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUser2(string token, Guid customSettingId);

        /// <summary>
        /// Second variant of the global set, with the same signature and forceOverride semantics as
        /// the first.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride);

        /// <summary>
        /// Second variant of the per-user set, with the same signature as the first.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser2(string token, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride);

        /// <summary>
        /// Triggers the event with the given id under the caller's token.
        /// </summary>
        [OperationContract]
        void EventTrigger(string token, Guid eventId);

        /// <summary>
        /// Same as EventTrigger, but passes key/value metadata along with the event.
        /// </summary>
        [OperationContract]
        void EventTriggerWithMetadata(string token, Guid eventId, VideoOS.WebService.Common.ServerCommandService.KeyValue[] metadata);

        /// <summary>
        /// Collects occurrences of the given alerts on both sides of centerTime. Each side has its
        /// own limits for duration and count.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.AlertOccurrence[] AlertsGetAroundWithSpan(string token, Guid[] alertIds, DateTime centerTime, VideoOS.WebService.Common.ServerCommandService.TimeDuration maxTimeBefore, int maxCountBefore, VideoOS.WebService.Common.ServerCommandService.TimeDuration maxTimeAfter, int maxCountAfter);

        /// <summary>
        /// Shows the given device on the given matrix monitor.
        /// </summary>
        [OperationContract]
        void MatrixMonitorActivateCamera(string token, Guid matrixMonitorId, Guid deviceId);

        // *************************************************************
        // Querys
        // *************************************************************

        /// <summary>
        /// Query for changes in the configuration from a given time. If its the first query just use an empty time
        /// </summary>
        /// <param name="token">User Session Token</param>
        /// <param name="changesFrom">Timestamp (UTC Time) Use empty time if its the first time only the first change is returned</param>
        /// <returns>List of Changes. Empty if there was no changes the last time we fetched one</returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(string token, System.DateTime changesFrom);

        /// <summary>
        /// Returns information for a single recorder, scoped by the token.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RecorderInfo QueryRecorderInfo(string token, Guid recorderId);

        // *************************************************************
        // Bookmarks
        // *************************************************************

        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.BookmarkReference BookmarkGetNewReference(string token, Guid deviceId, bool live);

        /// <summary>
        /// Before creating a bookmark, call BookmarkGetNewReference to obtain a reference for the
        /// reference argument. The three times give the start, trigger and end of the bookmarked
        /// interval.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// Takes the same arguments as BookmarkCreate plus the id of the bookmark to update.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// Deletes the bookmark with the given id.
        /// </summary>
        [OperationContract]
        void BookmarkDelete(string token, Guid bookmarkId);

        /// <summary>
        /// Returns the bookmark with the given id.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkGet(string token, Guid bookmarkId);

        /// <summary>
        /// Searches from a point in time, bounded by both timeLimit and countLimit. Parameters
        /// prefixed with opt are optional filters.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchTime(string token, DateTime time, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// Extends BookmarkSearchTime with flags choosing which fields optSearchStr is matched
        /// against, plus separate header and description filters. Both overloads remain for
        /// existing clients.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchTime2(string token, DateTime time, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        /// <summary>
        /// Same as BookmarkSearchTime, but the search starts at an existing bookmark instead of a
        /// time.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// Combines searching from an existing bookmark with the per-field flags and filters of
        /// BookmarkSearchTime2.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark2(string token, Guid fromBookmarkId, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        /// <summary>
        /// Records an integration (id, version, name and manufacturer) against a client instance.
        /// </summary>
        [OperationContract]
        void RegisterIntegration(string token, string instanceId, Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);

        /// <summary>
        /// Registers many plugin integrations of one integration type at once for a client
        /// instance.
        /// </summary>
        [OperationContract]
        void RegisterPluginIntegrations(string token, string instanceId, VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType, VideoOS.WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations);

        // *************************************************************
        // Marked Data
        // *************************************************************
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live);

        /// <summary>
        /// Creates marked data with the given id on several devices at once. When useRetention is
        /// set, retentionExpire and retentionOption govern how long the data is kept.
        /// markedDataType is a plain int, so the wire contract does not limit its values.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);

        /// <summary>
        /// Takes the same arguments as MarkedDataCreate, applied to the existing entry with that
        /// id.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataUpdate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption);

        /// <summary>
        /// Deletes marked data in bulk and returns one result per id, so a partial failure does not
        /// throw.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataIds);

        /// <summary>
        /// Returns the marked data with the given id.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, Guid markedDataId);

        /// <summary>
        /// Results are paged with pageIndex and pageSize. Every date filter is given as a from/to
        /// pair.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);

        /// <summary>
        /// Extends MarkedDataSearch with per-field search flags and header and description filters.
        /// Both overloads remain for existing clients.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);

        // *************************************************************
        // Restricted Media - BEGIN
        // *************************************************************
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);

        /// <summary>
        /// Changes the device set with separate add and remove lists instead of replacing it, and
        /// also updates the header, description and times.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);

        /// <summary>
        /// Deletes the restricted media with the given id.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId);

        /// <summary>
        /// Returns every restricted media entry. This call takes no token.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] RestrictedMediaQueryAll();

        /// <summary>
        /// Starts live restriction on the given devices from timeStart.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart);

        /// <summary>
        /// Ends live restriction and records it as a restricted media entry with the given id,
        /// header, description and interval.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);

        /// <summary>
        /// Moves the start time of an active live restriction on the given devices.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart);

        /// <summary>
        /// Removes the live restriction from the given devices.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds);

        /// <summary>
        /// Returns every active live restriction.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive[] RestrictedMediaLiveQueryAll();
        // *************************************************************
        // Restricted Media - END
        // *************************************************************

        /// <summary>
        /// Get Client Profile (Management server side settings for Smart Client, synchronized between XMS configs)
        /// </summary>
        /// <param name="withSetting">true if client wants setting information (which can be large) otherwise false</param>
        /// <returns>Client Profile</returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile(string token, bool withSetting);

        /// <summary>
        /// Get Client Profile (Management server side settings for Smart Client, synchronized between XMS configs)
        /// </summary>
        /// <param name="withSetting">true if client wants setting information (which can be large) otherwise false</param>
        /// <returns>Client Profile</returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile2(string token, bool withSetting);

        /// <summary>
        /// Get Client Profile (Management server side settings for Smart Client, synchronized between XMS configs)
        /// </summary>
        /// <param name="withSetting">true if client wants setting information (which can be large) otherwise false</param>
        /// <returns>Client Profile</returns>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile3(string token, bool withSetting);

        /// <summary>
        /// Returns the presets defined for one device.
        /// </summary>
        [OperationContract]
        VideoOS.WebService.Common.ServerCommandService.PresetInfo[] GetPresets(string token, Guid deviceId);

        /// <summary>
        /// Every preset operation takes the device id together with the preset id.
        /// </summary>
        [OperationContract]
        void DeletePreset(string token, Guid id, Guid deviceId);

        /// <summary>
        /// Renames a preset. The preset is identified by its own id together with the device id.
        /// </summary>
        [OperationContract]
        void UpdatePresetName(string token, Guid id, Guid deviceId, string newName);

        /// <summary>
        /// Takes no position argument, so the stored position is determined on the server side.
        /// </summary>
        [OperationContract]
        void UpdatePresetPosition(string token, Guid id, Guid deviceId);

        /// <summary>
        /// Creates a named preset on the device and returns the new preset's id.
        /// </summary>
        [OperationContract]
        Guid CreatePreset(string token, Guid deviceId, string name);

        /// <summary>
        /// ids gives the preset order for the device.
        /// </summary>
        [OperationContract]
        void OrderPresets(string token, Guid deviceId, Guid[] ids);
    }
}
