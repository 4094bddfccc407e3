/*
 * Declares the request-reply contract of a remote server command service and a thin WCF client
 * that sends each operation over a channel. IServerCommandService lists the operations with the
 * SOAP action string that each request and reply carries. ServerCommandServiceClient is built from
 * a caller-supplied binding and endpoint address and forwards every call unchanged to
 * ClientBase.Channel, so each call becomes one message and either returns the deserialized reply
 * or throws. Most operations take a token that the client passes through without checking or
 * refreshing it. The Task-returning bookmark searches share the action of their synchronous twin,
 * and the client exposes their Bookmark[] results as IBookmark[].
 */
namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    /// <summary>
    /// The management server's server command service, with the operations that the SDK's login servers
    /// (LoginServerSvc, LoginServerOauth) and the offline cache call.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="VideoOS.Common.Proxy.Server.WCF.Net.IServerCommandService")]
    internal interface IServerCommandService
    {
        /// <summary>
        /// WCF picks the operation from the Action and ReplyAction strings, not from the method
        /// name, so both must match the service's strings exactly; if one is changed here, the
        /// service rejects the call. This operation takes no token argument, and neither do
        /// IsOnline, GetProductInfo, GetSystemLicenseInfo or any of the RestrictedMedia operations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        string GetServerVersion();

        /// <summary>
        /// The reply is a plain bool, but an unreachable or failing endpoint does not yield false:
        /// the binding throws a communication exception or a timeout before any value exists.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        bool IsOnline();

        /// <summary>
        /// Login and Logout take the same pair of values: the instance Guid and the current token
        /// string. Nothing in this contract ties a later call's token to what Login returned; the
        /// client passes whatever it is given.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        LoginInfo Login(System.Guid instanceId, string currentToken);

        /// <summary>
        /// This returns void but has a ReplyAction and no IsOneWay setting, so it is request-reply.
        /// The caller blocks until the empty reply arrives, and a server fault still comes back as
        /// an exception. The same holds for every void operation in this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        void Logout(System.Guid instanceId, string currentToken);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationResponse")]
        ConfigurationInfo GetConfiguration(string token);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        ProductInfo GetProductInfo();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        SystemLicenseInfo GetSystemLicenseInfo();

        /// <summary>
        /// Only changes from the given DateTime onward are requested. WCF's default serializer
        /// writes a DateTime together with its Kind, so a Utc value, a Local value and an
        /// Unspecified value with the same clock reading can reach the server as different
        /// instants.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesResponse")]
        Change[] QueryChanges(string token, System.DateTime changesFrom);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);

        /// <summary>
        /// Both arguments after the token are Guids, so swapping matrixMonitorId and deviceId still
        /// compiles. The server would then receive the wrong ids.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCameraResponse")]
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResponse")]
        void EventTrigger(string token, System.Guid eventId);

        /// <summary>
        /// This differs from EventTrigger only by the KeyValue array. The serializer sends a null
        /// array and an empty array as different XML, so the server can tell them apart.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadataResponse")]
        void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);

        /// <summary>
        /// The Global and User variants have the same shape and differ only by action string. Which
        /// scope is read or written depends only on the method that is called, not on any argument.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobalResponse")]
        CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResponse")]
        CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);

        /// <summary>
        /// The outcome comes back as a SetCustomSettingResultType value, so a caller has to inspect
        /// the returned value and not rely only on exceptions. forceOverride is sent exactly as
        /// given.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobalResponse")]
        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResponse")]
        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

        /// <summary>
        /// The recorder ids travel as one array in a single request, so one round trip covers all
        /// of them. The contract itself says nothing about the order of the returned RecorderInfo
        /// elements.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecordersResponse")]
        RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareResponse")]
        HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);

        /// <summary>
        /// The live flag is forwarded as given. The returned BookmarkReference is a separate data
        /// type from the string reference parameter that BookmarkCreate takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceResponse")]
        BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        void BookmarkDelete(string token, System.Guid bookmarkId);

        /// <summary>
        /// Three DateTime and three string parameters sit next to each other, and values bind by
        /// position. Passing timeTrigged before timeBegin, or header before reference, compiles and
        /// sends swapped values.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// timeLimit bounds the search in time and countLimit bounds the number of results. The
        /// opt-prefixed arguments are optional filters that are sent as given, including null.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// This Task-based method carries the same Action and ReplyAction as BookmarkSearchTime.
        /// WCF therefore treats the two as one operation with a synchronous and an asynchronous
        /// form, and the server receives an identical message whichever one is called.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// The variant with the suffix 2 has its own action string and adds four bool switches and
        /// two filter strings after the original eight parameters. A server that does not handle
        /// this action rejects the call, while the original operation keeps working.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2Response")]
        Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// This shares its action with BookmarkSearchTime2 and is paired with it in the same way
        /// BookmarkSearchTimeAsync is paired with BookmarkSearchTime.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        Bookmark BookmarkGet(string token, System.Guid bookmarkId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);

        /// <summary>
        /// The search is anchored on an existing bookmark id instead of a point in time. Apart from
        /// that anchor, the filter parameters match BookmarkSearchTime one for one.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmarkResponse")]
        Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// This is the Task form of BookmarkSearchFromBookmark and is tied to it by the identical
        /// Action and ReplyAction strings.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmarkResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);

        /// <summary>
        /// This extends BookmarkSearchFromBookmark with the same four bool switches and two filters
        /// that BookmarkSearchTime2 adds, and it uses its own action string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2Response")]
        Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// This is the asynchronous twin of BookmarkSearchFromBookmark2 and shares its action
        /// strings.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);

        /// <summary>
        /// Unlike most operations here, none of the RestrictedMedia operations has a token
        /// parameter. The caller supplies the id Guid on creation instead of receiving one.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreateResponse")]
        RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDeleteResponse")]
        RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveDeleteResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);

        /// <summary>
        /// Entering and updating live mode take only device ids and a start time. Exiting live mode
        /// takes the full set that RestrictedMediaCreate takes and returns a RestrictedMediaResult
        /// instead of a RestrictedMediaLiveResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeEnterResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeExitResponse")]
        RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveQueryAllResponse")]
        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveUpdateResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAllResponse")]
        RestrictedMedia[] RestrictedMediaQueryAll();

        /// <summary>
        /// The update lists device ids to add and device ids to remove separately instead of
        /// sending a full replacement list. The id, header, description and times are sent
        /// alongside in the same call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdateResponse")]
        RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResponse")]
        ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsResponse")]
        ViewGroupInfo[] GetViewGroups(string token);

        /// <summary>
        /// Presets are addressed per device: every preset operation below takes the device Guid,
        /// and the operations that act on a single preset take the preset's id Guid as well.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResponse")]
        PresetInfo[] GetPresets(string token, System.Guid deviceId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResponse")]
        void DeletePreset(string token, System.Guid id, System.Guid deviceId);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameResponse")]
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionResponse")]
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);

        /// <summary>
        /// This returns the new preset's Guid. DeletePreset, UpdatePresetName and
        /// UpdatePresetPosition all take a preset id of that type together with the same deviceId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResponse")]
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);

        /// <summary>
        /// The whole ordering goes as one Guid array for one device in a single request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsResponse")]
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        DeviceDisabledInfo[] GetDevicesDisabled(string token);

        /// <summary>
        /// Here instanceId is a string, while Login and Logout take it as a Guid. A caller holding
        /// a Guid therefore has to convert it, and the text it chooses is what the server receives.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationResponse")]
        void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);

        /// <summary>
        /// The time window before and the window after the given time each have their own
        /// TimeDuration and count limit. That lets the two sides of the window be bounded
        /// differently in a single call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpanResponse")]
        AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] deviceIds, System.DateTime time, TimeDuration timeBefore, int maxCountBefore, TimeDuration timeAfter, int maxCountAfter);
    }

    /// <summary>
    /// The WCF client of the server command service.
    /// </summary>
    internal class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>
    {
        /// <summary>
        /// The caller supplies the binding and address directly, so the ConfigurationName on the
        /// contract plays no part for clients built this way. ClientBase opens the channel on first
        /// use if the caller has not opened it. The caller owns the client and is expected to close
        /// it, or abort it once it has faulted.
        /// </summary>
        public ServerCommandServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public string GetServerVersion()
        {
            // Every method in this class passes its arguments unchanged to the channel proxy and
            // returns its reply. No validation, retry or caching happens here, so binding
            // timeouts, communication errors and server faults reach the caller directly.
            return base.Channel.GetServerVersion();
        }

        public bool IsOnline()
        {
            // A false result only comes from a successful reply. Failure to reach the server
            // surfaces as an exception from this line.
            return base.Channel.IsOnline();
        }

        public LoginInfo Login(System.Guid instanceId, string currentToken)
        {
            // The LoginInfo is returned exactly as deserialized. This client does not store it or
            // use it in any later call.
            return base.Channel.Login(instanceId, currentToken);
        }

        public void Logout(System.Guid instanceId, string currentToken)
        {
            // Although the method returns nothing, the call blocks until the service's empty reply
            // arrives or the binding's send timeout expires.
            base.Channel.Logout(instanceId, currentToken);
        }

        public ConfigurationInfo GetConfiguration(string token)
        {
            return base.Channel.GetConfiguration(token);
        }

        public ProductInfo GetProductInfo()
        {
            return base.Channel.GetProductInfo();
        }

        public SystemLicenseInfo GetSystemLicenseInfo()
        {
            return base.Channel.GetSystemLicenseInfo();
        }

        public Change[] QueryChanges(string token, System.DateTime changesFrom)
        {
            // changesFrom is forwarded with its DateTime Kind intact, so the caller decides
            // whether the value is sent as UTC or as local time.
            return base.Channel.QueryChanges(token, changesFrom);
        }

        public RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId)
        {
            return base.Channel.QueryRecorderInfo(token, recorderId);
        }

        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId)
        {
            base.Channel.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId);
        }

        public void EventTrigger(string token, System.Guid eventId)
        {
            base.Channel.EventTrigger(token, eventId);
        }

        public void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata)
        {
            // The metadata array is forwarded without copying or filtering, so a null array is
            // sent as null.
            base.Channel.EventTriggerWithMetadata(token, eventId, metadata);
        }

        public CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId)
        {
            return base.Channel.GetCustomSettingDataGlobal(token, customSettingId);
        }

        public CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId)
        {
            return base.Channel.GetCustomSettingDataUser(token, customSettingId);
        }

        public VideoOS.Platform.SDK.Interface.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            // The returned result value is the only sign of whether the write was accepted.
            // forceOverride is not interpreted on this side.
            return base.Channel.SetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride);
        }

        public VideoOS.Platform.SDK.Interface.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return base.Channel.SetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride);
        }

        public RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds)
        {
            // A null or empty recorderIds array is sent as it is, and the reply array is returned
            // without reordering.
            return base.Channel.GetConfigurationRecorders(token, recorderIds);
        }

        public HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds)
        {
            return base.Channel.GetConfigurationHardware(token, hardwareIds);
        }

        public BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live)
        {
            return base.Channel.BookmarkGetNewReference(token, deviceId, live);
        }

        public void BookmarkDelete(string token, System.Guid bookmarkId)
        {
            base.Channel.BookmarkDelete(token, bookmarkId);
        }

        public Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // The arguments are forwarded in declaration order. For example, calling this with
            // timeEnd in the timeBegin position reaches the server as a bookmark that begins at
            // the end time.
            return base.Channel.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        public Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return base.Channel.BookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        /// <summary>
        /// The channel yields Task&lt;Bookmark[]&gt; and this method returns
        /// Task&lt;IBookmark[]&gt;. After the await, the Bookmark[] converts to IBookmark[] through
        /// array covariance, so no new array is created. Writing a different IBookmark
        /// implementation into the returned array therefore throws ArrayTypeMismatchException, and
        /// a null reply stays null.
        /// </summary>
        public async System.Threading.Tasks.Task<VideoOS.Platform.SDK.Interface.IBookmark[]> BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // The await carries no ConfigureAwait call, so the rest of this method resumes on the
            // caller's synchronization context if one exists. Exceptions from the call surface
            // when the caller awaits this Task.
            return await base.Channel.BookmarkSearchTimeAsync(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        public Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // The four adjacent bools bind by position in the order header, description, reference
            // and user. Swapping any two compiles and changes which fields the server searches.
            return base.Channel.BookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        public async System.Threading.Tasks.Task<VideoOS.Platform.SDK.Interface.IBookmark[]> BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // The same covariant conversion as in BookmarkSearchTimeAsync applies: the Bookmark[]
            // instance is returned typed as IBookmark[].
            return await base.Channel.BookmarkSearchTime2Async(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        public Bookmark BookmarkGet(string token, System.Guid bookmarkId)
        {
            // The bookmark is fetched by id alone. Whatever the service returns, including null,
            // reaches the caller unchanged.
            return base.Channel.BookmarkGet(token, bookmarkId);
        }

        public Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // bookmarkId comes before deviceId, and both are Guids, so swapped arguments compile.
            // The server would then receive the device id as the bookmark to update.
            return base.Channel.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }

        public Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return base.Channel.BookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        public async System.Threading.Tasks.Task<VideoOS.Platform.SDK.Interface.IBookmark[]> BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            // This completes with the same Bookmark[] instance the channel produced, exposed as
            // IBookmark[].
            return await base.Channel.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }

        public Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return base.Channel.BookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        public async System.Threading.Tasks.Task<VideoOS.Platform.SDK.Interface.IBookmark[]> BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // The 14 arguments are forwarded positionally exactly as in
            // BookmarkSearchFromBookmark2. Only the result typing differs: the Bookmark[] is
            // exposed as IBookmark[].
            return await base.Channel.BookmarkSearchFromBookmark2Async(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        public RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            // No token is sent here. The id, device ids, texts and times go to the server as
            // given, and the server's RestrictedMediaResult is returned.
            return base.Channel.RestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd);
        }

        public RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId)
        {
            return base.Channel.RestrictedMediaDelete(restrictedMediaId);
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds)
        {
            // A single Guid array names every device affected, so one call covers them all.
            return base.Channel.RestrictedMediaLiveDelete(deviceIds);
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            return base.Channel.RestrictedMediaLiveModeEnter(deviceIds, timeStart);
        }

        public RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            // The return type is RestrictedMediaResult, not RestrictedMediaLiveResult, even though
            // this is one of the live-mode operations.
            return base.Channel.RestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd);
        }

        public RestrictedMediaLive[] RestrictedMediaLiveQueryAll()
        {
            // The server's full list is returned in one array. No paging or filter is applied on
            // this side.
            return base.Channel.RestrictedMediaLiveQueryAll();
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            return base.Channel.RestrictedMediaLiveUpdate(deviceIds, timeStart);
        }

        public RestrictedMedia[] RestrictedMediaQueryAll()
        {
            return base.Channel.RestrictedMediaQueryAll();
        }

        public RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            // The add list and the remove list are sent as separate arrays. Passing the same Guid
            // in both is not checked here.
            return base.Channel.RestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd);
        }

        public ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId)
        {
            // The view group is requested by id with the caller's token, and the ViewGroupInternal
            // is returned as deserialized.
            return base.Channel.GetViewGroupData(token, viewGroupId);
        }

        public ViewGroupInfo[] GetViewGroups(string token)
        {
            return base.Channel.GetViewGroups(token);
        }

        public PresetInfo[] GetPresets(string token, System.Guid deviceId)
        {
            // Only the presets of the given device are requested, and the array is returned as
            // received.
            return base.Channel.GetPresets(token, deviceId);
        }

        public void DeletePreset(string token, System.Guid id, System.Guid deviceId)
        {
            // The preset id comes before deviceId, and both are Guids, so the compiler does not
            // catch swapped arguments.
            base.Channel.DeletePreset(token, id, deviceId);
        }

        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName)
        {
            // newName is sent as given. This client does not check it for null, emptiness or
            // duplicates.
            base.Channel.UpdatePresetName(token, id, deviceId, newName);
        }

        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId)
        {
            // No position values travel with this call, only the preset id and device id.
            base.Channel.UpdatePresetPosition(token, id, deviceId);
        }

        public System.Guid CreatePreset(string token, System.Guid deviceId, string name)
        {
            // The Guid returned here is the value the other preset methods expect as their id
            // argument for this device.
            return base.Channel.CreatePreset(token, deviceId, name);
        }

        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids)
        {
            // The ids array is forwarded in the caller's order. That order is the only ordering
            // information the server receives.
            base.Channel.OrderPresets(token, deviceId, ids);
        }

        public DeviceDisabledInfo[] GetDevicesDisabled(string token)
        {
            // The caller's token is the only argument, and the server's array is returned as it
            // is.
            return base.Channel.GetDevicesDisabled(token);
        }

        public void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName)
        {
            // All four descriptive strings and the string instanceId are forwarded without
            // formatting or validation.
            base.Channel.RegisterIntegration(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }

        public AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] deviceIds, System.DateTime time, TimeDuration timeBefore, int maxCountBefore, TimeDuration timeAfter, int maxCountAfter)
        {
            // timeBefore/maxCountBefore and timeAfter/maxCountAfter have the same types, so
            // swapping the before and after pair compiles silently and sends the limits to the
            // wrong side of the given time.
            return base.Channel.AlertsGetAroundWithSpan(token, deviceIds, time, timeBefore, maxCountBefore, timeAfter, maxCountAfter);
        }
    }
}
