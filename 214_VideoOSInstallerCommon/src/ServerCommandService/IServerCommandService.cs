using VideoOS.WebService.Common.ServerCommandService;
#pragma warning disable 1591

namespace ServerCommandService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="ServerCommandService.IServerCommandService")]
    public interface IServerCommandService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionR" +
            "esponse")]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionR" +
            "esponse")]
        System.Threading.Tasks.Task<int> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionR" +
            "esponse")]
        string GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionR" +
            "esponse")]
        System.Threading.Tasks.Task<string> GetServerVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoRe" +
            "sponse")]
        ProductInfo GetProductInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoRe" +
            "sponse")]
        System.Threading.Tasks.Task<ProductInfo> GetProductInfoAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseI" +
            "nfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseI" +
            "nfoResponse")]
        SystemLicenseInfo GetSystemLicenseInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseI" +
            "nfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseI" +
            "nfoResponse")]
        System.Threading.Tasks.Task<SystemLicenseInfo> GetSystemLicenseInfoAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVer" +
            "sion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVer" +
            "sionResponse")]
        SmartClientVersion GetSmartClientVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVer" +
            "sion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVer" +
            "sionResponse")]
        System.Threading.Tasks.Task<SmartClientVersion> GetSmartClientVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClient" +
            "Version", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClient" +
            "VersionResponse")]
        SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClient" +
            "Version", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClient" +
            "VersionResponse")]
        System.Threading.Tasks.Task<SmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineRes" +
            "ponse")]
        bool IsOnline();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineRes" +
            "ponse")]
        System.Threading.Tasks.Task<bool> IsOnlineAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse" +
            "")]
        LoginInfo Login(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse" +
            "")]
        System.Threading.Tasks.Task<LoginInfo> LoginAsync(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResp" +
            "onse")]
        void Logout(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResp" +
            "onse")]
        System.Threading.Tasks.Task LogoutAsync(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeRes" +
            "ponse")]
        string Authorize(string userDomainName, AuthorizationActionType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeRes" +
            "ponse")]
        System.Threading.Tasks.Task<string> AuthorizeAsync(string userDomainName, AuthorizationActionType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoRes" +
            "ponse")]
        UserInfo GetUserInfo(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoRes" +
            "ponse")]
        System.Threading.Tasks.Task<UserInfo> GetUserInfoAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "on", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onResponse")]
        ConfigurationInfo GetConfiguration(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "on", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onResponse")]
        System.Threading.Tasks.Task<ConfigurationInfo> GetConfigurationAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onRecordersResponse")]
        RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onRecorders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onRecordersResponse")]
        System.Threading.Tasks.Task<RecorderInfo[]> GetConfigurationRecordersAsync(string token, System.Guid[] recorderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onHardwareResponse")]
        HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onHardware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurati" +
            "onHardwareResponse")]
        System.Threading.Tasks.Task<HardwareInfo[]> GetConfigurationHardwareAsync(string token, System.Guid[] hardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisab" +
            "led", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisab" +
            "ledResponse")]
        DeviceDisabledInfo[] GetDevicesDisabled(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisab" +
            "led", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisab" +
            "ledResponse")]
        System.Threading.Tasks.Task<DeviceDisabledInfo[]> GetDevicesDisabledAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesL" +
            "ist", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesL" +
            "istResponse")]
        System.Collections.DictionaryEntry[] GetVmoServicesList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesL" +
            "ist", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesL" +
            "istResponse")]
        System.Threading.Tasks.Task<System.Collections.DictionaryEntry[]> GetVmoServicesListAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups" +
            "Response")]
        ViewGroupInfo[] GetViewGroups(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups" +
            "Response")]
        System.Threading.Tasks.Task<ViewGroupInfo[]> GetViewGroupsAsync(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDat" +
            "a", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDat" +
            "aResponse")]
        ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDat" +
            "a", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDat" +
            "aResponse")]
        System.Threading.Tasks.Task<ViewGroupInternal> GetViewGroupDataAsync(string token, System.Guid viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDat" +
            "a", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDat" +
            "aResponse")]
        SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDat" +
            "a", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDat" +
            "aResponse")]
        System.Threading.Tasks.Task<SetViewGroupDataResultType> SetViewGroupDataAsync(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobalResponse")]
        CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobalResponse")]
        System.Threading.Tasks.Task<CustomSettingInternal> GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUserResponse")]
        CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUserResponse")]
        System.Threading.Tasks.Task<CustomSettingInternal> GetCustomSettingDataUserAsync(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobalResponse")]
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobalResponse")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUserResponse")]
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUserResponse")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal2Response")]
        CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataGlobal2Response")]
        System.Threading.Tasks.Task<CustomSettingInternal> GetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser2Response")]
        CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettin" +
            "gDataUser2Response")]
        System.Threading.Tasks.Task<CustomSettingInternal> GetCustomSettingDataUser2Async(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal2Response")]
        SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataGlobal2Response")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser2Response")]
        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettin" +
            "gDataUser2Response")]
        System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerRespon" +
            "se")]
        void EventTrigger(string token, System.Guid eventId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerRespon" +
            "se")]
        System.Threading.Tasks.Task EventTriggerAsync(string token, System.Guid eventId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWi" +
            "thMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWi" +
            "thMetadataResponse")]
        void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWi" +
            "thMetadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWi" +
            "thMetadataResponse")]
        System.Threading.Tasks.Task EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAround" +
            "WithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAround" +
            "WithSpanResponse")]
        AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAround" +
            "WithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAround" +
            "WithSpanResponse")]
        System.Threading.Tasks.Task<AlertOccurrence[]> AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAc" +
            "tivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAc" +
            "tivateCameraResponse")]
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAc" +
            "tivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAc" +
            "tivateCameraResponse")]
        System.Threading.Tasks.Task MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesRespon" +
            "se")]
        Change[] QueryChanges(string token, System.DateTime changesFrom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesRespon" +
            "se")]
        System.Threading.Tasks.Task<Change[]> QueryChangesAsync(string token, System.DateTime changesFrom);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderIn" +
            "fo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderIn" +
            "foResponse")]
        RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderIn" +
            "fo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderIn" +
            "foResponse")]
        System.Threading.Tasks.Task<RecorderInfo> QueryRecorderInfoAsync(string token, System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewR" +
            "eference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewR" +
            "eferenceResponse")]
        BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewR" +
            "eference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewR" +
            "eferenceResponse")]
        System.Threading.Tasks.Task<BookmarkReference> BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate" +
            "Response")]
        Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate" +
            "Response")]
        System.Threading.Tasks.Task<Bookmark> BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate" +
            "Response")]
        Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate" +
            "Response")]
        System.Threading.Tasks.Task<Bookmark> BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete" +
            "Response")]
        void BookmarkDelete(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete" +
            "Response")]
        System.Threading.Tasks.Task BookmarkDeleteAsync(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetRes" +
            "ponse")]
        Bookmark BookmarkGet(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetRes" +
            "ponse")]
        System.Threading.Tasks.Task<Bookmark> BookmarkGetAsync(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "meResponse")]
        Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "meResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me2Response")]
        Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTi" +
            "me2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmarkResponse")]
        Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmarkResponse")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark2Response")]
        Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFr" +
            "omBookmark2Response")]
        System.Threading.Tasks.Task<Bookmark[]> BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegr" +
            "ation", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegr" +
            "ationResponse")]
        void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegr" +
            "ation", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegr" +
            "ationResponse")]
        System.Threading.Tasks.Task RegisterIntegrationAsync(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPlugin" +
            "Integrations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPlugin" +
            "IntegrationsResponse")]
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPlugin" +
            "Integrations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPlugin" +
            "IntegrationsResponse")]
        System.Threading.Tasks.Task RegisterPluginIntegrationsAsync(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetN" +
            "ewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetN" +
            "ewReferenceResponse")]
        MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetN" +
            "ewReference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetN" +
            "ewReferenceResponse")]
        System.Threading.Tasks.Task<MarkedDataReference> MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreat" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreat" +
            "eResponse")]
        MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreat" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreat" +
            "eResponse")]
        System.Threading.Tasks.Task<MarkedDataResult> MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdat" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdat" +
            "eResponse")]
        MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdat" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdat" +
            "eResponse")]
        System.Threading.Tasks.Task<MarkedDataResult> MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelet" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelet" +
            "eResponse")]
        MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelet" +
            "e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelet" +
            "eResponse")]
        System.Threading.Tasks.Task<MarkedDataResult[]> MarkedDataDeleteAsync(string token, System.Guid[] markedDataIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet" +
            "Response")]
        MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet" +
            "Response")]
        System.Threading.Tasks.Task<MarkedData> MarkedDataGetAsync(string token, System.Guid markedDataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "hResponse")]
        MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "hResponse")]
        System.Threading.Tasks.Task<MarkedData[]> MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h2Response")]
        MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearc" +
            "h2Response")]
        System.Threading.Tasks.Task<MarkedData[]> MarkedDataSearch2Async(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaCreateResponse")]
        RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaCreateResponse")]
        System.Threading.Tasks.Task<RestrictedMediaResult> RestrictedMediaCreateAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaUpdateResponse")]
        RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaUpdateResponse")]
        System.Threading.Tasks.Task<RestrictedMediaResult> RestrictedMediaUpdateAsync(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaDeleteResponse")]
        RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaDeleteResponse")]
        System.Threading.Tasks.Task<RestrictedMediaResult> RestrictedMediaDeleteAsync(System.Guid restrictedMediaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaQueryAllResponse")]
        RestrictedMedia[] RestrictedMediaQueryAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaQueryAllResponse")]
        System.Threading.Tasks.Task<RestrictedMedia[]> RestrictedMediaQueryAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeEnterResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeEnterResponse")]
        System.Threading.Tasks.Task<RestrictedMediaLiveResult> RestrictedMediaLiveModeEnterAsync(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeExitResponse")]
        RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveModeExitResponse")]
        System.Threading.Tasks.Task<RestrictedMediaResult> RestrictedMediaLiveModeExitAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveUpdateResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveUpdateResponse")]
        System.Threading.Tasks.Task<RestrictedMediaLiveResult> RestrictedMediaLiveUpdateAsync(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveDeleteResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveDeleteResponse")]
        System.Threading.Tasks.Task<RestrictedMediaLiveResult> RestrictedMediaLiveDeleteAsync(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveQueryAllResponse")]
        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedM" +
            "ediaLiveQueryAllResponse")]
        System.Threading.Tasks.Task<RestrictedMediaLive[]> RestrictedMediaLiveQueryAllAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "leResponse")]
        ClientProfile GetClientProfile(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "leResponse")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfileAsync(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le2Response")]
        ClientProfile GetClientProfile2(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le2Response")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfile2Async(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le3Response")]
        ClientProfile GetClientProfile3(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfi" +
            "le3Response")]
        System.Threading.Tasks.Task<ClientProfile> GetClientProfile3Async(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResp" +
            "onse")]
        PresetInfo[] GetPresets(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsResp" +
            "onse")]
        System.Threading.Tasks.Task<PresetInfo[]> GetPresetsAsync(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetR" +
            "esponse")]
        void DeletePreset(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetR" +
            "esponse")]
        System.Threading.Tasks.Task DeletePresetAsync(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNa" +
            "me", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNa" +
            "meResponse")]
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNa" +
            "me", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNa" +
            "meResponse")]
        System.Threading.Tasks.Task UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPo" +
            "sition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPo" +
            "sitionResponse")]
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPo" +
            "sition", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPo" +
            "sitionResponse")]
        System.Threading.Tasks.Task UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetR" +
            "esponse")]
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetR" +
            "esponse")]
        System.Threading.Tasks.Task<System.Guid> CreatePresetAsync(string token, System.Guid deviceId, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsRe" +
            "sponse")]
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsRe" +
            "sponse")]
        System.Threading.Tasks.Task OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids);
    }
}
#pragma warning restore 1591
