namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="VideoOS.Common.Proxy.Server.WCF.IServerCommandService")]
    public interface IServerCommandService
    {

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionResponse")]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionResponse")]
        System.IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState);
        
        int EndGetVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        string GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionResponse")]
        System.IAsyncResult BeginGetServerVersion(System.AsyncCallback callback, object asyncState);
        
        string EndGetServerVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        ProductInfo GetProductInfo();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResponse")]
        System.IAsyncResult BeginGetProductInfo(System.AsyncCallback callback, object asyncState);
        
        ProductInfo EndGetProductInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        SystemLicenseInfo GetSystemLicenseInfo();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSystemLicenseInfoResponse")]
        System.IAsyncResult BeginGetSystemLicenseInfo(System.AsyncCallback callback, object asyncState);
        
        SystemLicenseInfo EndGetSystemLicenseInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersionResp" +
            "onse")]
        SmartClientVersion GetSmartClientVersion();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersionResp" +
            "onse")]
        System.IAsyncResult BeginGetSmartClientVersion(System.AsyncCallback callback, object asyncState);
        
        SmartClientVersion EndGetSmartClientVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersionRe" +
            "sponse")]
        SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersionRe" +
            "sponse")]
        System.IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, System.AsyncCallback callback, object asyncState);
        
        SmartClientVersion EndCheckSmartClientVersion(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        bool IsOnline();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnline", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/IsOnlineResponse")]
        System.IAsyncResult BeginIsOnline(System.AsyncCallback callback, object asyncState);
        
        bool EndIsOnline(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        LoginInfo Login(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        System.IAsyncResult BeginLogin(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState);
        
        LoginInfo EndLogin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        void Logout(System.Guid instanceId, string currentToken);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse")]
        System.IAsyncResult BeginLogout(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState);
        
        void EndLogout(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeResponse")]
        string Authorize(string userDomainName, AuthorizationActionType type);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Authorize", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AuthorizeResponse")]
        System.IAsyncResult BeginAuthorize(string userDomainName, AuthorizationActionType type, System.AsyncCallback callback, object asyncState);
        
        string EndAuthorize(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResponse")]
        UserInfo GetUserInfo(string token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResponse")]
        System.IAsyncResult BeginGetUserInfo(string token, System.AsyncCallback callback, object asyncState);
        
        UserInfo EndGetUserInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRespons" +
            "e")]
        ConfigurationInfo GetConfiguration(string token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRespons" +
            "e")]
        System.IAsyncResult BeginGetConfiguration(string token, System.AsyncCallback callback, object asyncState);
        
        ConfigurationInfo EndGetConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationReco" +
            "rders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorder" +
            "sResponse")]
        RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationReco" +
            "rders", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationRecorder" +
            "sResponse")]
        System.IAsyncResult BeginGetConfigurationRecorders(string token, System.Guid[] recorderIds, System.AsyncCallback callback, object asyncState);
        
        RecorderInfo[] EndGetConfigurationRecorders(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHard" +
            "ware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareRe" +
            "sponse")]
        HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHard" +
            "ware", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurationHardwareRe" +
            "sponse")]
        System.IAsyncResult BeginGetConfigurationHardware(string token, System.Guid[] hardwareIds, System.AsyncCallback callback, object asyncState);
        
        HardwareInfo[] EndGetConfigurationHardware(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        DeviceDisabledInfo[] GetDevicesDisabled(string token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabled" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetDevicesDisabledResponse")]
        System.IAsyncResult BeginGetDevicesDisabled(string token, System.AsyncCallback callback, object asyncState);
        
        DeviceDisabledInfo[] EndGetDevicesDisabled(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesListResp" +
            "onse")]
        System.Collections.DictionaryEntry[] GetVmoServicesList();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesListResp" +
            "onse")]
        System.IAsyncResult BeginGetVmoServicesList(System.AsyncCallback callback, object asyncState);
        
        System.Collections.DictionaryEntry[] EndGetVmoServicesList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsRespon" +
            "se")]
        ViewGroupInfo[] GetViewGroups(string token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsRespon" +
            "se")]
        System.IAsyncResult BeginGetViewGroups(string token, System.AsyncCallback callback, object asyncState);
        
        ViewGroupInfo[] EndGetViewGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResp" +
            "onse")]
        ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataResp" +
            "onse")]
        System.IAsyncResult BeginGetViewGroupData(string token, System.Guid viewGroupId, System.AsyncCallback callback, object asyncState);
        
        ViewGroupInternal EndGetViewGroupData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDataRespo" +
            "nse")]
        SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupDataRespo" +
            "nse")]
        System.IAsyncResult BeginSetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata, System.AsyncCallback callback, object asyncState);
        
        SetViewGroupDataResultType EndSetViewGroupData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingD" +
            "ataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingData" +
            "GlobalResponse")]
        CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingD" +
            "ataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingData" +
            "GlobalResponse")]
        System.IAsyncResult BeginGetCustomSettingDataGlobal(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState);
        
        CustomSettingInternal EndGetCustomSettingDataGlobal(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResp" +
            "onse")]
        CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUserResp" +
            "onse")]
        System.IAsyncResult BeginGetCustomSettingDataUser(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState);
        
        CustomSettingInternal EndGetCustomSettingDataUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingD" +
            "ataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingData" +
            "GlobalResponse")]
        SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingD" +
            "ataGlobal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingData" +
            "GlobalResponse")]
        System.IAsyncResult BeginSetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingResultType EndSetCustomSettingDataGlobal(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResp" +
            "onse")]
        SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUserResp" +
            "onse")]
        System.IAsyncResult BeginSetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingResultType EndSetCustomSettingDataUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingD" +
            "ataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingData" +
            "Global2Response")]
        CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingD" +
            "ataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingData" +
            "Global2Response")]
        System.IAsyncResult BeginGetCustomSettingDataGlobal2(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState);
        
        CustomSettingInternal EndGetCustomSettingDataGlobal2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser" +
            "2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2R" +
            "esponse")]
        CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser" +
            "2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUser2R" +
            "esponse")]
        System.IAsyncResult BeginGetCustomSettingDataUser2(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState);
        
        CustomSettingInternal EndGetCustomSettingDataUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingD" +
            "ataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingData" +
            "Global2Response")]
        SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingD" +
            "ataGlobal2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingData" +
            "Global2Response")]
        System.IAsyncResult BeginSetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingResultType EndSetCustomSettingDataGlobal2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser" +
            "2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2Re" +
            "sponse")]
        SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser" +
            "2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser2Re" +
            "sponse")]
        System.IAsyncResult BeginSetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingResultType EndSetCustomSettingDataUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResp" +
            "onse")]
        void EventTrigger(string token, System.Guid eventId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerResp" +
            "onse")]
        System.IAsyncResult BeginEventTrigger(string token, System.Guid eventId, System.AsyncCallback callback, object asyncState);
        
        void EndEventTrigger(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMe" +
            "tadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMeta" +
            "dataResponse")]
        void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMe" +
            "tadata", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMeta" +
            "dataResponse")]
        System.IAsyncResult BeginEventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata, System.AsyncCallback callback, object asyncState);
        
        void EndEventTriggerWithMetadata(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAct" +
            "ivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActi" +
            "vateCameraResponse")]
        void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorAct" +
            "ivateCamera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActi" +
            "vateCameraResponse")]
        System.IAsyncResult BeginMatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId, System.AsyncCallback callback, object asyncState);
        
        void EndMatrixMonitorActivateCamera(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesRespons" +
            "e")]
        Change[] QueryChanges(string token, System.DateTime changesFrom);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesRespons" +
            "e")]
        System.IAsyncResult BeginQueryChanges(string token, System.DateTime changesFrom, System.AsyncCallback callback, object asyncState);
        
        Change[] EndQueryChanges(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfoResponse")]
        System.IAsyncResult BeginQueryRecorderInfo(string token, System.Guid recorderId, System.AsyncCallback callback, object asyncState);
        
        RecorderInfo EndQueryRecorderInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewRefer" +
            "ence", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceRe" +
            "sponse")]
        BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewRefer" +
            "ence", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenceRe" +
            "sponse")]
        System.IAsyncResult BeginBookmarkGetNewReference(string token, System.Guid deviceId, bool live, System.AsyncCallback callback, object asyncState);
        
        BookmarkReference EndBookmarkGetNewReference(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResponse")]
        System.IAsyncResult BeginBookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState);
        
        Bookmark EndBookmarkCreate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResponse")]
        System.IAsyncResult BeginBookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState);
        
        Bookmark EndBookmarkUpdate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        void BookmarkDelete(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteResponse")]
        System.IAsyncResult BeginBookmarkDelete(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState);
        
        void EndBookmarkDelete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        Bookmark BookmarkGet(string token, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetResponse")]
        System.IAsyncResult BeginBookmarkGet(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState);
        
        Bookmark EndBookmarkGet(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTimeResponse")]
        System.IAsyncResult BeginBookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState);
        
        Bookmark[] EndBookmarkSearchTime(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTim" +
            "e2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2R" +
            "esponse")]
        Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTim" +
            "e2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime2R" +
            "esponse")]
        System.IAsyncResult BeginBookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, System.AsyncCallback callback, object asyncState);
        
        Bookmark[] EndBookmarkSearchTime2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFrom" +
            "Bookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBo" +
            "okmarkResponse")]
        Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFrom" +
            "Bookmark", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBo" +
            "okmarkResponse")]
        System.IAsyncResult BeginBookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState);
        
        Bookmark[] EndBookmarkSearchFromBookmark(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFrom" +
            "Bookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBo" +
            "okmark2Response")]
        Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFrom" +
            "Bookmark2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBo" +
            "okmark2Response")]
        System.IAsyncResult BeginBookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, System.AsyncCallback callback, object asyncState);
        
        Bookmark[] EndBookmarkSearchFromBookmark2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrat" +
            "ion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationRespo" +
            "nse")]
        void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrat" +
            "ion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterIntegrationRespo" +
            "nse")]
        System.Threading.Tasks.Task RegisterIntegrationAsync(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginInteg" +
            "rations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegra" +
            "tionsResponse")]
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginInteg" +
            "rations", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RegisterPluginIntegra" +
            "tionsResponse")]
        System.Threading.Tasks.Task RegisterPluginIntegrationsAsync(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNew" +
            "Reference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewRefe" +
            "renceResponse")]
        MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNew" +
            "Reference", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetNewRefe" +
            "renceResponse")]
        System.IAsyncResult BeginMarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live, System.AsyncCallback callback, object asyncState);
        
        MarkedDataReference EndMarkedDataGetNewReference(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreate" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreateResponse")]
        MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreate" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataCreateResponse")]
        System.IAsyncResult BeginMarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, System.AsyncCallback callback, object asyncState);
        
        MarkedDataResult EndMarkedDataCreate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdate" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdateResponse")]
        MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdate" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataUpdateResponse")]
        System.IAsyncResult BeginMarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, System.AsyncCallback callback, object asyncState);
        
        MarkedDataResult EndMarkedDataUpdate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelete" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDeleteResponse")]
        MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDelete" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataDeleteResponse")]
        System.IAsyncResult BeginMarkedDataDelete(string token, System.Guid[] markedDataIds, System.AsyncCallback callback, object asyncState);
        
        MarkedDataResult[] EndMarkedDataDelete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetResponse")]
        MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataGetResponse")]
        System.IAsyncResult BeginMarkedDataGet(string token, System.Guid markedDataId, System.AsyncCallback callback, object asyncState);
        
        MarkedData EndMarkedDataGet(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearchResponse")]
        MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearchResponse")]
        System.IAsyncResult BeginMarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, System.AsyncCallback callback, object asyncState);
        
        MarkedData[] EndMarkedDataSearch(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2Response")]
        MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2" +
            "", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MarkedDataSearch2Response")]
        System.IAsyncResult BeginMarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, System.AsyncCallback callback, object asyncState);
        
        MarkedData[] EndMarkedDataSearch2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCre" +
            "ate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreateRes" +
            "ponse")]
        RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCre" +
            "ate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaCreateRes" +
            "ponse")]
        System.IAsyncResult BeginRestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaResult EndRestrictedMediaCreate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpd" +
            "ate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdateRes" +
            "ponse")]
        RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpd" +
            "ate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaUpdateRes" +
            "ponse")]
        System.IAsyncResult BeginRestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaResult EndRestrictedMediaUpdate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDel" +
            "ete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDeleteRe" +
            "sponse")]
        RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDel" +
            "ete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaDeleteRe" +
            "sponse")]
        System.IAsyncResult BeginRestrictedMediaDelete(System.Guid restrictedMediaId, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaResult EndRestrictedMediaDelete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQue" +
            "ryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAll" +
            "Response")]
        RestrictedMedia[] RestrictedMediaQueryAll();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQue" +
            "ryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaQueryAll" +
            "Response")]
        System.IAsyncResult BeginRestrictedMediaQueryAll(System.AsyncCallback callback, object asyncState);
        
        RestrictedMedia[] EndRestrictedMediaQueryAll(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "ModeEnterResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eModeEnter", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "ModeEnterResponse")]
        System.IAsyncResult BeginRestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaLiveResult EndRestrictedMediaLiveModeEnter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "ModeExitResponse")]
        RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eModeExit", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "ModeExitResponse")]
        System.IAsyncResult BeginRestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaResult EndRestrictedMediaLiveModeExit(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "UpdateResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "UpdateResponse")]
        System.IAsyncResult BeginRestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaLiveResult EndRestrictedMediaLiveUpdate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "DeleteResponse")]
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "DeleteResponse")]
        System.IAsyncResult BeginRestrictedMediaLiveDelete(System.Guid[] deviceIds, System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaLiveResult EndRestrictedMediaLiveDelete(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "QueryAllResponse")]
        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLiv" +
            "eQueryAll", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/RestrictedMediaLive" +
            "QueryAllResponse")]
        System.IAsyncResult BeginRestrictedMediaLiveQueryAll(System.AsyncCallback callback, object asyncState);
        
        RestrictedMediaLive[] EndRestrictedMediaLiveQueryAll(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfileRe" +
            "sponse")]
        ClientProfile GetClientProfile(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfileRe" +
            "sponse")]
        System.IAsyncResult BeginGetClientProfile(string token, bool withSetting, System.AsyncCallback callback, object asyncState);
        
        ClientProfile EndGetClientProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2R" +
            "esponse")]
        ClientProfile GetClientProfile2(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile2R" +
            "esponse")]
        System.IAsyncResult BeginGetClientProfile2(string token, bool withSetting, System.AsyncCallback callback, object asyncState);
        
        ClientProfile EndGetClientProfile2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3R" +
            "esponse")]
        ClientProfile GetClientProfile3(string token, bool withSetting);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile3R" +
            "esponse")]
        System.IAsyncResult BeginGetClientProfile3(string token, bool withSetting, System.AsyncCallback callback, object asyncState);
        
        ClientProfile EndGetClientProfile3(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsRespons" +
            "e")]
        PresetInfo[] GetPresets(string token, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetPresetsRespons" +
            "e")]
        System.IAsyncResult BeginGetPresets(string token, System.Guid deviceId, System.AsyncCallback callback, object asyncState);
        
        PresetInfo[] EndGetPresets(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResp" +
            "onse")]
        void DeletePreset(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/DeletePresetResp" +
            "onse")]
        System.IAsyncResult BeginDeletePreset(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState);
        
        void EndDeletePreset(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameRe" +
            "sponse")]
        void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetName", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetNameRe" +
            "sponse")]
        System.IAsyncResult BeginUpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName, System.AsyncCallback callback, object asyncState);
        
        void EndUpdatePresetName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosi" +
            "tion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionRe" +
            "sponse")]
        void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPosi" +
            "tion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/UpdatePresetPositionRe" +
            "sponse")]
        System.IAsyncResult BeginUpdatePresetPosition(string token, System.Guid id, System.Guid deviceId, System.AsyncCallback callback, object asyncState);
        
        void EndUpdatePresetPosition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResp" +
            "onse")]
        System.Guid CreatePreset(string token, System.Guid deviceId, string name);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePreset", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CreatePresetResp" +
            "onse")]
        System.IAsyncResult BeginCreatePreset(string token, System.Guid deviceId, string name, System.AsyncCallback callback, object asyncState);
        
        System.Guid EndCreatePreset(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsRespo" +
            "nse")]
        void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresets", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/OrderPresetsRespo" +
            "nse")]
        System.IAsyncResult BeginOrderPresets(string token, System.Guid deviceId, System.Guid[] ids, System.AsyncCallback callback, object asyncState);
        
        void EndOrderPresets(System.IAsyncResult result);
    }
}
