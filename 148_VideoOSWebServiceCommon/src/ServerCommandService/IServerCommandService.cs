namespace VideoOS.WebService.Common.ServerCommandService {

    /// <summary>
    /// The management server's ServerCommandService contract that ServerCommandServiceClient calls.
    /// Each operation keeps the default action of its name under the contract namespace.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="VideoOS.WebService.Common.ServerCommandService.IServerCommandService")]
    public interface IServerCommandService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionResponse")]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        string GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        ProductInfo GetProductInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        SystemLicenseInfo GetSystemLicenseInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersionResponse")]
        SmartClientVersion GetSmartClientVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersionResponse")]
        SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        bool IsOnline();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        LoginInfo Login(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        void Logout(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeResponse")]
        string Authorize(string userDomainName, AuthorizationActionType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResponse")]
        UserInfo GetUserInfo(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationResponse")]
        ConfigurationInfo GetConfiguration(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecordersResponse")]
        RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareResponse")]
        HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        DeviceDisabledInfo[] GetDevicesDisabled(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesListResponse")]
        System.Collections.DictionaryEntry[] GetVmoServicesList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsResponse")]
        ViewGroupInfo[] GetViewGroups(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResponse")]
        ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDataResponse")]
        SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobalResponse")]
        CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlobal2Response")]
        CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResponse")]
        CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2Response")]
        CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobalResponse")]
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlobal2Response")]
        SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResponse")]
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2Response")]
        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResponse")]
        void EventTrigger(string token, System.Guid eventId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadataResponse")]
        void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpanResponse")]
        AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCameraResponse")]
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesResponse")]
        Change[] QueryChanges(string token, System.DateTime changesFrom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceResponse")]
        BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        void BookmarkDelete(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        Bookmark BookmarkGet(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2Response")]
        Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmarkResponse")]
        Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookmark2Response")]
        Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationResponse")]
        void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegrationsResponse")]
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewReferenceResponse")]
        MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreateResponse")]
        MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdateResponse")]
        MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDeleteResponse")]
        MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetResponse")]
        MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearchResponse")]
        MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2Response")]
        MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfileResponse")]
        ClientProfile GetClientProfile(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2Response")]
        ClientProfile GetClientProfile2(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3Response")]
        ClientProfile GetClientProfile3(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QuerySystemMonitorStateSourcesByIds", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QuerySystemMonitorStateSourcesByIdsResponse")]
        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QuerySystemMonitorStateSourcesByTypes", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QuerySystemMonitorStateSourcesByTypesResponse")]
        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResponse")]
        PresetInfo[] GetPresets(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResponse")]
        void DeletePreset(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameResponse")]
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionResponse")]
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResponse")]
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsResponse")]
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreateResponse")]
        RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdateResponse")]
        RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDeleteResponse")]
        RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAllResponse")]
        RestrictedMedia[] RestrictedMediaQueryAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeEnterResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveModeExitResponse")]
        RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveUpdateResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveDeleteResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiveQueryAllResponse")]
        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();
    }
}
