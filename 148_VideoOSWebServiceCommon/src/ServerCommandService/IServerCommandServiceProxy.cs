/*
 * Declares the calls a client makes to the server command service through one proxy object, with
 * no token argument on most members. Versioned pairs and triples such as GetClientProfile,
 * GetClientProfile2 and GetClientProfile3 sit side by side with identical parameters, so the
 * caller picks one by name alone. Because the interface extends IDisposable, whoever holds a proxy
 * owns it and has to dispose it.
 */
using System;
using System.Collections;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// What ServerCommandServiceProxy offers its callers: the ServerCommandService operations with the
    /// token slot filled by the proxy, each call made through its retry and exception handling.
    /// </summary>
    public interface IServerCommandServiceProxy : IDisposable
    {
        /// <summary>
        /// Declared apart from the Dispose inherited from IDisposable, and nothing in this
        /// interface ties the two together.
        /// </summary>
        void Abort();

        /// <summary>
        /// Returns nothing, and the identifier is not a parameter of any other member, so any later
        /// use of it lies inside the implementation.
        /// </summary>
        void SetDualAutorizationId(string authorizationId);

        /// <summary>
        /// Gives the version as an int, while GetServerVersion below gives a string, so the two
        /// values cannot be compared directly.
        /// </summary>
        int GetVersion();

        string GetServerVersion();

        ProductInfo GetProductInfo();

        SystemLicenseInfo GetSystemLicenseInfo();

        SmartClientVersion GetSmartClientVersion();

        /// <summary>
        /// Takes the caller's version as major and minor ints and a string revision, and answers
        /// with the same SmartClientVersion type that GetSmartClientVersion returns without
        /// arguments.
        /// </summary>
        SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);

        bool IsOnline();

        /// <summary>
        /// Login and Logout take the same pair, an instance Guid and the token the caller currently
        /// holds, passed explicitly rather than filled in.
        /// </summary>
        LoginInfo Login(Guid instanceId, string currentToken);

        void Logout(Guid instanceId, string currentToken);

        string Authorize(string userDomainName, AuthorizationActionType type);

        /// <summary>
        /// One of the few members that takes a token as an argument.
        /// </summary>
        UserInfo GetUserInfo(string token);

        ConfigurationInfo GetConfiguration();

        RecorderInfo[] GetConfigurationRecorders(Guid[] recorderIds);

        HardwareInfo[] GetConfigurationHardware(Guid[] hardwareIds);

        DeviceDisabledInfo[] GetDevicesDisabled();

        /// <summary>
        /// DictionaryEntry is the untyped key and value pair from System.Collections, which is why
        /// that namespace is imported; callers cast Key and Value themselves.
        /// </summary>
        DictionaryEntry[] GetVmoServicesList();

        ViewGroupInfo[] GetViewGroups();

        ViewGroupInternal GetViewGroupData(Guid viewGroupId);

        /// <summary>
        /// The outcome comes back as a value, so callers check for ReadOnlyError, ModifiedError or
        /// VersionNotSupported rather than only Success.
        /// </summary>
        SetViewGroupDataResultType SetViewGroupData(Guid viewGroupId, ViewGroupInternalData viewGroupdata);

        CustomSettingInternal GetCustomSettingDataGlobal(Guid customSettingId);

        CustomSettingInternal GetCustomSettingDataGlobal2(Guid customSettingId);

        CustomSettingInternal GetCustomSettingDataUser(Guid customSettingId);

        CustomSettingInternal GetCustomSettingDataUser2(Guid customSettingId);

        /// <summary>
        /// Each store passes forceOverride; the returned SetCustomSettingResultType names
        /// ModifiedError also as DataModified, so both names compare equal.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataGlobal(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        SetCustomSettingResultType SetCustomSettingDataGlobal2(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        SetCustomSettingResultType SetCustomSettingDataUser(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        SetCustomSettingResultType SetCustomSettingDataUser2(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        void EventTrigger(Guid eventId);

        /// <summary>
        /// Same as EventTrigger with a KeyValue array added.
        /// </summary>
        void EventTriggerWithMetadata(Guid eventId, KeyValue[] metadata);

        /// <summary>
        /// Looks around centerTime with a separate time span and count limit on each side.
        /// </summary>
        AlertOccurrence[] AlertsGetAroundWithSpan(Guid[] alertIds, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);

        void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId);

        Change[] QueryChanges(DateTime changesFrom);

        RecorderInfo QueryRecorderInfo(Guid recorderId);

        BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live);

        Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// Takes the same arguments as BookmarkCreate, with the bookmark's id in front.
        /// </summary>
        Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);

        void BookmarkDelete(Guid bookmarkId);

        Bookmark BookmarkGet(Guid bookmarkId);

        Bookmark[] BookmarkSearchTime(DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// Takes the same arguments as BookmarkSearchTime, followed by four flags choosing which
        /// fields the search string is matched against and two further filters.
        /// </summary>
        Bookmark[] BookmarkSearchTime2(DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        Bookmark[] BookmarkSearchFromBookmark2(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// Uses String, which is the same type as string, and takes instanceId as a string while
        /// Login takes a Guid.
        /// </summary>
        void RegisterIntegration(String instanceId, Guid integrationId, String integrationVersion, String integrationName, String manufacturerName);

        void RegisterPluginIntegrations(string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);

        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types);

        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids);

        /// <summary>
        /// Takes an array of device ids, unlike BookmarkGetNewReference, which takes a single
        /// device.
        /// </summary>
        MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live);

        MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        /// <summary>
        /// Takes exactly the parameter list of MarkedDataCreate; markedDataType is a plain int, not
        /// an enum.
        /// </summary>
        MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        MarkedDataResult[] MarkedDataDelete(Guid[] markedDataIds);

        MarkedData MarkedDataGet(Guid markedDataId);

        /// <summary>
        /// Results are paged by pageIndex and pageSize and sorted by a SortOrderOption field, with
        /// the direction given separately by sortAscending.
        /// </summary>
        MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

        MarkedData[] MarkedDataSearch2(Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

        RestrictedMediaResult RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);

        /// <summary>
        /// Devices are changed by the lists to add and to remove rather than by a full replacement
        /// list.
        /// </summary>
        RestrictedMediaResult RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd);

        RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId);

        RestrictedMedia[] RestrictedMediaQueryAll();

        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart);

        RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd);

        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart);

        RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds);

        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();

        ClientProfile GetClientProfile(bool withSetting);

        ClientProfile GetClientProfile2(bool withSetting);

        ClientProfile GetClientProfile3(bool withSetting);

        PresetInfo[] GetPresets(Guid deviceId);

        void DeletePreset(Guid id, Guid deviceId);

        void UpdatePresetName(Guid id, Guid deviceId, string newName);

        void UpdatePresetPosition(Guid id, Guid deviceId);

        /// <summary>
        /// Returns the new preset's Guid; the other preset members identify a preset by such an id
        /// together with its deviceId.
        /// </summary>
        Guid CreatePreset(Guid deviceId, string name);

        /// <summary>
        /// Takes the device's preset ids as one array.
        /// </summary>
        void OrderPresets(Guid deviceId, Guid[] ids);
    }
}
