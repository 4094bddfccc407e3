namespace VideoOS.WebService.Common.ServerCommandService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServerCommandServiceClient : System.ServiceModel.ClientBase<VideoOS.WebService.Common.ServerCommandService.IServerCommandService>, VideoOS.WebService.Common.ServerCommandService.IServerCommandService {
        
        public ServerCommandServiceClient() {
        }
       
#if NETFRAMEWORK
        public ServerCommandServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServerCommandServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerCommandServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
#endif
        public ServerCommandServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public string GetServerVersion() {
            return base.Channel.GetServerVersion();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ProductInfo GetProductInfo() {
            return base.Channel.GetProductInfo();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SystemLicenseInfo GetSystemLicenseInfo() {
            return base.Channel.GetSystemLicenseInfo();
        }

        public VideoOS.WebService.Common.ServerCommandService.SmartClientVersion GetSmartClientVersion() {
            return base.Channel.GetSmartClientVersion();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision) {
            return base.Channel.CheckSmartClientVersion(major, minor, revision);
        }
        
        public bool IsOnline() {
            return base.Channel.IsOnline();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.LoginInfo Login(System.Guid instanceId, string currentToken) {
            return base.Channel.Login(instanceId, currentToken);
        }
        
        public void Logout(System.Guid instanceId, string currentToken) {
            base.Channel.Logout(instanceId, currentToken);
        }
        
        public string Authorize(string userDomainName, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType type) {
            return base.Channel.Authorize(userDomainName, type);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.UserInfo GetUserInfo(string token) {
            return base.Channel.GetUserInfo(token);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ConfigurationInfo GetConfiguration(string token) {
            return base.Channel.GetConfiguration(token);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds) {
            return base.Channel.GetConfigurationRecorders(token, recorderIds);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds) {
            return base.Channel.GetConfigurationHardware(token, hardwareIds);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.DeviceDisabledInfo[] GetDevicesDisabled(string token) {
            return base.Channel.GetDevicesDisabled(token);
        }
        
        public System.Collections.DictionaryEntry[] GetVmoServicesList() {
            return base.Channel.GetVmoServicesList();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo[] GetViewGroups(string token) {
            return base.Channel.GetViewGroups(token);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId) {
            return base.Channel.GetViewGroupData(token, viewGroupId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, VideoOS.WebService.Common.ServerCommandService.ViewGroupInternalData viewGroupdata) {
            return base.Channel.SetViewGroupData(token, viewGroupId, viewGroupdata);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal(token, customSettingId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal2(token, customSettingId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser(token, customSettingId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser2(token, customSettingId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal2(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser2(token, customSettingId, customSettingData, forceOverride);
        }
        
        public void EventTrigger(string token, System.Guid eventId) {
            base.Channel.EventTrigger(token, eventId);
        }
        
        public void EventTriggerWithMetadata(string token, System.Guid eventId, VideoOS.WebService.Common.ServerCommandService.KeyValue[] metadata) {
            base.Channel.EventTriggerWithMetadata(token, eventId, metadata);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, VideoOS.WebService.Common.ServerCommandService.TimeDuration maxTimeBefore, int maxCountBefore, VideoOS.WebService.Common.ServerCommandService.TimeDuration maxTimeAfter, int maxCountAfter) {
            return base.Channel.AlertsGetAroundWithSpan(token, alertIds, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        
        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId) {
            base.Channel.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Change[] QueryChanges(string token, System.DateTime changesFrom) {
            return base.Channel.QueryChanges(token, changesFrom);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId) {
            return base.Channel.QueryRecorderInfo(token, recorderId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live) {
            return base.Channel.BookmarkGetNewReference(token, deviceId, live);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        public void BookmarkDelete(string token, System.Guid bookmarkId) {
            base.Channel.BookmarkDelete(token, bookmarkId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark BookmarkGet(string token, System.Guid bookmarkId) {
            return base.Channel.BookmarkGet(token, bookmarkId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, VideoOS.WebService.Common.ServerCommandService.TimeDuration timeLimit, int countLimit, VideoOS.WebService.Common.ServerCommandService.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        public void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName) {
            base.Channel.RegisterIntegration(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }
        
        public void RegisterPluginIntegrations(string token, string instanceId, VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType, VideoOS.WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations) {
            base.Channel.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live) {
            return base.Channel.MarkedDataGetNewReference(token, deviceId, live);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.WebService.Common.ServerCommandService.RetentionOption retentionOption) {
            return base.Channel.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds) {
            return base.Channel.MarkedDataDelete(token, markedDataIds);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, System.Guid markedDataId) {
            return base.Channel.MarkedDataGet(token, markedDataId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.WebService.Common.ServerCommandService.SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile(string token, bool withSetting) {
            return base.Channel.GetClientProfile(token, withSetting);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile2(string token, bool withSetting) {
            return base.Channel.GetClientProfile2(token, withSetting);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile3(string token, bool withSetting) {
            return base.Channel.GetClientProfile3(token, withSetting);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids) {
            return base.Channel.QuerySystemMonitorStateSourcesByIds(ids);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types) {
            return base.Channel.QuerySystemMonitorStateSourcesByTypes(types);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.PresetInfo[] GetPresets(string token, System.Guid deviceId) {
            return base.Channel.GetPresets(token, deviceId);
        }
        
        public void DeletePreset(string token, System.Guid id, System.Guid deviceId) {
            base.Channel.DeletePreset(token, id, deviceId);
        }
        
        public void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName) {
            base.Channel.UpdatePresetName(token, id, deviceId, newName);
        }
        
        public void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId) {
            base.Channel.UpdatePresetPosition(token, id, deviceId);
        }
        
        public System.Guid CreatePreset(string token, System.Guid deviceId, string name) {
            return base.Channel.CreatePreset(token, deviceId, name);
        }
        
        public void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids) {
            base.Channel.OrderPresets(token, deviceId, ids);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd) {
            return base.Channel.RestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd) {
            return base.Channel.RestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId) {
            return base.Channel.RestrictedMediaDelete(restrictedMediaId);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] RestrictedMediaQueryAll() {
            return base.Channel.RestrictedMediaQueryAll();
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart) {
            return base.Channel.RestrictedMediaLiveModeEnter(deviceIds, timeStart);
        }
        
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd) {
            return base.Channel.RestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd);
        }

        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult VideoOS.WebService.Common.ServerCommandService.IServerCommandService.RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart) {
            return base.Channel.RestrictedMediaLiveUpdate(deviceIds, timeStart);
        }
        
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLiveResult VideoOS.WebService.Common.ServerCommandService.IServerCommandService.RestrictedMediaLiveDelete(System.Guid[] deviceIds) {
            return base.Channel.RestrictedMediaLiveDelete(deviceIds);
        }
        
        VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive[] VideoOS.WebService.Common.ServerCommandService.IServerCommandService.RestrictedMediaLiveQueryAll() {
            return base.Channel.RestrictedMediaLiveQueryAll();
        }
    }
}
