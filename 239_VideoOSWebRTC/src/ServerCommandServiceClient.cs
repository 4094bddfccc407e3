namespace VideoOS.WebRTC {
    using System;
    using VideoOS.WebRTC.ServerCommandService;
    
    
    /// <summary>
    ///     <para>ServerCommandServiceClient</para>
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServerCommandServiceClient : System.ServiceModel.ClientBase<VideoOS.WebRTC.ServerCommandService.IServerCommandService>, VideoOS.WebRTC.ServerCommandService.IServerCommandService {
        
        public ServerCommandServiceClient() {
        }
        
        public ServerCommandServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServerCommandServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerCommandServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerCommandServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public System.Threading.Tasks.Task<int> GetVersionAsync() {
            return base.Channel.GetVersionAsync();
        }
        
        public string GetServerVersion() {
            return base.Channel.GetServerVersion();
        }
        
        public System.Threading.Tasks.Task<string> GetServerVersionAsync() {
            return base.Channel.GetServerVersionAsync();
        }
        
        public VideoOS.WebRTC.ServerCommandService.ProductInfo GetProductInfo() {
            return base.Channel.GetProductInfo();
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ProductInfo> GetProductInfoAsync() {
            return base.Channel.GetProductInfoAsync();
        }
        
        public VideoOS.WebRTC.ServerCommandService.SystemLicenseInfo GetSystemLicenseInfo() {
            return base.Channel.GetSystemLicenseInfo();
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SystemLicenseInfo> GetSystemLicenseInfoAsync() {
            return base.Channel.GetSystemLicenseInfoAsync();
        }
        
        public VideoOS.WebRTC.ServerCommandService.SmartClientVersion GetSmartClientVersion() {
            return base.Channel.GetSmartClientVersion();
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SmartClientVersion> GetSmartClientVersionAsync() {
            return base.Channel.GetSmartClientVersionAsync();
        }
        
        public VideoOS.WebRTC.ServerCommandService.SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision) {
            return base.Channel.CheckSmartClientVersion(major, minor, revision);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision) {
            return base.Channel.CheckSmartClientVersionAsync(major, minor, revision);
        }
        
        public bool IsOnline() {
            return base.Channel.IsOnline();
        }
        
        public System.Threading.Tasks.Task<bool> IsOnlineAsync() {
            return base.Channel.IsOnlineAsync();
        }
        
        public virtual VideoOS.WebRTC.ServerCommandService.LoginInfo Login(System.Guid instanceId, string currentToken) {
            return base.Channel.Login(instanceId, currentToken);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.LoginInfo> LoginAsync(System.Guid instanceId, string currentToken) {
            return base.Channel.LoginAsync(instanceId, currentToken);
        }
        
        public void Logout(System.Guid instanceId, string currentToken) {
            base.Channel.Logout(instanceId, currentToken);
        }
        
        public System.Threading.Tasks.Task LogoutAsync(System.Guid instanceId, string currentToken) {
            return base.Channel.LogoutAsync(instanceId, currentToken);
        }
        
        public string Authorize(string userDomainName, AuthorizationActionType type) {
            return base.Channel.Authorize(userDomainName, type);
        }
        
        public System.Threading.Tasks.Task<string> AuthorizeAsync(string userDomainName, VideoOS.WebRTC.ServerCommandService.AuthorizationActionType type) {
            return base.Channel.AuthorizeAsync(userDomainName, type);
        }
        
        public VideoOS.WebRTC.ServerCommandService.UserInfo GetUserInfo(string token) {
            return base.Channel.GetUserInfo(token);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.UserInfo> GetUserInfoAsync(string token) {
            return base.Channel.GetUserInfoAsync(token);
        }
        
        public virtual ConfigurationInfo GetConfiguration(string token) {
            return base.Channel.GetConfiguration(token);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ConfigurationInfo> GetConfigurationAsync(string token) {
            return base.Channel.GetConfigurationAsync(token);
        }
        
        public VideoOS.WebRTC.ServerCommandService.RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds) {
            return base.Channel.GetConfigurationRecorders(token, recorderIds);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.RecorderInfo[]> GetConfigurationRecordersAsync(string token, System.Guid[] recorderIds) {
            return base.Channel.GetConfigurationRecordersAsync(token, recorderIds);
        }
        
        public VideoOS.WebRTC.ServerCommandService.HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds) {
            return base.Channel.GetConfigurationHardware(token, hardwareIds);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.HardwareInfo[]> GetConfigurationHardwareAsync(string token, System.Guid[] hardwareIds) {
            return base.Channel.GetConfigurationHardwareAsync(token, hardwareIds);
        }
        
        public VideoOS.WebRTC.ServerCommandService.DeviceDisabledInfo[] GetDevicesDisabled(string token) {
            return base.Channel.GetDevicesDisabled(token);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.DeviceDisabledInfo[]> GetDevicesDisabledAsync(string token) {
            return base.Channel.GetDevicesDisabledAsync(token);
        }
        
        public System.Collections.DictionaryEntry[] GetVmoServicesList() {
            return base.Channel.GetVmoServicesList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.DictionaryEntry[]> GetVmoServicesListAsync() {
            return base.Channel.GetVmoServicesListAsync();
        }
        
        public VideoOS.WebRTC.ServerCommandService.ViewGroupInfo[] GetViewGroups(string token) {
            return base.Channel.GetViewGroups(token);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ViewGroupInfo[]> GetViewGroupsAsync(string token) {
            return base.Channel.GetViewGroupsAsync(token);
        }
        
        public VideoOS.Common.Proxy.Server.ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId) {
            return base.Channel.GetViewGroupData(token, viewGroupId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.ViewGroupInternal> GetViewGroupDataAsync(string token, System.Guid viewGroupId) {
            return base.Channel.GetViewGroupDataAsync(token, viewGroupId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupInternalData viewGroupdata) {
            return base.Channel.SetViewGroupData(token, viewGroupId, viewGroupdata);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SetViewGroupDataResultType> SetViewGroupDataAsync(string token, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupInternalData viewGroupdata) {
            return base.Channel.SetViewGroupDataAsync(token, viewGroupId, viewGroupdata);
        }
        
        public VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal(token, customSettingId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobalAsync(token, customSettingId);
        }
        
        public VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser(token, customSettingId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataUserAsync(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUserAsync(token, customSettingId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobalAsync(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType> SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUserAsync(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal2(token, customSettingId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal2Async(token, customSettingId);
        }
        
        public VideoOS.Common.Proxy.Server.CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser2(token, customSettingId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.Common.Proxy.Server.CustomSettingInternal> GetCustomSettingDataUser2Async(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser2Async(token, customSettingId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal2(token, customSettingId, customSettingData, forceOverride);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType> SetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal2Async(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser2(token, customSettingId, customSettingData, forceOverride);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.SetCustomSettingResultType> SetCustomSettingDataUser2Async(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser2Async(token, customSettingId, customSettingData, forceOverride);
        }
        
        public void EventTrigger(string token, System.Guid eventId) {
            base.Channel.EventTrigger(token, eventId);
        }
        
        public System.Threading.Tasks.Task EventTriggerAsync(string token, System.Guid eventId) {
            return base.Channel.EventTriggerAsync(token, eventId);
        }

        public void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata) {
            base.Channel.EventTriggerWithMetadata(token, eventId, metadata);
        }

        public System.Threading.Tasks.Task EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata) {
            return base.Channel.EventTriggerWithMetadataAsync(token, eventId, metadata);
        }

        public VideoOS.WebRTC.ServerCommandService.AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            return base.Channel.AlertsGetAroundWithSpan(token, alertIds, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.AlertOccurrence[]> AlertsGetAroundWithSpanAsync(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter) {
            return base.Channel.AlertsGetAroundWithSpanAsync(token, alertIds, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        
        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId) {
            base.Channel.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId);
        }
        
        public System.Threading.Tasks.Task MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId) {
            return base.Channel.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Change[] QueryChanges(string token, System.DateTime changesFrom) {
            return base.Channel.QueryChanges(token, changesFrom);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Change[]> QueryChangesAsync(string token, System.DateTime changesFrom) {
            return base.Channel.QueryChangesAsync(token, changesFrom);
        }

        public virtual RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId) {
            return base.Channel.QueryRecorderInfo(token, recorderId);
        }

        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.RecorderInfo> QueryRecorderInfoAsync(string token, System.Guid recorderId) {
            return base.Channel.QueryRecorderInfoAsync(token, recorderId);
        }

        public VideoOS.WebRTC.ServerCommandService.BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live) {
            return base.Channel.BookmarkGetNewReference(token, deviceId, live);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.BookmarkReference> BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live) {
            return base.Channel.BookmarkGetNewReferenceAsync(token, deviceId, live);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark> BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark> BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public void BookmarkDelete(string token, System.Guid bookmarkId) {
            base.Channel.BookmarkDelete(token, bookmarkId);
        }
        
        public System.Threading.Tasks.Task BookmarkDeleteAsync(string token, System.Guid bookmarkId) {
            return base.Channel.BookmarkDeleteAsync(token, bookmarkId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark BookmarkGet(string token, System.Guid bookmarkId) {
            return base.Channel.BookmarkGet(token, bookmarkId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark> BookmarkGetAsync(string token, System.Guid bookmarkId) {
            return base.Channel.BookmarkGetAsync(token, bookmarkId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark[]> BookmarkSearchTimeAsync(string token, System.DateTime time, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchTimeAsync(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark[]> BookmarkSearchTime2Async(string token, System.DateTime time, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchTime2Async(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark[]> BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public VideoOS.WebRTC.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.Bookmark[]> BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, VideoOS.WebRTC.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebRTC.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchFromBookmark2Async(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName) {
            base.Channel.RegisterIntegration(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }
        
        public System.Threading.Tasks.Task RegisterIntegrationAsync(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName) {
            return base.Channel.RegisterIntegrationAsync(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }
        
        public void RegisterPluginIntegrations(string token, string instanceId, VideoOS.WebRTC.ServerCommandService.IntegrationType integrationType, VideoOS.WebRTC.ServerCommandService.PluginIntegration[] pluginIntegrations) {
            base.Channel.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations);
        }
        
        public System.Threading.Tasks.Task RegisterPluginIntegrationsAsync(string token, string instanceId, VideoOS.WebRTC.ServerCommandService.IntegrationType integrationType, VideoOS.WebRTC.ServerCommandService.PluginIntegration[] pluginIntegrations) {
            return base.Channel.RegisterPluginIntegrationsAsync(token, instanceId, integrationType, pluginIntegrations);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live) {
            return base.Channel.MarkedDataGetNewReference(token, deviceId, live);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedDataReference> MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live) {
            return base.Channel.MarkedDataGetNewReferenceAsync(token, deviceId, live);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebRTC.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedDataResult> MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebRTC.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataCreateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebRTC.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedDataResult> MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebRTC.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataUpdateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds) {
            return base.Channel.MarkedDataDelete(token, markedDataIds);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedDataResult[]> MarkedDataDeleteAsync(string token, System.Guid[] markedDataIds) {
            return base.Channel.MarkedDataDeleteAsync(token, markedDataIds);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedData MarkedDataGet(string token, System.Guid markedDataId) {
            return base.Channel.MarkedDataGet(token, markedDataId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedData> MarkedDataGetAsync(string token, System.Guid markedDataId) {
            return base.Channel.MarkedDataGetAsync(token, markedDataId);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedData[]> MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearchAsync(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        public VideoOS.WebRTC.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.MarkedData[]> MarkedDataSearch2Async(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch2Async(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }

        public VideoOS.WebRTC.ServerCommandService.ClientProfile GetClientProfile(string token, bool withSetting) {
            return base.Channel.GetClientProfile(token, withSetting);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ClientProfile> GetClientProfileAsync(string token, bool withSetting) {
            return base.Channel.GetClientProfileAsync(token, withSetting);
        }
        
        public VideoOS.WebRTC.ServerCommandService.ClientProfile GetClientProfile2(string token, bool withSetting) {
            return base.Channel.GetClientProfile2(token, withSetting);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ClientProfile> GetClientProfile2Async(string token, bool withSetting) {
            return base.Channel.GetClientProfile2Async(token, withSetting);
        }
        
        public VideoOS.WebRTC.ServerCommandService.ClientProfile GetClientProfile3(string token, bool withSetting) {
            return base.Channel.GetClientProfile3(token, withSetting);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.ClientProfile> GetClientProfile3Async(string token, bool withSetting) {
            return base.Channel.GetClientProfile3Async(token, withSetting);
        }
        
        public VideoOS.WebRTC.ServerCommandService.PresetInfo[] GetPresets(string token, System.Guid deviceId) {
            return base.Channel.GetPresets(token, deviceId);
        }
        
        public System.Threading.Tasks.Task<VideoOS.WebRTC.ServerCommandService.PresetInfo[]> GetPresetsAsync(string token, System.Guid deviceId) {
            return base.Channel.GetPresetsAsync(token, deviceId);
        }
        
        public void DeletePreset(string token, System.Guid id, System.Guid deviceId) {
            base.Channel.DeletePreset(token, id, deviceId);
        }
        
        public System.Threading.Tasks.Task DeletePresetAsync(string token, System.Guid id, System.Guid deviceId) {
            return base.Channel.DeletePresetAsync(token, id, deviceId);
        }
        
        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName) {
            base.Channel.UpdatePresetName(token, id, deviceId, newName);
        }
        
        public System.Threading.Tasks.Task UpdatePresetNameAsync(string token, System.Guid id, System.Guid deviceId, string newName) {
            return base.Channel.UpdatePresetNameAsync(token, id, deviceId, newName);
        }
        
        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId) {
            base.Channel.UpdatePresetPosition(token, id, deviceId);
        }
        
        public System.Threading.Tasks.Task UpdatePresetPositionAsync(string token, System.Guid id, System.Guid deviceId) {
            return base.Channel.UpdatePresetPositionAsync(token, id, deviceId);
        }
        
        public System.Guid CreatePreset(string token, System.Guid deviceId, string name) {
            return base.Channel.CreatePreset(token, deviceId, name);
        }

        public System.Threading.Tasks.Task<System.Guid> CreatePresetAsync(string token, System.Guid deviceId, string name) {
            return base.Channel.CreatePresetAsync(token, deviceId, name);
        }
        
        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids) {
            base.Channel.OrderPresets(token, deviceId, ids);
        }
        
        public System.Threading.Tasks.Task OrderPresetsAsync(string token, System.Guid deviceId, System.Guid[] ids) {
            return base.Channel.OrderPresetsAsync(token, deviceId, ids);
        }
    }
}
