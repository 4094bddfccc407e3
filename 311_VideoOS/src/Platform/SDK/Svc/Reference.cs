/*
 * Declares the client contract for a server service: one disposable interface that offers each
 * remote operation in three call styles, plus the data interfaces, completion delegates and enums
 * those operations pass around. Most operations take a string token first. Login and Logout
 * instead take an instance Guid with the current token, and the version, product and service-list
 * queries take no token. The Create overloads take Config.Svc data objects and return the
 * interface types that the Set calls and EventTriggerWithMetadata accept. Credentials and Url are
 * plain settable properties on each instance.
 */
#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Interface {
    using System;
    
    
    /// <summary>
    /// Each remote operation is a set of five members sharing a stem. The blocking call returns the
    /// result directly. The two StemAsync overloads return at once and report through the
    /// StemCompleted event, and the userState overload lets one handler tell concurrent calls apart
    /// through the event args. BeginStem and EndStem follow the IAsyncResult pattern: EndStem must
    /// be given the IAsyncResult from its own BeginStem, and it returns the result or surfaces the
    /// error.
    /// </summary>
    public interface IServerService : IDisposable {
        /// <summary>
        /// The three Create overloads map Config.Svc objects to the types used elsewhere here:
        /// ICustomSettingData for the SetCustomSettingData calls, IViewGroupData for
        /// SetViewGroupData, and an IKeyValue array for EventTriggerWithMetadata.
        /// </summary>
        ICustomSettingData Create(VideoOS.Platform.SDK.Config.Svc.CustomSettingData customSetting);
        IViewGroupData Create(VideoOS.Platform.SDK.Config.Svc.ViewGroupData viewGroupData);
        IKeyValue[] Create(VideoOS.Platform.SDK.Config.Svc.KeyValue[] metadata);
        /// <summary>
        /// Credentials and Url are both readable and writable per instance, so separate instances
        /// can target different servers or identities.
        /// </summary>
        System.Net.ICredentials Credentials { get; set; }
        string Url { get; set; }
        
        /// <summary>
        /// Of the handler delegates declared here, those for Logout, MatrixMonitorActivateCamera,
        /// OrderPresets, UpdatePresetName and UpdatePresetPosition take plain
        /// AsyncCompletedEventArgs, matching their void results. Login, QueryChanges,
        /// QueryRecorderInfo and the three Set calls take args interfaces instead.
        /// </summary>
        event AlertsGetAroundWithSpanCompletedEventHandler AlertsGetAroundWithSpanCompleted;
        event CheckSmartClientVersionCompletedEventHandler CheckSmartClientVersionCompleted;
        event EventTriggerCompletedEventHandler EventTriggerCompleted;
        event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;
        event GetClientProfileCompletedEventHandler GetClientProfileCompleted;
        event GetConfigurationCompletedEventHandler GetConfigurationCompleted;
        event GetCustomSettingDataGlobalCompletedEventHandler GetCustomSettingDataGlobalCompleted;
        event GetCustomSettingDataUserCompletedEventHandler GetCustomSettingDataUserCompleted;
        event GetProductInfoCompletedEventHandler GetProductInfoCompleted;
        event GetServerVersionCompletedEventHandler GetServerVersionCompleted;
        event GetSmartClientVersionCompletedEventHandler GetSmartClientVersionCompleted;
        event GetUserInfoCompletedEventHandler GetUserInfoCompleted;
        event GetVersionCompletedEventHandler GetVersionCompleted;
        event GetViewGroupDataCompletedEventHandler GetViewGroupDataCompleted;
        event GetViewGroupsCompletedEventHandler GetViewGroupsCompleted;
        event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;
        event LoginCompletedEventHandler LoginCompleted;
        event LogoutCompletedEventHandler LogoutCompleted;
        event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;
        event QueryChangesCompletedEventHandler QueryChangesCompleted;
        event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;
        event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;
        event SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;
        event SetViewGroupDataCompletedEventHandler SetViewGroupDataCompleted;
        event BookmarkCreateCompletedEventHandler BookmarkCreateCompleted;
        event BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted;
        event BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted;
        event BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted;
        event BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted;
        event BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted;
        event BookmarkGetCompletedEventHandler BookmarkGetCompleted;
        event GetPresetsCompletedEventHandler GetPresetsCompleted;
        event OrderPresetsCompletedEventHandler OrderPresetsCompleted;
        event UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted;
        event UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted;
        event CreatePresetCompletedEventHandler CreatePresetCompleted;
        event DeletePresetCompletedEventHandler DeletePresetCompleted;
        
        /// <summary>
        /// Takes a center time with separate caps on each side: a duration and a count before it,
        /// and a duration and a count after it, so the two windows can differ. alertIds is an
        /// array, so one call covers several alerts. For up to 10 occurrences within 30 seconds
        /// either way, pass 10 for both counts and ITimeDuration objects holding 30,000,000 in
        /// MicroSeconds.
        /// </summary>
        IAlertOccurrence[] AlertsGetAroundWithSpan(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter);
        void AlertsGetAroundWithSpanAsync(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter);
        void AlertsGetAroundWithSpanAsync(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, object userState);
        IAsyncResult BeginAlertsGetAroundWithSpan(string token, Guid[] alertIds, DateTime centerTime, ITimeDuration maxTimeBefore, int maxCountBefore, ITimeDuration maxTimeAfter, int maxCountAfter, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the same IAlertOccurrence array as the blocking call, and only for the
        /// IAsyncResult that BeginAlertsGetAroundWithSpan handed out.
        /// </summary>
        IAlertOccurrence[] EndAlertsGetAroundWithSpan(IAsyncResult asyncResult);
        
        /// <summary>
        /// Takes no token, unlike most calls here. major, minor and revision mirror the Major,
        /// Minor and Revision fields of the ISmartClientVersion it returns.
        /// </summary>
        ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        void CheckSmartClientVersionAsync(int major, int minor, string revision);
        void CheckSmartClientVersionAsync(int major, int minor, string revision, object userState);
        IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, AsyncCallback callback, object asyncState);
        ISmartClientVersion EndCheckSmartClientVersion(IAsyncResult asyncResult);
        
        /// <summary>
        /// EventTrigger sends only an event Guid, while EventTriggerWithMetadata adds an IKeyValue
        /// array, which the array Create overload can build from Config.Svc KeyValue objects.
        /// Neither returns a value, yet their End methods must still be called to complete a Begin
        /// call.
        /// </summary>
        void EventTrigger(string token, Guid eventId);
        void EventTriggerAsync(string token, Guid eventId);
        void EventTriggerAsync(string token, Guid eventId, object userState);
        IAsyncResult BeginEventTrigger(string token, Guid eventId, AsyncCallback callback, object asyncState);
        void EndEventTrigger(IAsyncResult asyncResult);
        
        void EventTriggerWithMetadata(string token, Guid eventId, IKeyValue[] metadata);
        void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata);
        void EventTriggerWithMetadataAsync(string token, Guid eventId, IKeyValue[] metadata, object userState);
        IAsyncResult BeginEventTriggerWithMetadata(string token, Guid eventId, IKeyValue[] metadata, AsyncCallback callback, object asyncState);
        void EndEventTriggerWithMetadata(IAsyncResult asyncResult);
        
        /// <summary>
        /// withSetting is the only option this call takes beyond the token.
        /// </summary>
        IClientProfile GetClientProfile(string token, bool withSetting);
        void GetClientProfileAsync(string token, bool withSetting);
        void GetClientProfileAsync(string token, bool withSetting, object userState);
        IAsyncResult BeginGetClientProfile(string token, bool withSetting, AsyncCallback callback, object asyncState);
        IClientProfile EndGetClientProfile(IAsyncResult asyncResult);
        
        IConfigurationInfo GetConfiguration(string token);
        void GetConfigurationAsync(string token);
        void GetConfigurationAsync(string token, object userState);
        IAsyncResult BeginGetConfiguration(string token, AsyncCallback callback, object asyncState);
        IConfigurationInfo EndGetConfiguration(IAsyncResult asyncResult);
        
        /// <summary>
        /// The Global and User getters have identical signatures and return types, so swapping one
        /// for the other compiles without complaint; check which scope is meant.
        /// </summary>
        ICustomSetting GetCustomSettingDataGlobal(string token, Guid customSettingId);
        void GetCustomSettingDataGlobalAsync(string token, Guid customSettingId);
        void GetCustomSettingDataGlobalAsync(string token, Guid customSettingId, object userState);
        IAsyncResult BeginGetCustomSettingDataGlobal(string token, Guid customSettingId, AsyncCallback callback, object asyncState);
        ICustomSetting EndGetCustomSettingDataGlobal(IAsyncResult asyncResult);
        
        ICustomSetting GetCustomSettingDataUser(string token, Guid customSettingId);
        void GetCustomSettingDataUserAsync(string token, Guid customSettingId);
        void GetCustomSettingDataUserAsync(string token, Guid customSettingId, object userState);
        IAsyncResult BeginGetCustomSettingDataUser(string token, Guid customSettingId, AsyncCallback callback, object asyncState);
        ICustomSetting EndGetCustomSettingDataUser(IAsyncResult asyncResult);
        
        /// <summary>
        /// GetProductInfo, GetServerVersion, GetSmartClientVersion, GetVersion and
        /// GetVmoServicesList take no token. GetServerVersion returns a string and GetVersion an
        /// int, so the two cannot be compared directly.
        /// </summary>
        IProductInfo GetProductInfo();
        void GetProductInfoAsync();
        void GetProductInfoAsync(object userState);
        IAsyncResult BeginGetProductInfo(AsyncCallback callback, object asyncState);
        IProductInfo EndGetProductInfo(IAsyncResult asyncResult);
        
        string GetServerVersion();
        void GetServerVersionAsync();
        void GetServerVersionAsync(object userState);
        IAsyncResult BeginGetServerVersion(AsyncCallback callback, object asyncState);
        string EndGetServerVersion(IAsyncResult asyncResult);
        
        ISmartClientVersion GetSmartClientVersion();
        void GetSmartClientVersionAsync();
        void GetSmartClientVersionAsync(object userState);
        IAsyncResult BeginGetSmartClientVersion(AsyncCallback callback, object asyncState);
        ISmartClientVersion EndGetSmartClientVersion(IAsyncResult asyncResult);
        
        IUserInfo GetUserInfo(string token);
        void GetUserInfoAsync(string token);
        void GetUserInfoAsync(string token, object userState);
        IAsyncResult BeginGetUserInfo(string token, AsyncCallback callback, object asyncState);
        IUserInfo EndGetUserInfo(IAsyncResult asyncResult);
        
        int GetVersion();
        void GetVersionAsync();
        void GetVersionAsync(object userState);
        IAsyncResult BeginGetVersion(AsyncCallback callback, object asyncState);
        int EndGetVersion(IAsyncResult asyncResult);
        
        /// <summary>
        /// GetViewGroups returns only IViewGroupInfo entries. GetViewGroupData returns an
        /// IViewGroup that pairs one such info with its IViewGroupData, which carries the XML.
        /// </summary>
        IViewGroup GetViewGroupData(string token, Guid viewGroupId);
        void GetViewGroupDataAsync(string token, Guid viewGroupId);
        void GetViewGroupDataAsync(string token, Guid viewGroupId, object userState);
        IAsyncResult BeginGetViewGroupData(string token, Guid viewGroupId, AsyncCallback callback, object asyncState);
        IViewGroup EndGetViewGroupData(IAsyncResult asyncResult);
        
        IViewGroupInfo[] GetViewGroups(string token);
        void GetViewGroupsAsync(string token);
        void GetViewGroupsAsync(string token, object userState);
        IAsyncResult BeginGetViewGroups(string token, AsyncCallback callback, object asyncState);
        IViewGroupInfo[] EndGetViewGroups(IAsyncResult asyncResult);
        
        IDictionaryEntry[] GetVmoServicesList();
        void GetVmoServicesListAsync();
        void GetVmoServicesListAsync(object userState);
        IAsyncResult BeginGetVmoServicesList(AsyncCallback callback, object asyncState);
        IDictionaryEntry[] EndGetVmoServicesList(IAsyncResult asyncResult);
        
        /// <summary>
        /// Login and Logout identify the caller by an instance Guid plus the current token rather
        /// than by the token alone. Login returns an ILoginInfo, while Logout returns nothing.
        /// </summary>
        ILoginInfo Login(Guid instanceId, string currentToken);
        void LoginAsync(Guid instanceId, string currentToken);
        void LoginAsync(Guid instanceId, string currentToken, object userState);
        IAsyncResult BeginLogin(Guid instanceId, string currentToken, AsyncCallback callback, object asyncState);
        ILoginInfo EndLogin(IAsyncResult asyncResult);
        
        void Logout(Guid instanceId, string currentToken);
        void LogoutAsync(Guid instanceId, string currentToken);
        void LogoutAsync(Guid instanceId, string currentToken, object userState);
        IAsyncResult BeginLogout(Guid instanceId, string currentToken, AsyncCallback callback, object asyncState);
        void EndLogout(IAsyncResult asyncResult);
        
        /// <summary>
        /// Takes matrixMonitorId and then deviceId. Both are Guid, so a swapped pair still
        /// compiles.
        /// </summary>
        void MatrixMonitorActivateCamera(string token, Guid matrixMonitorId, Guid deviceId);
        void MatrixMonitorActivateCameraAsync(string token, Guid matrixMonitorId, Guid deviceId);
        void MatrixMonitorActivateCameraAsync(string token, Guid matrixMonitorId, Guid deviceId, object userState);
        IAsyncResult BeginMatrixMonitorActivateCamera(string token, Guid matrixMonitorId, Guid deviceId, AsyncCallback callback, object asyncState);
        void EndMatrixMonitorActivateCamera(IAsyncResult asyncResult);
        
        IChange[] QueryChanges(string token, DateTime changesFrom);
        void QueryChangesAsync(string token, DateTime changesFrom);
        void QueryChangesAsync(string token, DateTime changesFrom, object userState);
        IAsyncResult BeginQueryChanges(string token, DateTime changesFrom, AsyncCallback callback, object asyncState);
        IChange[] EndQueryChanges(IAsyncResult asyncResult);
        
        IRecorderInfo QueryRecorderInfo(string token, Guid recorderId);
        void QueryRecorderInfoAsync(string token, Guid recorderId);
        void QueryRecorderInfoAsync(string token, Guid recorderId, object userState);
        IAsyncResult BeginQueryRecorderInfo(string token, Guid recorderId, AsyncCallback callback, object asyncState);
        IRecorderInfo EndQueryRecorderInfo(IAsyncResult asyncResult);
        
        /// <summary>
        /// forceOverride is a plain flag. The SetCustomSettingResultType reply tells Success apart
        /// from ModifiedError and UnspecifiedError, so callers must check it rather than take a
        /// call that did not throw as success.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        void SetCustomSettingDataGlobalAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        void SetCustomSettingDataGlobalAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState);
        IAsyncResult BeginSetCustomSettingDataGlobal(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, AsyncCallback callback, object asyncState);
        SetCustomSettingResultType EndSetCustomSettingDataGlobal(IAsyncResult asyncResult);
        
        SetCustomSettingResultType SetCustomSettingDataUser(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        void SetCustomSettingDataUserAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        void SetCustomSettingDataUserAsync(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState);
        IAsyncResult BeginSetCustomSettingDataUser(string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, AsyncCallback callback, object asyncState);
        SetCustomSettingResultType EndSetCustomSettingDataUser(IAsyncResult asyncResult);
        
        /// <summary>
        /// Uses the same reply scheme as the custom setting setters, with an extra ReadOnlyError
        /// value. The parameter is spelled viewGroupdata, which matters only to callers that pass
        /// it by name.
        /// </summary>
        SetViewGroupDataResultType SetViewGroupData(string token, Guid viewGroupId, IViewGroupData viewGroupdata);
        void SetViewGroupDataAsync(string token, Guid viewGroupId, IViewGroupData viewGroupdata);
        void SetViewGroupDataAsync(string token, Guid viewGroupId, IViewGroupData viewGroupdata, object userState);
        IAsyncResult BeginSetViewGroupData(string token, Guid viewGroupId, IViewGroupData viewGroupdata, AsyncCallback callback, object asyncState);
        SetViewGroupDataResultType EndSetViewGroupData(IAsyncResult asyncResult);
        
        /// <summary>
        /// Takes three DateTimes (timeBegin, timeTrigged, timeEnd) and then three strings
        /// (reference, header, description). Each group shares one type, so the compiler cannot
        /// catch a wrong order within it. Returns the created IBookmark.
        /// </summary>
        IBookmark BookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        void BookmarkCreateAsync(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object userState);
        IAsyncResult BeginBookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, AsyncCallback callback, object asyncState);
        IBookmark EndBookmarkCreate(IAsyncResult asyncResult);
        
        /// <summary>
        /// BookmarkDelete and BookmarkGet take only the bookmark Guid beyond the token.
        /// </summary>
        void BookmarkDelete(string token, Guid bookmarkId);
        void BookmarkDeleteAsync(string token, Guid bookmarkId);
        void BookmarkDeleteAsync(string token, Guid bookmarkId, object userState);
        IAsyncResult BeginBookmarkDelete(string token, Guid bookmarkId, AsyncCallback callback, object asyncState);
        void EndBookmarkDelete(IAsyncResult asyncResult);
        
        IBookmark BookmarkGet(string token, Guid bookmarkId);
        void BookmarkGetAsync(string token, Guid bookmarkId);
        void BookmarkGetAsync(string token, Guid bookmarkId, object userState);
        IAsyncResult BeginBookmarkGet(string token, Guid bookmarkId, AsyncCallback callback, object asyncState);
        IBookmark EndBookmarkGet(IAsyncResult asyncResult);
        
        /// <summary>
        /// Returns an IBookmarkReference for a device, with live as its only option. BookmarkCreate
        /// takes its reference as a plain string.
        /// </summary>
        IBookmarkReference BookmarkGetNewReference(string token, Guid deviceId, bool live);
        void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live);
        void BookmarkGetNewReferenceAsync(string token, Guid deviceId, bool live, object userState);
        IAsyncResult BeginBookmarkGetNewReference(string token, Guid deviceId, bool live, AsyncCallback callback, object asyncState);
        IBookmarkReference EndBookmarkGetNewReference(IAsyncResult asyncResult);
        
        /// <summary>
        /// Takes the same filters as BookmarkSearchTime, but starts from an existing bookmark's
        /// Guid instead of a DateTime. timeLimit and countLimit bound the result, deviceTypes takes
        /// MediaDeviceType values, and the opt-prefixed device id, user and search string arguments
        /// narrow it further.
        /// </summary>
        IBookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchFromBookmarkAsync(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);
        IAsyncResult BeginBookmarkSearchFromBookmark(string token, Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, AsyncCallback callback, object asyncState);
        IBookmark[] EndBookmarkSearchFromBookmark(IAsyncResult asyncResult);
        
        IBookmark[] BookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchTimeAsync(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);
        IAsyncResult BeginBookmarkSearchTime(string token, DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, AsyncCallback callback, object asyncState);
        IBookmark[] EndBookmarkSearchTime(IAsyncResult asyncResult);
        
        /// <summary>
        /// Takes the same arguments as BookmarkCreate with the bookmark Guid put first, so
        /// bookmarkId and deviceId are adjacent Guids that can be swapped without a compile error.
        /// </summary>
        IBookmark BookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description);
        void BookmarkUpdateAsync(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object userState);
        IAsyncResult BeginBookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, AsyncCallback callback, object asyncState);
        IBookmark EndBookmarkUpdate(IAsyncResult asyncResult);
        
        /// <summary>
        /// Every preset call passes the device Guid. CreatePreset returns a Guid, the same type as
        /// the id parameter of UpdatePresetName, UpdatePresetPosition and DeletePreset.
        /// </summary>
        IPresetInfo[] GetPresets(string token, Guid deviceId);
        void GetPresetsAsync(string token, Guid deviceId);
        void GetPresetsAsync(string token, Guid deviceId, object userState);
        IAsyncResult BeginGetPresets(string token, Guid deviceId, AsyncCallback callback, object asyncState);
        IPresetInfo[] EndGetPresets(IAsyncResult asyncResult);
        
        /// <summary>
        /// ids is an array of preset Guids, and its order is the only ordering information the call
        /// carries.
        /// </summary>
        void OrderPresets(string token, Guid deviceId, Guid[] ids);
        void OrderPresetsAsync(string token, Guid deviceId, Guid[] ids);
        void OrderPresetsAsync(string token, Guid deviceId, Guid[] ids, object userState);
        IAsyncResult BeginOrderPresets(string token, Guid deviceId, Guid[] ids, AsyncCallback callback, object asyncState);
        void EndOrderPresets(IAsyncResult asyncResult);
        
        /// <summary>
        /// In UpdatePresetName, UpdatePresetPosition and DeletePreset the preset id comes before
        /// deviceId, while CreatePreset and OrderPresets put deviceId first. All are Guid, so a
        /// swap still compiles.
        /// </summary>
        void UpdatePresetName(string token, Guid id, Guid deviceId, string newName);
        void UpdatePresetNameAsync(string token, Guid id, Guid deviceId, string newName);
        void UpdatePresetNameAsync(string token, Guid id, Guid deviceId, string newName, object userState);
        IAsyncResult BeginUpdatePresetName(string token, Guid id, Guid deviceId, string newName, AsyncCallback callback, object asyncState);
        void EndUpdatePresetName(IAsyncResult asyncResult);
        
        /// <summary>
        /// Carries no coordinates, only which preset on which device.
        /// </summary>
        void UpdatePresetPosition(string token, Guid id, Guid deviceId);
        void UpdatePresetPositionAsync(string token, Guid id, Guid deviceId);
        void UpdatePresetPositionAsync(string token, Guid id, Guid deviceId, object userState);
        IAsyncResult BeginUpdatePresetPosition(string token, Guid id, Guid deviceId, AsyncCallback callback, object asyncState);
        void EndUpdatePresetPosition(IAsyncResult asyncResult);
        
        Guid CreatePreset(string token, Guid deviceId, string name);
        void CreatePresetAsync(string token, Guid deviceId, string name);
        void CreatePresetAsync(string token, Guid deviceId, string name, object userState);
        IAsyncResult BeginCreatePreset(string token, Guid deviceId, string name, AsyncCallback callback, object asyncState);
        Guid EndCreatePreset(IAsyncResult asyncResult);
        
        void DeletePreset(string token, Guid id, Guid deviceId);
        void DeletePresetAsync(string token, Guid id, Guid deviceId);
        void DeletePresetAsync(string token, Guid id, Guid deviceId, object userState);
        IAsyncResult BeginDeletePreset(string token, Guid id, Guid deviceId, AsyncCallback callback, object asyncState);
        void EndDeletePreset(IAsyncResult asyncResult);
    }
    
    /// <summary>
    /// Uses lower-case property names, unlike most interfaces here. uri is an array, so one entry
    /// can list several addresses, and readers should handle an empty or null array.
    /// </summary>
    public interface IServiceInfo {
        string description { get; set; }
        bool enabled { get; set; }
        Guid instance { get; set; }
        string name { get; set; }
        bool trusted { get; set; }
        Guid type { get; set; }
        string[] uri { get; set; }
    }
    
    public interface ISetCustomSettingDataGlobalCompletedEventArgs : IAsyncCompletedEventArgs {
        SetCustomSettingResultType Result { get; }
    }
    
    public interface ISetCustomSettingDataUserCompletedEventArgs : IAsyncCompletedEventArgs {
        SetCustomSettingResultType Result { get; }
    }
    
    public interface ISetViewGroupDataCompletedEventArgs : IAsyncCompletedEventArgs {
        SetViewGroupDataResultType Result { get; }
    }
    
    /// <summary>
    /// Four independent flags. Nothing here makes one imply another, so for example
    /// SmartClientSetup true with SmartClientLive false can be represented.
    /// </summary>
    public interface ISmartClientSecurityInfo {
        bool SmartClientLive { get; set; }
        bool SmartClientBrowse { get; set; }
        bool SmartClientSetup { get; set; }
        bool SmartClientReport { get; set; }
    }
    
    /// <summary>
    /// Major, Minor and Beta are int while Revision is a string, so ordering by revision needs
    /// string handling. UpgradeInfo groups the host, port, path and message for an upgrade.
    /// </summary>
    public interface ISmartClientVersion {
        int Major { get; set; }
        int Minor { get; set; }
        string Revision { get; set; }
        int Beta { get; set; }
        bool ForceUpgrade { get; set; }
        string DisplayName { get; set; }
        IUpgradeInfo UpgradeInfo { get; set; }
    }
    
    /// <summary>
    /// Forms a recursive tree: each group holds child groups in SpeakerGroups and holds speakers
    /// only by Guid in Speakers. Collecting every speaker means walking SpeakerGroups depth-first
    /// and merging the Speakers array at each level.
    /// </summary>
    public interface ISpeakerGroupInfo : IGroupInfo {
        ISpeakerGroupInfo[] SpeakerGroups { get; set; }
        Guid[] Speakers { get; set; }
    }
    
    /// <summary>
    /// Adds a speaker security object and two capability flags to IMediaDeviceInfo.
    /// </summary>
    public interface ISpeakerInfo : IMediaDeviceInfo {
        ISpeakerSecurityInfo SpeakerSecurity { get; set; }
        bool MulticastEnabled { get; set; }
        bool EdgeStorageSupported { get; set; }
    }
    
    /// <summary>
    /// Adds ten separate permission flags to IDeviceSecurityInfo, and each one is read on its own.
    /// </summary>
    public interface ISpeakerSecurityInfo : IDeviceSecurityInfo {
        bool Live { get; set; }
        bool Browse { get; set; }
        bool Speak { get; set; }
        bool GetSequences { get; set; }
        bool ExportDatabase { get; set; }
        bool BookmarkView { get; set; }
        bool BookmarkAdd { get; set; }
        bool BookmarkEdit { get; set; }
        bool BookmarkDelete { get; set; }
        bool RetrieveEdgeRecordings { get; set; }
    }
    
    /// <summary>
    /// Default is a per-stream flag, so nothing in this type stops several streams, or none, from
    /// having it set.
    /// </summary>
    public interface IStreamInfo {
        Guid StreamId { get; set; }
        string Name { get; set; }
        bool Default { get; set; }
    }
    
    public interface ISystemEventTypeInfo {
        Guid EventTypeId { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        EventSource EventSource { get; set; }
    }
    
    /// <summary>
    /// Holds a length as a single long in MicroSeconds; 1.5 seconds is 1,500,000. The long range
    /// leaves room for spans far beyond any practical window.
    /// </summary>
    public interface ITimeDuration {
        long MicroSeconds { get; set; }
    }
    
    /// <summary>
    /// Port is an int, so values outside 0 to 65535 fit the type, and nothing here checks the
    /// range.
    /// </summary>
    public interface IUpgradeInfo {
        string Hostname { get; set; }
        int Port { get; set; }
        string Path { get; set; }
        string Message { get; set; }
    }
    
    public interface IUserInfo {
        string name { get; set; }
        string sid { get; set; }
    }
    
    /// <summary>
    /// Pairs the descriptive IViewGroupInfo with its IViewGroupData; this is the shape
    /// GetViewGroupData returns.
    /// </summary>
    public interface IViewGroup {
        IViewGroupInfo ViewGroupInfo { get; set; }
        IViewGroupData ViewGroupData { get; set; }
    }
    
    /// <summary>
    /// DataVersion and XmlVersion are separate ints stored beside the XML node itself.
    /// </summary>
    public interface IViewGroupData {
        int DataVersion { get; set; }
        int XmlVersion { get; set; }
        System.Xml.XmlNode ViewGroupDataXml { get; set; }
    }
    
    /// <summary>
    /// ReadOnly, LastModifiedTime and LastModifiedUser sit beside Id and Name.
    /// SetViewGroupDataResultType also has ReadOnlyError and ModifiedError values.
    /// </summary>
    public interface IViewGroupInfo {
        Guid Id { get; set; }
        string Name { get; set; }
        ViewGroupType ViewGroupType { get; set; }
        bool ReadOnly { get; set; }
        DateTime LastModifiedTime { get; set; }
        string LastModifiedUser { get; set; }
    }
    
    /// <summary>
    /// Login returns a value, so its handler gets an args interface rather than plain
    /// AsyncCompletedEventArgs.
    /// </summary>
    public delegate void LoginCompletedEventHandler(object sender, ILoginCompletedEventArgs e);
    
    /// <summary>
    /// Logout and MatrixMonitorActivateCamera return void, so their handlers receive plain
    /// AsyncCompletedEventArgs, which carries only Error, Cancelled and UserState.
    /// </summary>
    public delegate void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// The int values are explicit and start at 0, so default(MediaDeviceType) is Camera. Both
    /// bookmark searches take an array of these.
    /// </summary>
    public enum MediaDeviceType : int {
        Camera = 0,
        Microphone = 1,
        Speaker = 2,
    }
    
    /// <summary>
    /// OrderPresets returns nothing, so its handler also uses plain AsyncCompletedEventArgs.
    /// </summary>
    public delegate void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// QueryChanges and QueryRecorderInfo return values, so their handlers take args interfaces.
    /// </summary>
    public delegate void QueryChangesCompletedEventHandler(object sender, IQueryChangesCompletedEventArgs e);
    
    public delegate void QueryRecorderInfoCompletedEventHandler(object sender, IQueryRecorderInfoCompletedEventArgs e);
    
    /// <summary>
    /// The two custom setting setters have separate delegate and args types even though both carry
    /// a SetCustomSettingResultType result.
    /// </summary>
    public delegate void SetCustomSettingDataGlobalCompletedEventHandler(object sender, ISetCustomSettingDataGlobalCompletedEventArgs e);
    
    public delegate void SetCustomSettingDataUserCompletedEventHandler(object sender, ISetCustomSettingDataUserCompletedEventArgs e);
    
    /// <summary>
    /// 0 is UnspecifiedError, so a default or uninitialised value of this enum reads as an error,
    /// never as Success. The values are explicit, so reordering the names does not change their
    /// numbers.
    /// </summary>
    public enum SetCustomSettingResultType : int {
        UnspecifiedError = 0,
        Success = 1,
        ModifiedError = 2,
    }
    
    public delegate void SetViewGroupDataCompletedEventHandler(object sender, ISetViewGroupDataCompletedEventArgs e);
    
    /// <summary>
    /// Matches SetCustomSettingResultType up to 1, then ReadOnlyError is 2 and ModifiedError is 3.
    /// ModifiedError therefore has a different number in each enum, so map between them by name,
    /// not by raw int.
    /// </summary>
    public enum SetViewGroupDataResultType : int {
        UnspecifiedError = 0,
        Success = 1,
        ReadOnlyError = 2,
        ModifiedError = 3,
    }
    
    /// <summary>
    /// UpdatePresetName and UpdatePresetPosition return void, so their handlers take plain
    /// AsyncCompletedEventArgs.
    /// </summary>
    public delegate void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void UpdatePresetPositionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <summary>
    /// Only Normal is declared, so it is also the default value, 0.
    /// </summary>
    public enum ViewGroupType : int {
        Normal = 0,
    }
}

#pragma warning restore 1591
