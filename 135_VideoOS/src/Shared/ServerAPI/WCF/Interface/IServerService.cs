/*
 * Declares the client contract for a server's operations: login and logout, event triggers,
 * bookmarks, marked data, restricted media, presets, custom settings, view groups, and version,
 * license and configuration queries. Many operations come in up to three shapes. One is a blocking
 * method. Another is a pair of void ...Async overloads, with and without a userState object, whose
 * completion arrives through the matching ...Completed event. The third is a Task-returning
 * ...Async that takes a CancellationToken. Many calls take a token string first, while the
 * restricted media calls take none. Because the interface extends IDisposable, whoever owns an
 * implementation must dispose it.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    using System;
    using System.Threading.Tasks;
    using System.Threading;
    
    
    public partial interface IServerService : System.IDisposable {
        
        /// <summary>
        /// Endpoint address for the calls. It has a setter, so it can be changed after construction
        /// rather than fixed when the instance is made; IServiceRegistration exposes the same
        /// property.
        /// </summary>
        System.Uri Url { get; set; }
        
        /// <summary>
        /// Raised when a void EventTriggerAsync call finishes; those overloads return nothing, so
        /// this event is how their completion reaches the caller. Attach the handler before
        /// starting the call, since a .NET event raised before subscription is not replayed.
        /// </summary>
        event EventTriggerCompletedEventHandler EventTriggerCompleted;
        
        event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;
        
        event GetServerVersionCompletedEventHandler GetServerVersionCompleted;
        
        event GetUserInfoCompletedEventHandler GetUserInfoCompleted;
        
        event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;
        
        /// <summary>
        /// Its handler receives ILoginCompletedEventArgs, so the login outcome travels with the
        /// event, while LogoutCompleted uses plain AsyncCompletedEventArgs because Logout returns
        /// void.
        /// </summary>
        event LoginCompletedEventHandler LoginCompleted;
        
        event LogoutCompletedEventHandler LogoutCompleted;
        
        /// <summary>
        /// Like LogoutCompleted and OrderPresetsCompleted, its handler takes plain
        /// System.ComponentModel.AsyncCompletedEventArgs. The matching blocking method returns
        /// void, so there is no Result to carry.
        /// </summary>
        event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;
        
        event QueryChangesCompletedEventHandler QueryChangesCompleted;
        
        event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;
        
        event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;

        event SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;

        event GetClientProfileCompletedEventHandler GetClientProfileCompleted;
        
        event BookmarkCreateCompletedEventHandler BookmarkCreateCompleted;
        
        event BookmarkUpdateCompletedEventHandler BookmarkUpdateCompleted;
        
        event BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompleted;
        
        event BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompleted;
        
        event BookmarkGetNewReferenceCompletedEventHandler BookmarkGetNewReferenceCompleted;
        
        event BookmarkDeleteCompletedEventHandler BookmarkDeleteCompleted;
        
        event BookmarkGetCompletedEventHandler BookmarkGetCompleted;
        
        event MarkedDataGetNewReferenceCompletedEventHandler MarkedDataGetNewReferenceCompleted;
        
        event MarkedDataCreateCompletedEventHandler MarkedDataCreateCompleted;
        
        event MarkedDataUpdateCompletedEventHandler MarkedDataUpdateCompleted;
        
        event MarkedDataDeleteCompletedEventHandler MarkedDataDeleteCompleted;
        
        event MarkedDataGetCompletedEventHandler MarkedDataGetCompleted;
        
        event MarkedDataSearchCompletedEventHandler MarkedDataSearchCompleted;
        
        event RestrictedMediaCreateCompletedEventHandler RestrictedMediaCreateCompleted;
        
        event RestrictedMediaQueryAllCompletedEventHandler RestrictedMediaQueryAllCompleted;
        
        event RestrictedMediaUpdateCompletedEventHandler RestrictedMediaUpdateCompleted;
        
        event RestrictedMediaDeleteCompletedEventHandler RestrictedMediaDeleteCompleted;
        
        event RestrictedMediaLiveModeEnterCompletedEventHandler RestrictedMediaLiveModeEnterCompleted;

        event RestrictedMediaLiveModeExitCompletedEventHandler RestrictedMediaLiveModeExitCompleted;
        
        event RestrictedMediaLiveQueryAllCompletedEventHandler RestrictedMediaLiveQueryAllCompleted;
        
        event RestrictedMediaLiveUpdateCompletedEventHandler RestrictedMediaLiveUpdateCompleted;
        
        event RestrictedMediaLiveDeleteCompletedEventHandler RestrictedMediaLiveDeleteCompleted;
        
        event GetPresetsCompletedEventHandler GetPresetsCompleted;

        event OrderPresetsCompletedEventHandler OrderPresetsCompleted;
        
        event UpdatePresetNameCompletedEventHandler UpdatePresetNameCompleted;
        
        event UpdatePresetPositionCompletedEventHandler UpdatePresetPositionCompleted;
        
        event CreatePresetCompletedEventHandler CreatePresetCompleted;
        
        event DeletePresetCompletedEventHandler DeletePresetCompleted;

        /// <summary>
        /// Sends the caller's version as separate major and minor ints and a revision string, the
        /// same split ISmartClientVersion uses, and returns an ISmartClientVersion.
        /// CheckSmartClientVersion below is the blocking form with the same inputs.
        /// </summary>
        Task<ISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken);

        /// <summary>
        /// Task form of IsOnline. Unlike the void ...Async overloads, the Task forms take a
        /// CancellationToken and deliver their result through the Task rather than through a
        /// Completed event.
        /// </summary>
        Task<bool> IsOnlineAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Blocking form that returns only once the call is done. The two void EventTriggerAsync
        /// overloads report through EventTriggerCompleted instead, a shape repeated for many
        /// operations below.
        /// </summary>
        void EventTrigger(string token, System.Guid eventId);
        
        void EventTriggerAsync(string token, System.Guid eventId);
        
        /// <summary>
        /// In the event-based asynchronous pattern, the userState object comes back as UserState on
        /// the completed event's arguments. This lets one handler tell apart several calls in
        /// flight at once.
        /// </summary>
        void EventTriggerAsync(string token, System.Guid eventId, object userState);

        /// <summary>
        /// Same as EventTrigger with an IKeyValue array added. Create(KeyValue[]) further down
        /// turns concrete KeyValue objects into that interface array.
        /// </summary>
        void EventTriggerWithMetadata(string token, System.Guid eventId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] metadata);
        
        void EventTriggerWithMetadataAsync(string token, System.Guid eventId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] metadata);
        
        void EventTriggerWithMetadataAsync(string token, System.Guid eventId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] metadata, object userState);

        /// <summary>
        /// GetClientProfileAsync, GetClientProfile2Async and GetClientProfile3Async have identical
        /// parameters and return type, so the compiler cannot catch a call to the wrong one. The
        /// blocking trio further down also shares one signature.
        /// </summary>
        Task<IClientProfile> GetClientProfileAsync(string token, bool withSetting, CancellationToken cancellationToken);

        Task<IClientProfile> GetClientProfile2Async(string token, bool withSetting, CancellationToken cancellationToken);

        Task<IClientProfile> GetClientProfile3Async(string token, bool withSetting, CancellationToken cancellationToken);

        Task<VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo> GetConfigurationAsync(string token, CancellationToken cancellationToken);

        /// <summary>
        /// Reads a custom setting by Guid at the global level. GetCustomSettingDataUser and
        /// GetCustomSettingDataUser2 share its parameters and its ICustomSetting return type, and
        /// each of the three has a Task form taking a CancellationToken.
        /// </summary>
        ICustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId);

        Task<ICustomSetting> GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, CancellationToken cancellationToken);

        ICustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId);

        Task<ICustomSetting> GetCustomSettingDataUserAsync(string token, System.Guid customSettingId, CancellationToken cancellationToken);

        ICustomSetting GetCustomSettingDataUser2(string token, System.Guid customSettingId);

        Task<ICustomSetting> GetCustomSettingDataUser2Async(string token, System.Guid customSettingId, CancellationToken cancellationToken);

        /// <summary>
        /// Turns a concrete CustomSettingData into the ICustomSettingData that the
        /// SetCustomSettingData methods take, so the argument can be built through this interface.
        /// </summary>
        ICustomSettingData Create(CustomSettingData customSetting);

        Task<VideoOS.Shared.ServerAPI.Interface.ServerAPI.IProductInfo> GetProductInfoAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns the version as a string, while GetVersion further down returns an int. The two
        /// are separate calls, and one cannot stand in for the other without a conversion.
        /// </summary>
        string GetServerVersion();
        
        void GetServerVersionAsync();
        
        void GetServerVersionAsync(object userState);

        Task<ISmartClientVersion> GetSmartClientVersionAsync(CancellationToken cancellationToken);

        Task<ISystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken);

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo GetUserInfo(string token);
        
        void GetUserInfoAsync(string token);
        
        void GetUserInfoAsync(string token, object userState);

        int GetVersion();

        Task<int> GetVersionAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Fetches one view group by Guid as IViewGroup, whereas GetViewGroups lists them as
        /// IViewGroupInfo. SetViewGroupData writes an IViewGroupData for the same kind of id.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.IViewGroup GetViewGroupData(string token, System.Guid viewGroupId);

        VideoOS.Shared.ServerAPI.Interface.IViewGroupInfo[] GetViewGroups(string token);
        
        string DualAuthorizationId { get; set; }

        /// <summary>
        /// Takes a user domain name and an AuthorizationActionType and returns a string through the
        /// Task. The blocking Authorize right after it has the same inputs and output.
        /// </summary>
        Task<string> AuthorizeAsync(string userDomainName, AuthorizationActionType type, CancellationToken cancellationToken);

        // The synchronous forms that the older command service (Common/CommandApi) calls.
        string Authorize(string userDomainName, AuthorizationActionType type);
        /// <summary>
        /// Returns ILoginInfo for an instance Guid and the current token. Logout and its Async
        /// forms take the same Guid and token pair.
        /// </summary>
        ILoginInfo Login(System.Guid instanceId, string currentToken);
        bool IsOnline();
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IProductInfo GetProductInfo();
        ISmartClientVersion GetSmartClientVersion();
        ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        ISystemLicenseInfo GetSystemLicenseInfo();
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo GetConfiguration(string token);

        /// <summary>
        /// Returns concrete DeviceDisabledInfo objects from the VideoOS.Common.Proxy.Server.WCF
        /// namespace rather than a Shared interface type. Callers of this member therefore depend
        /// on that namespace's types.
        /// </summary>
        VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo[] GetDevicesDisabled(string token);
        IClientProfile GetClientProfile(string token, bool withSetting);
        IClientProfile GetClientProfile2(string token, bool withSetting);
        IClientProfile GetClientProfile3(string token, bool withSetting);
        
        /// <summary>
        /// Task form of Login. Login also has a void overload below that takes userState, but none
        /// without it, unlike many operations here.
        /// </summary>
        Task<ILoginInfo> LoginAsync(System.Guid instanceId, string currentToken, CancellationToken cancellationToken);
        
        void LoginAsync(System.Guid instanceId, string currentToken, object userState);

        /// <summary>
        /// Converts concrete KeyValue objects into the IKeyValue array that
        /// EventTriggerWithMetadata and its Async forms accept.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IKeyValue[] Create(KeyValue[] metadata);

        /// <summary>
        /// Sends an array of PluginIntegration, a concrete type from the Common.Proxy namespace,
        /// along with the token. It returns nothing and has no Async or Completed counterpart.
        /// </summary>
        void RegisterPluginIntegrations(string token, VideoOS.Common.Proxy.Server.WCF.PluginIntegration[] plugins);
        
        void Logout(System.Guid instanceId, string currentToken);
        
        void LogoutAsync(System.Guid instanceId, string currentToken);
        
        void LogoutAsync(System.Guid instanceId, string currentToken, object userState);
        
        /// <summary>
        /// Takes the monitor id first and the device id second. Both are Guid, so swapping them
        /// still compiles.
        /// </summary>
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId, object userState);

        /// <summary>
        /// Returns IChange objects for the given changesFrom time. The void forms report through
        /// QueryChangesCompleted, whose handler takes IQueryChangesCompletedEventArgs.
        /// </summary>
        IChange[] QueryChanges(string token, System.DateTime changesFrom);
        
        void QueryChangesAsync(string token, System.DateTime changesFrom);
        
        void QueryChangesAsync(string token, System.DateTime changesFrom, object userState);

        /// <summary>
        /// Looks up one recorder by Guid. QueryRecorderInfoCompleted's handler takes
        /// IQueryRecorderInfoCompletedEventArgs for the void forms.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
        
        void QueryRecorderInfoAsync(string token, System.Guid recorderId);
        
        void QueryRecorderInfoAsync(string token, System.Guid recorderId, object userState);
        
        /// <summary>
        /// Returns a SetCustomSettingResultType, and ISetCustomSettingDataGlobalCompletedEventArgs
        /// exposes a Result of the same type. The blocking and void forms all take forceOverride as
        /// a plain bool.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        
        void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        
        void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState);

        /// <summary>
        /// Has the same parameters and result type as SetCustomSettingDataGlobal, and
        /// ISetCustomSettingDataUserCompletedEventArgs exposes a Result of that type too.
        /// SetCustomSettingDataUser and SetCustomSettingDataUser2 differ only by name.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);

        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);

        /// <summary>
        /// Returns SetViewGroupDataResultType from the Common.Proxy namespace, not the
        /// SetCustomSettingResultType used by the custom setting writes.
        /// </summary>
        VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, VideoOS.Shared.ServerAPI.Interface.IViewGroupData viewGroupdata);

        /// <summary>
        /// The three DateTimes come in begin, triggered, end order; all share one type, so a mix-up
        /// compiles. BookmarkUpdate takes the same list with the bookmark id in front.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState);

        void BookmarkDelete(string token, System.Guid bookmarkId);
        
        void BookmarkDeleteAsync(string token, System.Guid bookmarkId);
        
        void BookmarkDeleteAsync(string token, System.Guid bookmarkId, object userState);

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark BookmarkGet(string token, System.Guid bookmarkId);
        
        void BookmarkGetAsync(string token, System.Guid bookmarkId);
        
        void BookmarkGetAsync(string token, System.Guid bookmarkId, object userState);
        
        /// <summary>
        /// Takes a single device Guid and a live flag, whereas MarkedDataGetNewReference takes an
        /// array of device Guids.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
        
        void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live);
        
        void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live, object userState);

        /// <summary>
        /// The two blocking overloads differ only in the tail, where the longer one adds four bool
        /// flags and two filter strings. countLimit is a plain int and timeLimit an ITimeDuration.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// Four void forms cover every mix of short or long parameter list with or without
        /// userState, so a new parameter means adding it to each of them.
        /// </summary>
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);

        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState);

        /// <summary>
        /// Same filter parameters as BookmarkSearchFromBookmark, with a DateTime in place of the
        /// starting bookmark Guid. It has the same two blocking and four void overloads.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);

        void BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.Shared.ServerAPI.Interface.ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState);

        /// <summary>
        /// Same parameters as BookmarkCreate with the bookmark id added first. Both Guids then sit
        /// side by side and can be swapped without a compiler error.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState);

        /// <summary>
        /// Lists IPresetInfo for one device. The preset calls below that take both ids put the
        /// preset id before the device id; both are Guid, so the compiler does not check their
        /// order.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[] GetPresets(string token, System.Guid deviceId);
        
        void GetPresetsAsync(string token, System.Guid deviceId);
        
        void GetPresetsAsync(string token, System.Guid deviceId, object userState);

        /// <summary>
        /// Takes the device and an array of preset Guids. It returns nothing, and
        /// OrderPresetsCompleted uses plain AsyncCompletedEventArgs.
        /// </summary>
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
        
        void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids);
        
        void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState);

        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
        
        void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName);
        
        void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState);

        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
        
        void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId);
        
        void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState);

        /// <summary>
        /// Returns a Guid for a device Guid and a name string; the void forms report through
        /// CreatePresetCompleted.
        /// </summary>
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);
        
        void CreatePresetAsync(string token, System.Guid deviceId, string name);
        
        void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState);

        void DeletePreset(string token, System.Guid id, System.Guid deviceId);
        
        void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId);
        
        void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId, object userState);

        /// <summary>
        /// Takes an array of device Guids, in contrast to BookmarkGetNewReference's single device.
        /// </summary>
        IMarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live);
        
        void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live, object userState);
        
        /// <summary>
        /// The caller supplies markedDataId itself, and markedDataType is a plain int. Retention
        /// comes as a bool, a DateTime and an IRetentionOption, which Create(RetentionOption) can
        /// build from a concrete object.
        /// </summary>
        IMarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption);
        
        void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption);
        
        void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption, object userState);

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption Create(RetentionOption retentionOption);

        /// <summary>
        /// Identical parameter list to MarkedDataCreate, so the same arguments compile for either
        /// call; only the method name decides which one runs.
        /// </summary>
        IMarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption);
        
        void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption);
        
        void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption retentionOption, object userState);

        /// <summary>
        /// Takes an array of ids and returns an array of IMarkedDataResult, while MarkedDataCreate
        /// and MarkedDataUpdate each return one.
        /// </summary>
        IMarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataId);
        
        void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId);
        
        void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId, object userState);
        
        IMarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        void MarkedDataGetAsync(string token, System.Guid markedDataId);
        
        void MarkedDataGetAsync(string token, System.Guid markedDataId, object userState);
        
        /// <summary>
        /// Filters by devices, text and users plus four DateTime from/to pairs, for created, marked
        /// data, tag time and retention expiry. It also takes pageIndex, pageSize, sortOrder and
        /// sortAscending. Eight DateTime parameters in a row mean a misplaced argument still
        /// compiles.
        /// </summary>
        IMarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object userState);
        
        /// <summary>
        /// Unlike the token-based calls above, the restricted media calls take no token. The caller
        /// supplies the restrictedMediaId, the devices, a header, a description and a start and end
        /// time.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaCreate(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        void RestrictedMediaCreateAsync(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        void RestrictedMediaCreateAsync(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState);
        
        /// <summary>
        /// Returns a ReadOnlyCollection, so callers cannot add or remove entries through the
        /// returned object.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMedia> RestrictedMediaQueryAll();
        
        void RestrictedMediaQueryAllAsync();
        
        void RestrictedMediaQueryAllAsync(object asyncState);
        
        /// <summary>
        /// Changes devices through separate add and remove arrays instead of the full device list
        /// that RestrictedMediaCreate takes.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        void RestrictedMediaUpdateAsync(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        void RestrictedMediaUpdateAsync(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState);
        
        IRestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);
        
        void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId);
        
        void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId, object asyncState);

        /// <summary>
        /// Takes devices and a start time and returns IRestrictedMediaLiveResult.
        /// RestrictedMediaLiveUpdate has the same inputs and result type.
        /// </summary>
        IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart);

        void RestrictedMediaLiveModeEnterAsync(System.Guid[] devices, System.DateTime timeStart, object asyncState);

        void RestrictedMediaLiveModeEnterAsync(System.Guid[] devices, System.DateTime timeStart);

        /// <summary>
        /// Takes exactly the types, in the same order, that RestrictedMediaCreate takes. It returns
        /// the non-live IRestrictedMediaResult rather than IRestrictedMediaLiveResult.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        void RestrictedMediaLiveModeExitAsync(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncStateServer);

        void RestrictedMediaLiveModeExitAsync(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        /// <summary>
        /// Read-only collection of IRestrictedMediaLive, the live counterpart of
        /// RestrictedMediaQueryAll.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMediaLive> RestrictedMediaLiveQueryAll();

        void RestrictedMediaLiveQueryAllAsync(object asyncStateServer);

        void RestrictedMediaLiveQueryAllAsync();

        void RestrictedMediaLiveUpdateAsync(System.Guid[] devices, System.DateTime timeStart, object asyncState);

        void RestrictedMediaLiveUpdateAsync(System.Guid[] devices, System.DateTime timeStart);

        IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart);

        void RestrictedMediaLiveDeleteAsync(System.Guid[] devices, object asyncState);

        void RestrictedMediaLiveDeleteAsync(System.Guid[] devices);
        
        /// <summary>
        /// Takes only a device array, with no id or time, and returns IRestrictedMediaLiveResult
        /// like the enter and update calls.
        /// </summary>
        IRestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] devices);
    }
}

#pragma warning restore 1591
