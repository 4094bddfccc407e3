namespace VideoOS.WebRTC.ServerCommandService
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="IServerCommandService")]
    public interface IServerCommandService
    {
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionResponse")]
        int GetVersion();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionResponse")]
        System.Threading.Tasks.Task<int> GetVersionAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        string GetServerVersion();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        System.Threading.Tasks.Task<string> GetServerVersionAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        ProductInfo GetProductInfo();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        System.Threading.Tasks.Task<ProductInfo> GetProductInfoAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        SystemLicenseInfo GetSystemLicenseInfo();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        System.Threading.Tasks.Task<SystemLicenseInfo> GetSystemLicenseInfoAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersionResponse")]
        SmartClientVersion GetSmartClientVersion();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersionResponse")]
        System.Threading.Tasks.Task<SmartClientVersion> GetSmartClientVersionAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersionResponse")]
        SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersionResponse")]
        System.Threading.Tasks.Task<SmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        bool IsOnline();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        System.Threading.Tasks.Task<bool> IsOnlineAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        LoginInfo Login(System.Guid instanceId, string currentToken);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        System.Threading.Tasks.Task<LoginInfo> LoginAsync(System.Guid instanceId, string currentToken);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        void Logout(System.Guid instanceId, string currentToken);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        System.Threading.Tasks.Task LogoutAsync(System.Guid instanceId, string currentToken);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeResponse")]
        string Authorize(string userDomainName, AuthorizationActionType type);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeResponse")]
        System.Threading.Tasks.Task<string> AuthorizeAsync(string userDomainName, AuthorizationActionType type);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResponse")]
        UserInfo GetUserInfo(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResponse")]
        System.Threading.Tasks.Task<UserInfo> GetUserInfoAsync(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationResponse")]
        ConfigurationInfo GetConfiguration(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationResponse")]
        System.Threading.Tasks.Task<ConfigurationInfo> GetConfigurationAsync(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecordersResponse")]
        RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecordersResponse")]
        System.Threading.Tasks.Task<RecorderInfo[]> GetConfigurationRecordersAsync(string token, System.Guid[] recorderIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareResponse")]
        HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareResponse")]
        System.Threading.Tasks.Task<HardwareInfo[]> GetConfigurationHardwareAsync(string token, System.Guid[] hardwareIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        DeviceDisabledInfo[] GetDevicesDisabled(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        System.Threading.Tasks.Task<DeviceDisabledInfo[]> GetDevicesDisabledAsync(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesListResponse")]
        System.Collections.DictionaryEntry[] GetVmoServicesList();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesListResponse")]
        System.Threading.Tasks.Task<System.Collections.DictionaryEntry[]> GetVmoServicesListAsync();
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsResponse")]
        ViewGroupInfo[] GetViewGroups(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsResponse")]
        System.Threading.Tasks.Task<ViewGroupInfo[]> GetViewGroupsAsync(string token);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResponse")]
        VideoOS.Common.Proxy.Server.ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResponse")]
        System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.ViewGroupInternal> GetViewGroupDataAsync(string token, System.Guid viewGroupId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDataResponse")]
        SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupInternalData viewGroupdata);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDataResponse")]
        System.Threading.Tasks.Task<SetViewGroupDataResultType> SetViewGroupDataAsync(string token, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupInternalData viewGroupdata);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobalResponse")]
        VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobalResponse")]
        System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResponse")]
        VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResponse")]
        System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataUserAsync(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobalResponse")]
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobalResponse")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResponse")]
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResponse")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2Response")]
        VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2Response")]
        System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2Response")]
        VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2Response")]
        System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataUser2Async(string token, System.Guid customSettingId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2Response")]
        SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2Response")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2Response")]
        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2Response")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResponse")]
        void EventTrigger(string token, System.Guid eventId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResponse")]
        System.Threading.Tasks.Task EventTriggerAsync(string token, System.Guid eventId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadataResponse")]
        void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadataResponse")]
        System.Threading.Tasks.Task EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpanResponse")]
        AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpanResponse")]
        System.Threading.Tasks.Task<AlertOccurrence[]> AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCameraResponse")]
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCameraResponse")]
        System.Threading.Tasks.Task MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesResponse")]
        Change[] QueryChanges(string token, System.DateTime changesFrom);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesResponse")]
        System.Threading.Tasks.Task<Change[]> QueryChangesAsync(string token, System.DateTime changesFrom);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        System.Threading.Tasks.Task<RecorderInfo> QueryRecorderInfoAsync(string token, System.Guid recorderId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceResponse")]
        BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceResponse")]
        System.Threading.Tasks.Task<BookmarkReference> BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        System.Threading.Tasks.Task<Bookmark> BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        System.Threading.Tasks.Task<Bookmark> BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        void BookmarkDelete(string token, System.Guid bookmarkId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        System.Threading.Tasks.Task BookmarkDeleteAsync(string token, System.Guid bookmarkId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        Bookmark BookmarkGet(string token, System.Guid bookmarkId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        System.Threading.Tasks.Task<Bookmark> BookmarkGetAsync(string token, System.Guid bookmarkId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2Response")]
        Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference,
                bool searchUser, string headerFilter, string descriptionFilter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmarkResponse")]
        Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmarkResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit,
            int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2Response")]
        Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes,
            System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference,
                bool searchUser, string headerFilter, string descriptionFilter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit,
            MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationResponse")]
        void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationResponse")]
        System.Threading.Tasks.Task RegisterIntegrationAsync(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrationsResponse")]
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrationsResponse")]
        System.Threading.Tasks.Task RegisterPluginIntegrationsAsync(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReferenceResponse")]
        MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReferenceResponse")]
        System.Threading.Tasks.Task<MarkedDataReference> MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreateResponse")]
        MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag,
            System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreateResponse")]
        System.Threading.Tasks.Task<MarkedDataResult> MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag,
            System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdateResponse")]
        MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag,
            System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdateResponse")]
        System.Threading.Tasks.Task<MarkedDataResult> MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag,
            System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDeleteResponse")]
        MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDeleteResponse")]
        System.Threading.Tasks.Task<MarkedDataResult[]> MarkedDataDeleteAsync(string token, System.Guid[] markedDataIds);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetResponse")]
        MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetResponse")]
        System.Threading.Tasks.Task<MarkedData> MarkedDataGetAsync(string token, System.Guid markedDataId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearchResponse")]
        MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime,
            System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearchResponse")]
        System.Threading.Tasks.Task<MarkedData[]> MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime,
            System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2Response")]
        MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference,
            bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime,
                System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime,
                    System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex,
                        int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2Response")]
        System.Threading.Tasks.Task<MarkedData[]> MarkedDataSearch2Async(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference,
            bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime,
                System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime,
                    System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex,
                        int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfileResponse")]
        ClientProfile GetClientProfile(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfileResponse")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfileAsync(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2Response")]
        ClientProfile GetClientProfile2(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2Response")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfile2Async(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3Response")]
        ClientProfile GetClientProfile3(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3Response")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfile3Async(string token, bool withSetting);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResponse")]
        PresetInfo[] GetPresets(string token, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResponse")]
        System.Threading.Tasks.Task<PresetInfo[]> GetPresetsAsync(string token, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResponse")]
        void DeletePreset(string token, System.Guid id, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResponse")]
        System.Threading.Tasks.Task DeletePresetAsync(string token, System.Guid id, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameResponse")]
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameResponse")]
        System.Threading.Tasks.Task UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionResponse")]
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionResponse")]
        System.Threading.Tasks.Task UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResponse")]
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResponse")]
        System.Threading.Tasks.Task<System.Guid> CreatePresetAsync(string token, System.Guid deviceId, string name);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsResponse")]
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsResponse")]
        System.Threading.Tasks.Task OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids);
    }
}
