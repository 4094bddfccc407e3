// The message contracts of the server command service reference: each operation's fields as the SDK's
// client of the same contract (VideoOS.Platform.SDK.Svc) sends and reads them; the data types are the SDK's
// (VideoOS.Platform.SDK.Proxy.Server), LoginInfo is this reference's own.
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.Platform.SDK.Proxy.Server;

namespace Calbevia.AxWrapper.ServerCommand
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetProductInfo", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetProductInfoRequest {
        
        public GetProductInfoRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetProductInfoResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetProductInfoResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public ProductInfo GetProductInfoResult;
        
        public GetProductInfoResponse() {
        }
        
        public GetProductInfoResponse(ProductInfo GetProductInfoResult) {
            this.GetProductInfoResult = GetProductInfoResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetSmartClientVersion", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetSmartClientVersionRequest {
        
        public GetSmartClientVersionRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetSmartClientVersionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetSmartClientVersionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public SmartClientVersion GetSmartClientVersionResult;
        
        public GetSmartClientVersionResponse() {
        }
        
        public GetSmartClientVersionResponse(SmartClientVersion GetSmartClientVersionResult) {
            this.GetSmartClientVersionResult = GetSmartClientVersionResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "CheckSmartClientVersion", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class CheckSmartClientVersionRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public int major;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public int minor;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public string revision;
        
        public CheckSmartClientVersionRequest() {
        }
        
        public CheckSmartClientVersionRequest(int major, int minor, string revision) {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "CheckSmartClientVersionResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class CheckSmartClientVersionResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public SmartClientVersion CheckSmartClientVersionResult;
        
        public CheckSmartClientVersionResponse() {
        }
        
        public CheckSmartClientVersionResponse(SmartClientVersion CheckSmartClientVersionResult) {
            this.CheckSmartClientVersionResult = CheckSmartClientVersionResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "Login", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class LoginRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Guid instanceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public string currentToken;
        
        public LoginRequest() {
        }
        
        public LoginRequest(Guid instanceId, string currentToken) {
            this.instanceId = instanceId;
            this.currentToken = currentToken;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "LoginResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class LoginResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public LoginInfo LoginResult;
        
        public LoginResponse() {
        }
        
        public LoginResponse(LoginInfo LoginResult) {
            this.LoginResult = LoginResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class LoginCompletedEventArgs : AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LoginResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((LoginResponse)(this.results[0]));
            }
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "Logout", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class LogoutRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Guid instanceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public string currentToken;
        
        public LogoutRequest() {
        }
        
        public LogoutRequest(Guid instanceId, string currentToken) {
            this.instanceId = instanceId;
            this.currentToken = currentToken;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "LogoutResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class LogoutResponse {
        
        public LogoutResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetUserInfo", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetUserInfoRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        public GetUserInfoRequest() {
        }
        
        public GetUserInfoRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetUserInfoResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetUserInfoResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public UserInfo GetUserInfoResult;
        
        public GetUserInfoResponse() {
        }
        
        public GetUserInfoResponse(UserInfo GetUserInfoResult) {
            this.GetUserInfoResult = GetUserInfoResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetConfiguration", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetConfigurationRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        public GetConfigurationRequest() {
        }
        
        public GetConfigurationRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetConfigurationResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetConfigurationResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public ConfigurationInfo GetConfigurationResult;
        
        public GetConfigurationResponse() {
        }
        
        public GetConfigurationResponse(ConfigurationInfo GetConfigurationResult) {
            this.GetConfigurationResult = GetConfigurationResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVmoServicesList", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetVmoServicesListRequest {
        
        public GetVmoServicesListRequest() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetVmoServicesListResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetVmoServicesListResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public DictionaryEntry[] GetVmoServicesListResult;
        
        public GetVmoServicesListResponse() {
        }
        
        public GetVmoServicesListResponse(DictionaryEntry[] GetVmoServicesListResult) {
            this.GetVmoServicesListResult = GetVmoServicesListResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetViewGroups", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetViewGroupsRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        public GetViewGroupsRequest() {
        }
        
        public GetViewGroupsRequest(string token) {
            this.token = token;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetViewGroupsResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetViewGroupsResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public ViewGroupInfo[] GetViewGroupsResult;
        
        public GetViewGroupsResponse() {
        }
        
        public GetViewGroupsResponse(ViewGroupInfo[] GetViewGroupsResult) {
            this.GetViewGroupsResult = GetViewGroupsResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetViewGroupData", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetViewGroupDataRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid viewGroupId;
        
        public GetViewGroupDataRequest() {
        }
        
        public GetViewGroupDataRequest(string token, Guid viewGroupId) {
            this.token = token;
            this.viewGroupId = viewGroupId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetViewGroupDataResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetViewGroupDataResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public ViewGroup GetViewGroupDataResult;
        
        public GetViewGroupDataResponse() {
        }
        
        public GetViewGroupDataResponse(ViewGroup GetViewGroupDataResult) {
            this.GetViewGroupDataResult = GetViewGroupDataResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetViewGroupData", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetViewGroupDataRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid viewGroupId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public ViewGroupData viewGroupdata;
        
        public SetViewGroupDataRequest() {
        }
        
        public SetViewGroupDataRequest(string token, Guid viewGroupId, ViewGroupData viewGroupdata) {
            this.token = token;
            this.viewGroupId = viewGroupId;
            this.viewGroupdata = viewGroupdata;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetViewGroupDataResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetViewGroupDataResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public SetViewGroupDataResultType SetViewGroupDataResult;
        
        public SetViewGroupDataResponse() {
        }
        
        public SetViewGroupDataResponse(SetViewGroupDataResultType SetViewGroupDataResult) {
            this.SetViewGroupDataResult = SetViewGroupDataResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCustomSettingDataGlobal", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetCustomSettingDataGlobalRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid customSettingId;
        
        public GetCustomSettingDataGlobalRequest() {
        }
        
        public GetCustomSettingDataGlobalRequest(string token, Guid customSettingId) {
            this.token = token;
            this.customSettingId = customSettingId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCustomSettingDataGlobalResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetCustomSettingDataGlobalResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public CustomSetting GetCustomSettingDataGlobalResult;
        
        public GetCustomSettingDataGlobalResponse() {
        }
        
        public GetCustomSettingDataGlobalResponse(CustomSetting GetCustomSettingDataGlobalResult) {
            this.GetCustomSettingDataGlobalResult = GetCustomSettingDataGlobalResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCustomSettingDataUser", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetCustomSettingDataUserRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid customSettingId;
        
        public GetCustomSettingDataUserRequest() {
        }
        
        public GetCustomSettingDataUserRequest(string token, Guid customSettingId) {
            this.token = token;
            this.customSettingId = customSettingId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetCustomSettingDataUserResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetCustomSettingDataUserResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public CustomSetting GetCustomSettingDataUserResult;
        
        public GetCustomSettingDataUserResponse() {
        }
        
        public GetCustomSettingDataUserResponse(CustomSetting GetCustomSettingDataUserResult) {
            this.GetCustomSettingDataUserResult = GetCustomSettingDataUserResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetCustomSettingDataGlobal", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetCustomSettingDataGlobalRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid customSettingId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public CustomSettingData customSettingData;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 3)]
        public bool forceOverride;
        
        public SetCustomSettingDataGlobalRequest() {
        }
        
        public SetCustomSettingDataGlobalRequest(string token, Guid customSettingId, CustomSettingData customSettingData, bool forceOverride) {
            this.token = token;
            this.customSettingId = customSettingId;
            this.customSettingData = customSettingData;
            this.forceOverride = forceOverride;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetCustomSettingDataGlobalResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetCustomSettingDataGlobalResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public SetCustomSettingResultType SetCustomSettingDataGlobalResult;
        
        public SetCustomSettingDataGlobalResponse() {
        }
        
        public SetCustomSettingDataGlobalResponse(SetCustomSettingResultType SetCustomSettingDataGlobalResult) {
            this.SetCustomSettingDataGlobalResult = SetCustomSettingDataGlobalResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetCustomSettingDataUser", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetCustomSettingDataUserRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid customSettingId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public CustomSettingData customSettingData;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 3)]
        public bool forceOverride;
        
        public SetCustomSettingDataUserRequest() {
        }
        
        public SetCustomSettingDataUserRequest(string token, Guid customSettingId, CustomSettingData customSettingData, bool forceOverride) {
            this.token = token;
            this.customSettingId = customSettingId;
            this.customSettingData = customSettingData;
            this.forceOverride = forceOverride;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "SetCustomSettingDataUserResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class SetCustomSettingDataUserResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public SetCustomSettingResultType SetCustomSettingDataUserResult;
        
        public SetCustomSettingDataUserResponse() {
        }
        
        public SetCustomSettingDataUserResponse(SetCustomSettingResultType SetCustomSettingDataUserResult) {
            this.SetCustomSettingDataUserResult = SetCustomSettingDataUserResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "EventTrigger", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class EventTriggerRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid eventId;
        
        public EventTriggerRequest() {
        }
        
        public EventTriggerRequest(string token, Guid eventId) {
            this.token = token;
            this.eventId = eventId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "EventTriggerResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class EventTriggerResponse {
        
        public EventTriggerResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "EventTriggerWithMetadata", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class EventTriggerWithMetadataRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid eventId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public VideoOS.Platform.SDK.Config.Svc.KeyValue[] metadata;
        
        public EventTriggerWithMetadataRequest() {
        }
        
        public EventTriggerWithMetadataRequest(string token, Guid eventId, VideoOS.Platform.SDK.Config.Svc.KeyValue[] metadata) {
            this.token = token;
            this.eventId = eventId;
            this.metadata = metadata;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "EventTriggerWithMetadataResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class EventTriggerWithMetadataResponse {
        
        public EventTriggerWithMetadataResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "AlertsGetAroundWithSpan", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class AlertsGetAroundWithSpanRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid[] alertIds;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public DateTime centerTime;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 3)]
        public TimeDuration maxTimeBefore;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 4)]
        public int maxCountBefore;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 5)]
        public TimeDuration maxTimeAfter;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 6)]
        public int maxCountAfter;
        
        public AlertsGetAroundWithSpanRequest() {
        }
        
        public AlertsGetAroundWithSpanRequest(string token, Guid[] alertIds, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            this.token = token;
            this.alertIds = alertIds;
            this.centerTime = centerTime;
            this.maxTimeBefore = maxTimeBefore;
            this.maxCountBefore = maxCountBefore;
            this.maxTimeAfter = maxTimeAfter;
            this.maxCountAfter = maxCountAfter;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "AlertsGetAroundWithSpanResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class AlertsGetAroundWithSpanResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public AlertOccurrence[] AlertsGetAroundWithSpanResult;
        
        public AlertsGetAroundWithSpanResponse() {
        }
        
        public AlertsGetAroundWithSpanResponse(AlertOccurrence[] AlertsGetAroundWithSpanResult) {
            this.AlertsGetAroundWithSpanResult = AlertsGetAroundWithSpanResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MatrixMonitorActivateCamera", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class MatrixMonitorActivateCameraRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid matrixMonitorId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public Guid deviceId;
        
        public MatrixMonitorActivateCameraRequest() {
        }
        
        public MatrixMonitorActivateCameraRequest(string token, Guid matrixMonitorId, Guid deviceId) {
            this.token = token;
            this.matrixMonitorId = matrixMonitorId;
            this.deviceId = deviceId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "MatrixMonitorActivateCameraResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class MatrixMonitorActivateCameraResponse {
        
        public MatrixMonitorActivateCameraResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "QueryChanges", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class QueryChangesRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public DateTime changesFrom;
        
        public QueryChangesRequest() {
        }
        
        public QueryChangesRequest(string token, DateTime changesFrom) {
            this.token = token;
            this.changesFrom = changesFrom;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "QueryChangesResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class QueryChangesResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Change[] QueryChangesResult;
        
        public QueryChangesResponse() {
        }
        
        public QueryChangesResponse(Change[] QueryChangesResult) {
            this.QueryChangesResult = QueryChangesResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "QueryRecorderInfo", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class QueryRecorderInfoRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid recorderId;
        
        public QueryRecorderInfoRequest() {
        }
        
        public QueryRecorderInfoRequest(string token, Guid recorderId) {
            this.token = token;
            this.recorderId = recorderId;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "QueryRecorderInfoResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class QueryRecorderInfoResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public RecorderInfo QueryRecorderInfoResult;
        
        public QueryRecorderInfoResponse() {
        }
        
        public QueryRecorderInfoResponse(RecorderInfo QueryRecorderInfoResult) {
            this.QueryRecorderInfoResult = QueryRecorderInfoResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkGetNewReference", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkGetNewReferenceRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public bool live;
        
        public BookmarkGetNewReferenceRequest() {
        }
        
        public BookmarkGetNewReferenceRequest(string token, Guid deviceId, bool live) {
            this.token = token;
            this.deviceId = deviceId;
            this.live = live;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkGetNewReferenceResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkGetNewReferenceResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public BookmarkReference BookmarkGetNewReferenceResult;
        
        public BookmarkGetNewReferenceResponse() {
        }
        
        public BookmarkGetNewReferenceResponse(BookmarkReference BookmarkGetNewReferenceResult) {
            this.BookmarkGetNewReferenceResult = BookmarkGetNewReferenceResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkCreate", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkCreateRequest {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public string token;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 1)]
        public Guid deviceId;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 2)]
        public DateTime timeBegin;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 3)]
        public DateTime timeTrigged;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 4)]
        public DateTime timeEnd;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 5)]
        public string reference;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 6)]
        public string header;
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 7)]
        public string description;
        
        public BookmarkCreateRequest() {
        }
        
        public BookmarkCreateRequest(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description) {
            this.token = token;
            this.deviceId = deviceId;
            this.timeBegin = timeBegin;
            this.timeTrigged = timeTrigged;
            this.timeEnd = timeEnd;
            this.reference = reference;
            this.header = header;
            this.description = description;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkCreateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkCreateResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Bookmark BookmarkCreateResult;
        
        public BookmarkCreateResponse() {
        }
        
        public BookmarkCreateResponse(Bookmark BookmarkCreateResult) {
            this.BookmarkCreateResult = BookmarkCreateResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkUpdateResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkUpdateResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Bookmark BookmarkUpdateResult;
        
        public BookmarkUpdateResponse() {
        }
        
        public BookmarkUpdateResponse(Bookmark BookmarkUpdateResult) {
            this.BookmarkUpdateResult = BookmarkUpdateResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkDeleteResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkDeleteResponse {
        
        public BookmarkDeleteResponse() {
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "BookmarkGetResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class BookmarkGetResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public Bookmark BookmarkGetResult;
        
        public BookmarkGetResponse() {
        }
        
        public BookmarkGetResponse(Bookmark BookmarkGetResult) {
            this.BookmarkGetResult = BookmarkGetResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName = "GetClientProfileResponse", WrapperNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", IsWrapped = true)]
    internal class GetClientProfileResponse {
        
        [MessageBodyMemberAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Order = 0)]
        public ClientProfile GetClientProfileResult;
        
        public GetClientProfileResponse() {
        }
        
        public GetClientProfileResponse(ClientProfile GetClientProfileResult) {
            this.GetClientProfileResult = GetClientProfileResult;
        }
    }
}
