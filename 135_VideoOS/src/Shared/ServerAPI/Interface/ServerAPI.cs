#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.Interface
{
    using System;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using VideoOS.Common.Proxy.Server.WCF;

    /// <summary>
    /// Each delegate here types one Completed event of IServerService, and its args parameter
    /// carries the outcome. Operations that return nothing use the plain
    /// System.ComponentModel.AsyncCompletedEventArgs, and most others use an args interface named
    /// after the operation. Changing an args type here breaks every handler attached to that event.
    /// </summary>
    public delegate void CheckSmartClientVersionCompletedEventHandler(object sender, ICheckSmartClientVersionCompletedEventArgs e);
    /// <summary>
    /// EventTrigger returns void, so its handler gets only the standard AsyncCompletedEventArgs.
    /// Failure or cancellation shows up only through that class's Error and Cancelled properties.
    /// </summary>
    public delegate void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void GetClientProfileCompletedEventHandler(object sender, IGetClientProfileCompletedEventArgs e);
    public delegate void GetConfigurationCompletedEventHandler(object sender, IGetConfigurationCompletedEventArgs e);
    public delegate void GetCustomSettingDataGlobalCompletedEventHandler(object sender, IGetCustomSettingDataGlobalCompletedEventArgs e);
    public delegate void GetCustomSettingDataUserCompletedEventHandler(object sender, IGetCustomSettingDataUserCompletedEventArgs e);
    public delegate void GetProductInfoCompletedEventHandler(object sender, IGetProductInfoCompletedEventArgs e);
    public delegate void GetServerVersionCompletedEventHandler(object sender, IGetServerVersionCompletedEventArgs e);
    public delegate void GetSmartClientVersionCompletedEventHandler(object sender, IGetSmartClientVersionCompletedEventArgs e);
    public delegate void GetSystemLicenseInfoCompletedEventHandler(object sender, IGetSystemLicenseInfoCompletedEventArgs e);
    public delegate void GetUserInfoCompletedEventHandler(object sender, IGetUserInfoCompletedEventArgs e);
    public delegate void GetVersionCompletedEventHandler(object sender, IGetVersionCompletedEventArgs e);
    /// <summary>
    /// This handler takes the general ICompletedEventArgs rather than an args interface named after
    /// the operation, unlike its neighbours.
    /// </summary>
    public delegate void GetVmoServicesListCompletedEventHandler(object sender, ICompletedEventArgs e);
    public delegate void LoginCompletedEventHandler(object sender, ILoginCompletedEventArgs e);
    public delegate void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void QueryChangesCompletedEventHandler(object sender, IQueryChangesCompletedEventArgs e);
    public delegate void QueryRecorderInfoCompletedEventHandler(object sender, IQueryRecorderInfoCompletedEventArgs e);
    public delegate void BookmarkCreateCompletedEventHandler(object sender, IBookmarkCreateCompletedEventArgs e);
    public delegate void BookmarkUpdateCompletedEventHandler(object sender, IBookmarkUpdateCompletedEventArgs e);
    public delegate void BookmarkSearchTimeCompletedEventHandler(object sender, IBookmarkSearchTimeCompletedEventArgs e);
    public delegate void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, IBookmarkSearchFromBookmarkCompletedEventArgs e);
    public delegate void BookmarkGetNewReferenceCompletedEventHandler(object sender, IBookmarkGetNewReferenceCompletedEventArgs e);
    /// <summary>
    /// BookmarkDelete, OrderPresets and DeletePreset also return void, so like EventTrigger their
    /// handlers read only Error, Cancelled and UserState.
    /// </summary>
    public delegate void BookmarkDeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void BookmarkGetCompletedEventHandler(object sender, IBookmarkGetCompletedEventArgs e);
    public delegate void MarkedDataGetNewReferenceCompletedEventHandler(object sender, IMarkedDataGetNewReferenceCompletedEventArgs e);
    public delegate void MarkedDataCreateCompletedEventHandler(object sender, IMarkedDataCreateCompletedEventArgs e);
    public delegate void MarkedDataUpdateCompletedEventHandler(object sender, IMarkedDataUpdateCompletedEventArgs e);
    public delegate void MarkedDataDeleteCompletedEventHandler(object sender, IMarkedDataDeleteCompletedEventArgs e);
    public delegate void MarkedDataGetCompletedEventHandler(object sender, IMarkedDataGetCompletedEventArgs e);
    public delegate void MarkedDataSearchCompletedEventHandler(object sender, IMarkedDataSearchCompletedEventArgs e);
    public delegate void RestrictedMediaCreateCompletedEventHandler(object sender, IRestrictedMediaCreateCompletedEventArgs e);
    public delegate void RestrictedMediaQueryAllCompletedEventHandler(object sender, IRestrictedMediaQueryAllCompletedEventArgs e);
    public delegate void RestrictedMediaUpdateCompletedEventHandler(object sender, IRestrictedMediaUpdateCompletedEventArgs e);
    public delegate void RestrictedMediaDeleteCompletedEventHandler(object sender, IRestrictedMediaDeleteCompletedEventArgs e);
    public delegate void RestrictedMediaLiveModeEnterCompletedEventHandler(object sender, IRestrictedMediaLiveModeEnterCompletedEventArgs e);
    public delegate void RestrictedMediaLiveModeExitCompletedEventHandler(object sender, IRestrictedMediaLiveModeExitCompletedEventArgs e);
    public delegate void RestrictedMediaLiveQueryAllCompletedEventHandler(object sender, IRestrictedMediaLiveQueryAllCompletedEventArgs e);
    public delegate void RestrictedMediaLiveUpdateCompletedEventHandler(object sender, IRestrictedMediaLiveUpdateCompletedEventArgs e);
    public delegate void RestrictedMediaLiveDeleteCompletedEventHandler(object sender, IRestrictedMediaLiveDeleteCompletedEventArgs e);
    public delegate void GetPresetsCompletedEventHandler(object sender, IGetPresetsCompletedEventArgs e);
    public delegate void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    public delegate void CreatePresetCompletedEventHandler(object sender, ICreatePresetCompletedEventArgs e);
    public delegate void DeletePresetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// These four interfaces declare no members, so a handler receiving one can read nothing from
    /// it through the interface alone. Here they serve as the args types of the QueryAll and Update
    /// delegates for restricted media and live restricted media.
    /// </summary>
    public interface IRestrictedMediaLiveQueryAllCompletedEventArgs
    {
    }
    public interface IRestrictedMediaLiveUpdateCompletedEventArgs
    {
    }
    public interface IRestrictedMediaQueryAllCompletedEventArgs
    {
    }
    public interface IRestrictedMediaUpdateCompletedEventArgs
    {
    }

    /// <summary>
    /// The members carry C#'s implicit numbering: Camera is 0, Microphone is 1 and Speaker is 2.
    /// Inserting a member before Speaker would move it from 2 to 3, which matters wherever the
    /// numeric value is stored or exchanged. The BookmarkSearch methods take an array of these
    /// values as a device-type filter.
    /// </summary>
    public enum MediaDeviceType
    {

        Camera,

        Microphone,

        Speaker,
    }

    /// <summary>
    /// The contract extends IDisposable, so whoever creates an implementation is responsible for
    /// disposing it once no more calls will be made through it.
    /// </summary>
    public interface IServerService : System.IDisposable
    {

        /// <summary>
        /// The three Create overloads turn concrete values into the interface forms other members
        /// accept. ICustomSettingData goes to SetCustomSettingDataGlobal and
        /// SetCustomSettingDataUser, IKeyValue[] goes to EventTriggerWithMetadata, and
        /// IRetentionOption goes to MarkedDataCreate and MarkedDataUpdate. These overloads are the
        /// way to build such arguments from plain data.
        /// </summary>
        ICustomSettingData Create(CustomSettingData customSetting);

        IKeyValue[] Create(KeyValue[] metadata);

        IRetentionOption Create(RetentionOption retentionOption);

        /// <summary>
        /// The address is a settable property rather than a constructor argument, so one instance
        /// is not bound to one endpoint for its lifetime.
        /// </summary>
        System.Uri Url
        {
            get;
            set;
        }

        /// <summary>
        /// Under the event-based asynchronous pattern these members follow, an XxxAsync call
        /// reports its result through XxxCompleted. A handler must therefore be attached before the
        /// Async call starts, or an early completion is not observed.
        /// </summary>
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


        event GetSystemLicenseInfoCompletedEventHandler GetSystemLicenseInfoCompleted;

        event GetUserInfoCompletedEventHandler GetUserInfoCompleted;

        event GetVersionCompletedEventHandler GetVersionCompleted;

        event GetVmoServicesListCompletedEventHandler GetVmoServicesListCompleted;

        /// <summary>
        /// LoginCompleted delivers ILoginCompletedEventArgs, the async counterpart of the
        /// ILoginInfo returned by the blocking Login.
        /// </summary>
        event LoginCompletedEventHandler LoginCompleted;

        event LogoutCompletedEventHandler LogoutCompleted;

        event MatrixMonitorActivateCameraCompletedEventHandler MatrixMonitorActivateCameraCompleted;

        event QueryChangesCompletedEventHandler QueryChangesCompleted;

        event QueryRecorderInfoCompletedEventHandler QueryRecorderInfoCompleted;


        event SetCustomSettingDataGlobalCompletedEventHandler SetCustomSettingDataGlobalCompleted;

        event SetCustomSettingDataUserCompletedEventHandler SetCustomSettingDataUserCompleted;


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
        /// The caller sends its own version as integer major and minor plus a string revision, and
        /// gets back an ISmartClientVersion. Because revision is a string, it does not order
        /// numerically the way Major and Minor do.
        /// </summary>
        ISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        void CheckSmartClientVersionAsync(int major, int minor, string revision);
        /// <summary>
        /// The userState overload hands the caller's object back in the completed args, so a single
        /// handler can tell apart several concurrent calls. The shorter overload gives no such tag.
        /// </summary>
        void CheckSmartClientVersionAsync(int major, int minor, string revision, object userState);


        /// <summary>
        /// IsOnline has no token, no Async form and no Completed event, so a call blocks the
        /// calling thread until it returns.
        /// </summary>
        bool IsOnline();

        /// <summary>
        /// Nothing is returned, so on the blocking path success is only the absence of an
        /// exception.
        /// </summary>
        void EventTrigger(string token, System.Guid eventId);

        void EventTriggerAsync(string token, System.Guid eventId);
        void EventTriggerAsync(string token, System.Guid eventId, object userState);

        /// <summary>
        /// The metadata array can be built from plain KeyValue objects through Create(KeyValue[]).
        /// </summary>
        void EventTriggerWithMetadata(string token, System.Guid eventId, IKeyValue[] metadata);

        void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata);
        void EventTriggerWithMetadataAsync(string token, System.Guid eventId, IKeyValue[] metadata, object userState);

        /// <summary>
        /// GetClientProfile, GetClientProfile2 and GetClientProfile3 share one parameter list and
        /// one return type, so switching between them needs no other code change. None of them has
        /// an Async form, so all three block.
        /// </summary>
        IClientProfile GetClientProfile(string token, bool withSetting);

        IClientProfile GetClientProfile2(string token, bool withSetting);

        IClientProfile GetClientProfile3(string token, bool withSetting);

        /// <summary>
        /// The returned IConfigurationInfo is also available without blocking through
        /// GetConfigurationAsync and GetConfigurationCompleted.
        /// </summary>
        IConfigurationInfo GetConfiguration(string token);

        void GetConfigurationAsync(string token);
        void GetConfigurationAsync(string token, object userState);


        /// <summary>
        /// Custom settings are keyed by a Guid and read from one of two scopes. The Global form has
        /// Async overloads. The User forms, GetCustomSettingDataUser and GetCustomSettingDataUser2,
        /// are blocking here even though a GetCustomSettingDataUserCompleted event is declared.
        /// </summary>
        ICustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId);

        void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId);
        void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, object userState);

        ICustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId);

        ICustomSetting GetCustomSettingDataUser2(string token, System.Guid customSettingId);


        /// <summary>
        /// GetProductInfo, GetServerVersion, GetSmartClientVersion, GetSystemLicenseInfo and
        /// GetVersion take no token, so a caller needs none to invoke them.
        /// </summary>
        IProductInfo GetProductInfo();

        void GetProductInfoAsync();
        void GetProductInfoAsync(object userState);

        /// <summary>
        /// The server version comes back as a string here and as an int from GetVersion. The two
        /// are separate values and cannot be used interchangeably.
        /// </summary>
        string GetServerVersion();

        void GetServerVersionAsync();
        void GetServerVersionAsync(object userState);


        ISmartClientVersion GetSmartClientVersion();
        void GetSmartClientVersionAsync();
        void GetSmartClientVersionAsync(object userState);

        ISystemLicenseInfo GetSystemLicenseInfo();

        void GetSystemLicenseInfoAsync();
        void GetSystemLicenseInfoAsync(object userState);

        /// <summary>
        /// IUserInfo is resolved from the nested ServerAPI namespace below this one, which is why
        /// the return type is written out in full.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo GetUserInfo(string token);

        void GetUserInfoAsync(string token);
        void GetUserInfoAsync(string token, object userState);



        int GetVersion();

        void GetVersionAsync();
        void GetVersionAsync(object userState);



        /// <summary>
        /// GetViewGroups lists summaries, and GetViewGroupData fetches one group by the same kind
        /// of Guid that SetViewGroupData later writes to. None of the three view-group calls has an
        /// Async form.
        /// </summary>
        IViewGroup GetViewGroupData(string token, System.Guid viewGroupId);
        IViewGroupInfo[] GetViewGroups(string token);

        /// <summary>
        /// Unlike the token, which is passed on each call, this value is held as state on the
        /// service object, so it persists across calls made through the same instance.
        /// </summary>
        string DualAuthorizationId
        {
            get;
            set;
        }

        /// <summary>
        /// Authorize takes a user name and an AuthorizationActionType and returns a string. It has
        /// no Async form.
        /// </summary>
        string Authorize(string userDomainName, AuthorizationActionType type);
     
        /// <summary>
        /// Login and Logout take the same pair of instanceId and currentToken, so a caller has to
        /// keep both from login until logout.
        /// </summary>
        ILoginInfo Login(System.Guid instanceId, string currentToken);

        void LoginAsync(System.Guid instanceId, string currentToken);
        void LoginAsync(System.Guid instanceId, string currentToken, object userState);


        /// <summary>
        /// The plugin array uses the proxy type from VideoOS.Common.Proxy.Server.WCF directly
        /// rather than an interface, so callers depend on that namespace. It is imported at the top
        /// of the file.
        /// </summary>
        void RegisterPluginIntegrations(string token, VideoOS.Common.Proxy.Server.WCF.PluginIntegration[] plugins);

        void Logout(System.Guid instanceId, string currentToken);

        void LogoutAsync(System.Guid instanceId, string currentToken);
        void LogoutAsync(System.Guid instanceId, string currentToken, object userState);


        /// <summary>
        /// Both targets are Guids, so passing the device id and the monitor id in swapped order
        /// still compiles. Only the parameter order tells them apart.
        /// </summary>
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);

        void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId, object userState);

        /// <summary>
        /// The result is an array of IChange for the given starting time. The Async overloads
        /// deliver it through IQueryChangesCompletedEventArgs.
        /// </summary>
        IChange[] QueryChanges(string token, System.DateTime changesFrom);

        void QueryChangesAsync(string token, System.DateTime changesFrom);
        void QueryChangesAsync(string token, System.DateTime changesFrom, object userState);

        /// <summary>
        /// The recorder is addressed by its Guid, and the result is an IRecorderInfo.
        /// </summary>
        IRecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);

        void QueryRecorderInfoAsync(string token, System.Guid recorderId);
        void QueryRecorderInfoAsync(string token, System.Guid recorderId, object userState);


        /// <summary>
        /// forceOverride is passed with every write, and the outcome comes back as a
        /// SetCustomSettingResultType. That is also the type
        /// ISetCustomSettingDataGlobalCompletedEventArgs exposes as Result.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);

        void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);
        void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState);

        /// <summary>
        /// SetCustomSettingDataUser and SetCustomSettingDataUser2 share one signature and have no
        /// Async form, unlike the Global setter.
        /// </summary>
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);

        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride);

        VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, IViewGroupData viewGroupdata);

        /// <summary>
        /// The three DateTime parameters (timeBegin, timeTrigged, timeEnd) have the same type, so
        /// the order in which they are passed is not checked and a misordered call compiles. The
        /// call returns the created IBookmark.
        /// </summary>
        IBookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);

        void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState);

        /// <summary>
        /// BookmarkDelete returns nothing, while BookmarkGet returns one IBookmark for the same
        /// kind of id.
        /// </summary>
        void BookmarkDelete(string token, System.Guid bookmarkId);

        void BookmarkDeleteAsync(string token, System.Guid bookmarkId);
        void BookmarkDeleteAsync(string token, System.Guid bookmarkId, object userState);

        IBookmark BookmarkGet(string token, System.Guid bookmarkId);

        void BookmarkGetAsync(string token, System.Guid bookmarkId);
        void BookmarkGetAsync(string token, System.Guid bookmarkId, object userState);

        /// <summary>
        /// A reference is requested per device, with a live flag. The result is an
        /// IBookmarkReference, which is a separate type from IBookmark.
        /// </summary>
        IBookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);

        void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live);
        void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live, object userState);

        /// <summary>
        /// Searches anchored on an existing bookmark id, bounded by both an ITimeDuration and a
        /// count. The longer overload adds four booleans selecting which fields optSearchStr is
        /// matched against, plus separate header and description filters. The shorter overload has
        /// no such switches.
        /// </summary>
        IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        IBookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// There are four Async overloads: with or without the field switches, each with or without
        /// userState. Argument counts must match one of them exactly.
        /// </summary>
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);
        void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState);

        /// <summary>
        /// Same filters and overload set as BookmarkSearchFromBookmark, but anchored on a DateTime
        /// instead of a bookmark id.
        /// </summary>
        IBookmark[] BookmarkSearchTime(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        IBookmark[] BookmarkSearchTime(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        void BookmarkSearchTimeAsync(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        void BookmarkSearchTimeAsync(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        void BookmarkSearchTimeAsync(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState);
        void BookmarkSearchTimeAsync(string token, System.DateTime time, ITimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState);

        /// <summary>
        /// The update takes every field BookmarkCreate takes plus the bookmark id in front, so all
        /// nine values are supplied on each call.
        /// </summary>
        IBookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);

        void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);

        void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState);

        /// <summary>
        /// Presets are listed per device as IPresetInfo[]. OrderPresets takes that device and an
        /// array of preset ids.
        /// </summary>
        IPresetInfo[] GetPresets(string token, System.Guid deviceId);

        void GetPresetsAsync(string token, System.Guid deviceId);
        void GetPresetsAsync(string token, System.Guid deviceId, object userState);

        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);

        void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids);
        void OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids, object userState);

        /// <summary>
        /// Here the preset id comes before deviceId, while OrderPresets and CreatePreset take
        /// deviceId first. Both ids are Guids, so mixing up the order compiles.
        /// </summary>
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);

        void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName);
        void UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName, object userState);

        /// <summary>
        /// UpdatePresetPosition takes only the preset id and device id, with no position values.
        /// </summary>
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);

        void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId);
        void UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId, object userState);
        /// <summary>
        /// The Guid returned here is the kind of id that UpdatePresetName, UpdatePresetPosition,
        /// DeletePreset and OrderPresets take.
        /// </summary>
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);

        void CreatePresetAsync(string token, System.Guid deviceId, string name);
        void CreatePresetAsync(string token, System.Guid deviceId, string name, object userState);

        void DeletePreset(string token, System.Guid id, System.Guid deviceId);

        void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId);
        void DeletePresetAsync(string token, System.Guid id, System.Guid deviceId, object userState);

        /// <summary>
        /// The parameter is named in the singular but is an array, so one call covers several
        /// devices.
        /// </summary>
        IMarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);

        void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live);
        void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live, object userState);

        /// <summary>
        /// The caller supplies markedDataId rather than receiving one. markedDataType is a plain
        /// int, not an enum. retentionExpire is a non-nullable DateTime, so a value must be passed
        /// even when useRetention is false. retentionOption can be built with
        /// Create(RetentionOption).
        /// </summary>
        IMarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption);

        void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption);
        void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption, object userState);

        /// <summary>
        /// Update has exactly the same parameters as Create, so every field is sent again on each
        /// update.
        /// </summary>
        IMarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption);

        void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption);
        void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header,
                                                string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, IRetentionOption retentionOption, object userState);

        /// <summary>
        /// Deletion is batched: the call takes an array of ids and returns an array of
        /// IMarkedDataResult.
        /// </summary>
        IMarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataId);

        void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId);
        void MarkedDataDeleteAsync(string token, System.Guid[] markedDataId, object userState);

        IMarkedData MarkedDataGet(string token, System.Guid markedDataId);

        void MarkedDataGetAsync(string token, System.Guid markedDataId);
        void MarkedDataGetAsync(string token, System.Guid markedDataId, object userState);

        /// <summary>
        /// Each time filter is a from/to pair of non-nullable DateTime values, so all eight bounds
        /// must be given. Results are paged by pageIndex and pageSize and ordered by sortOrder
        /// together with sortAscending.
        /// </summary>
        IMarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime,
                                            System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo,
                                            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);

        void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime,
                                            System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo,
                                            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime,
                                            System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo,
                                            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object userState);

        /// <summary>
        /// The restricted-media calls take no token. The caller supplies the restrictedMediaId, and
        /// the Async overloads name their state parameter asyncState rather than userState.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaCreate(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        void RestrictedMediaCreateAsync(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        void RestrictedMediaCreateAsync(System.Guid restrictedMediaId, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncState);

        /// <summary>
        /// The result is a ReadOnlyCollection, so callers cannot add to or remove from it. The
        /// async path reports through the memberless IRestrictedMediaQueryAllCompletedEventArgs.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMedia> RestrictedMediaQueryAll();

        void RestrictedMediaQueryAllAsync();
        void RestrictedMediaQueryAllAsync(object asyncState);

        /// <summary>
        /// Devices are changed by delta: devicesToAdd and devicesToRemove, rather than the full
        /// deviceIds list that RestrictedMediaCreate takes.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart,
                                                            System.DateTime timeEnd);

        void RestrictedMediaUpdateAsync(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        void RestrictedMediaUpdateAsync(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd,
                                            object asyncState);

        IRestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);

        void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId);
        void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId, object asyncState);

        /// <summary>
        /// Live mode starts from a device array and a start time only. Note that the overload with
        /// asyncState is declared before the one without it here.
        /// </summary>
        IRestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart);

        void RestrictedMediaLiveModeEnterAsync(System.Guid[] devices, System.DateTime timeStart, object asyncState);
        void RestrictedMediaLiveModeEnterAsync(System.Guid[] devices, System.DateTime timeStart);

        /// <summary>
        /// Exit takes a header, description and end time that Enter does not, and it returns
        /// IRestrictedMediaResult, the same type as RestrictedMediaCreate, rather than the live
        /// result type.
        /// </summary>
        IRestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        void RestrictedMediaLiveModeExitAsync(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object asyncStateServer);

        void RestrictedMediaLiveModeExitAsync(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        /// <summary>
        /// Like RestrictedMediaQueryAll, this returns a read-only collection, here of
        /// IRestrictedMediaLive.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMediaLive> RestrictedMediaLiveQueryAll();

        void RestrictedMediaLiveQueryAllAsync(object asyncStateServer);

        void RestrictedMediaLiveQueryAllAsync();

        /// <summary>
        /// LiveUpdate has the same parameter shape as RestrictedMediaLiveModeEnter: a device array
        /// and a start time.
        /// </summary>
        void RestrictedMediaLiveUpdateAsync(System.Guid[] devices, System.DateTime timeStart, object asyncState);

        void RestrictedMediaLiveUpdateAsync(System.Guid[] devices, System.DateTime timeStart);

        IRestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart);

        /// <summary>
        /// LiveDelete is addressed only by the device array, with no restriction id.
        /// </summary>
        void RestrictedMediaLiveDeleteAsync(System.Guid[] devices, object asyncState);

        void RestrictedMediaLiveDeleteAsync(System.Guid[] devices);

        IRestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] devices);

    }

    /// <summary>
    /// The property names are lower-case, unlike the rest of this file. uri is an array of strings,
    /// and endpoints holds IServiceEndpoint entries that each carry a single uri string.
    /// </summary>
    public interface IServiceInfo
    {

        string description
        {
            get;
            set;
        }

        bool enabled
        {
            get;
            set;
        }

        System.Guid instance
        {
            get;
            set;
        }

        string name
        {
            get;
            set;
        }

        bool trusted
        {
            get;
            set;
        }

        System.Guid type
        {
            get;
            set;
        }

        string[] uri
        {
            get;
            set;
        }

        IServiceEndpoint[] endpoints
        {
            get;
            set;
        }

    }

    /// <summary>
    /// The authentication scheme is held as free text in a string, not as an enum.
    /// </summary>
    public interface IServiceEndpoint
    {

        string authentication
        {
            get;
            set;
        }

        string description
        {
            get;
            set;
        }

        string name
        {
            get;
            set;
        }

        string uri
        {
            get;
            set;
        }

    }

    /// <summary>
    /// The interface is internal, so only this assembly can use it, although IServiceInfo, which it
    /// returns, is public. GetServiceData takes a Guid of the same type as IServiceInfo.instance
    /// and returns a string.
    /// </summary>
    internal interface IServiceRegistration : System.IDisposable
    {

        System.Uri Url
        {
            get;
            set;
        }

        string GetServiceData(System.Guid instance);

        IServiceInfo[] GetServices();

    }

    /// <summary>
    /// Pairs a device Guid with an integer ErrorCode and a text Message.
    /// </summary>
    public interface IWarningDevice
    {

        System.Guid DeviceId
        {
            get;
            set;
        }

        int ErrorCode
        {
            get;
            set;
        }

        string Message
        {
            get;
            set;
        }

    }

    /// <summary>
    /// ISmartClientVersion is the shape returned by both CheckSmartClientVersion and
    /// GetSmartClientVersion. Major, Minor and Revision mirror the parameters of
    /// CheckSmartClientVersion, and Beta is a separate integer.
    /// </summary>
    public interface ISmartClientVersion
    {

        int Major
        {
            get;
            set;
        }

        int Minor
        {
            get;
            set;
        }

        string Revision
        {
            get;
            set;
        }

        int Beta
        {
            get;
            set;
        }

        /// <summary>
        /// ForceUpgrade is a flag alongside UpgradeInfo, which holds the details in an
        /// IUpgradeInfo.
        /// </summary>
        bool ForceUpgrade
        {
            get;
            set;
        }

        string DisplayName
        {
            get;
            set;
        }

        IUpgradeInfo UpgradeInfo
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Pairs a track Guid with an Edge flag.
    /// </summary>
    public interface ITrackInfo
    {

        System.Guid TrackId
        {
            get;
            set;
        }

        bool Edge
        {
            get;
            set;
        }

    }

    public interface IGroupInfo
    {

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Groups nest through SpeakerGroups, which has the same type, so the data forms a tree and
    /// walking all speakers needs recursion. Speakers are held only as Guids, not as ISpeakerInfo
    /// objects.
    /// </summary>
    public interface ISpeakerGroupInfo : IGroupInfo
    {

        ISpeakerGroupInfo[] SpeakerGroups
        {
            get;
            set;
        }

        System.Guid[] Speakers
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Pairs an event type Guid with its name, description and EventSource.
    /// </summary>
    public interface ISystemEventTypeInfo
    {

        System.Guid EventTypeId
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        EventSource EventSource
        {
            get;
            set;
        }

    }
    /// <summary>
    /// Result is read-only, and its type matches what the blocking SetCustomSettingDataGlobal
    /// returns.
    /// </summary>
    public interface ISetCustomSettingDataGlobalCompletedEventArgs : IAsyncCompletedEventArgs
    {

        SetCustomSettingResultType Result
        {
            get;
        }

    }

    /// <summary>
    /// This is the user-scope counterpart, with the same read-only SetCustomSettingResultType
    /// Result.
    /// </summary>
    public interface ISetCustomSettingDataUserCompletedEventArgs : IAsyncCompletedEventArgs
    {

        SetCustomSettingResultType Result
        {
            get;
        }
    }

    /// <summary>
    /// ISpeakerInfo extends both IMediaDeviceInfo and IDeviceInfo and adds only the per-speaker
    /// permission set.
    /// </summary>
    public interface ISpeakerInfo : IMediaDeviceInfo , IDeviceInfo
    {

        ISpeakerSecurityInfo SpeakerSecurity
        {
            get;
            set;
        }

    }


    /// <summary>
    /// A stream has a Guid, a name and a Default flag. Nothing in this interface limits how many
    /// streams may have Default set.
    /// </summary>
    public interface IStreamInfo
    {

        System.Guid StreamId
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        bool Default
        {
            get;
            set;
        }

    }


    /// <summary>
    /// Four independent flags. One being true does not imply any other.
    /// </summary>
    public interface ISmartClientSecurityInfo
    {

        bool SmartClientLive
        {
            get;
            set;
        }

        bool SmartClientBrowse
        {
            get;
            set;
        }

        bool SmartClientSetup
        {
            get;
            set;
        }

        bool SmartClientReport
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Each permission is a separate bool. For example, BookmarkEdit can be true while BookmarkView
    /// is false, so checks must read the specific flag they need.
    /// </summary>
    public interface ISpeakerSecurityInfo
    {

        bool Live
        {
            get;
            set;
        }

        bool Browse
        {
            get;
            set;
        }

        bool Speak
        {
            get;
            set;
        }

        bool GetSequences
        {
            get;
            set;
        }

        bool ExportDatabase
        {
            get;
            set;
        }

        bool BookmarkView
        {
            get;
            set;
        }

        bool BookmarkAdd
        {
            get;
            set;
        }

        bool BookmarkEdit
        {
            get;
            set;
        }

        bool BookmarkDelete
        {
            get;
            set;
        }

        bool RetrieveEdgeRecordings
        {
            get;
            set;
        }

        bool RetentionCreate
        {
            get;
            set;
        }

        bool RetentionRemove
        {
            get;
            set;
        }

        bool RetentionView
        {
            get;
            set;
        }

        bool StartRecording
        {
            get;
            set;
        }

        bool StopRecording
        {
            get;
            set;
        }


    }

    /// <summary>
    /// License state as plain properties. Features is a string array of feature names.
    /// </summary>
    public interface ISystemLicenseInfo
    {

        bool HasLicense
        {
            get;
            set;
        }

        bool IsTrialLicense
        {
            get;
            set;
        }

        string SLC
        {
            get;
            set;
        }

        string SLCEnvironment
        {
            get;
            set;
        }

        string ProductSku
        {
            get;
            set;
        }

        /// <summary>
        /// ExpiryDate is a non-nullable DateTime and always holds some value, so Expires is the
        /// only member here that says whether an expiry applies.
        /// </summary>
        bool Expires
        {
            get;
            set;
        }

        System.DateTime ExpiryDate
        {
            get;
            set;
        }

        string[] Features
        {
            get;
            set;
        }

    }

    /// <summary>
    /// The upgrade location is held as separate Hostname, Port and Path values rather than one Uri,
    /// and a Message comes alongside it.
    /// </summary>
    public interface IUpgradeInfo
    {

        string Hostname
        {
            get;
            set;
        }

        int Port
        {
            get;
            set;
        }

        string Path
        {
            get;
            set;
        }

        string Message
        {
            get;
            set;
        }

    }

    /// <summary>
    /// TChannel is restricted to reference types. Both CallWithRetry overloads take a delegate that
    /// receives the channel as its argument, so callers act on the channel through that delegate
    /// rather than holding it themselves. The generic overload returns TResult, the delegate's
    /// result type. The manager extends IDisposable.
    /// </summary>
    public interface IWebServiceManager<TChannel> : IDisposable where TChannel : class
    {
        /// <summary>
        /// Call with retry
        /// </summary>
        TResult CallWithRetry<TResult>(Func<TChannel, TResult> call);

        /// <summary>
        /// Call with retry
        /// </summary>
        void CallWithRetry(Action<TChannel> call);

        /// <summary>
        /// Try to re-establish a connection
        /// </summary>
        void EnsureConnection();
    }
}
#pragma warning restore 1591
