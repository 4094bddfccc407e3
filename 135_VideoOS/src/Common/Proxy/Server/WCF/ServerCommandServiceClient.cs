namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    
    
    public partial class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>, IServerCommandService {
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetVersionDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetServerVersionDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetServerVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetServerVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetProductInfoDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetProductInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetSystemLicenseInfoDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetSystemLicenseInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemLicenseInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetSmartClientVersionDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetSmartClientVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetSmartClientVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginCheckSmartClientVersionDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndCheckSmartClientVersionDelegate;
        
        private System.Threading.SendOrPostCallback onCheckSmartClientVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginIsOnlineDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndIsOnlineDelegate;
        
        private System.Threading.SendOrPostCallback onIsOnlineCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginLoginDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndLoginDelegate;
        
        private System.Threading.SendOrPostCallback onLoginCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginLogoutDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndLogoutDelegate;
        
        private System.Threading.SendOrPostCallback onLogoutCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginAuthorizeDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndAuthorizeDelegate;
        
        private System.Threading.SendOrPostCallback onAuthorizeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetUserInfoDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetUserInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetConfigurationRecordersDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetConfigurationRecordersDelegate;
        
        private System.Threading.SendOrPostCallback onGetConfigurationRecordersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetConfigurationHardwareDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetConfigurationHardwareDelegate;
        
        private System.Threading.SendOrPostCallback onGetConfigurationHardwareCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetDevicesDisabledDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetDevicesDisabledDelegate;
        
        private System.Threading.SendOrPostCallback onGetDevicesDisabledCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetVmoServicesListDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetVmoServicesListDelegate;
        
        private System.Threading.SendOrPostCallback onGetVmoServicesListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetViewGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetViewGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetViewGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetViewGroupDataDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetViewGroupDataDelegate;
        
        private System.Threading.SendOrPostCallback onGetViewGroupDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginSetViewGroupDataDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndSetViewGroupDataDelegate;
        
        private System.Threading.SendOrPostCallback onSetViewGroupDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetCustomSettingDataGlobalDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetCustomSettingDataGlobalDelegate;
        
        private System.Threading.SendOrPostCallback onGetCustomSettingDataGlobalCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetCustomSettingDataUserDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetCustomSettingDataUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetCustomSettingDataUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginSetCustomSettingDataGlobalDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndSetCustomSettingDataGlobalDelegate;
        
        private System.Threading.SendOrPostCallback onSetCustomSettingDataGlobalCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginSetCustomSettingDataUserDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndSetCustomSettingDataUserDelegate;
        
        private System.Threading.SendOrPostCallback onSetCustomSettingDataUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetCustomSettingDataGlobal2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetCustomSettingDataGlobal2Delegate;
        
        private System.Threading.SendOrPostCallback onGetCustomSettingDataGlobal2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetCustomSettingDataUser2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetCustomSettingDataUser2Delegate;
        
        private System.Threading.SendOrPostCallback onGetCustomSettingDataUser2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginSetCustomSettingDataGlobal2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndSetCustomSettingDataGlobal2Delegate;
        
        private System.Threading.SendOrPostCallback onSetCustomSettingDataGlobal2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginSetCustomSettingDataUser2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndSetCustomSettingDataUser2Delegate;
        
        private System.Threading.SendOrPostCallback onSetCustomSettingDataUser2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginEventTriggerDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndEventTriggerDelegate;
        
        private System.Threading.SendOrPostCallback onEventTriggerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginEventTriggerWithMetadataDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndEventTriggerWithMetadataDelegate;
        
        private System.Threading.SendOrPostCallback onEventTriggerWithMetadataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMatrixMonitorActivateCameraDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMatrixMonitorActivateCameraDelegate;
        
        private System.Threading.SendOrPostCallback onMatrixMonitorActivateCameraCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginQueryChangesDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndQueryChangesDelegate;
        
        private System.Threading.SendOrPostCallback onQueryChangesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginQueryRecorderInfoDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndQueryRecorderInfoDelegate;
        
        private System.Threading.SendOrPostCallback onQueryRecorderInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkGetNewReferenceDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkGetNewReferenceDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkGetNewReferenceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkCreateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkCreateDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkCreateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkDeleteDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkDeleteDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkDeleteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkGetDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkGetDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkGetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkSearchTimeDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkSearchTimeDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkSearchTimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkSearchTime2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkSearchTime2Delegate;
        
        private System.Threading.SendOrPostCallback onBookmarkSearchTime2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkSearchFromBookmarkDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkSearchFromBookmarkDelegate;
        
        private System.Threading.SendOrPostCallback onBookmarkSearchFromBookmarkCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginBookmarkSearchFromBookmark2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndBookmarkSearchFromBookmark2Delegate;
        
        private System.Threading.SendOrPostCallback onBookmarkSearchFromBookmark2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataGetNewReferenceDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataGetNewReferenceDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataGetNewReferenceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataCreateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataCreateDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataCreateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataDeleteDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataDeleteDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataDeleteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataGetDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataGetDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataGetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataSearchDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataSearchDelegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataSearchCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginMarkedDataSearch2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndMarkedDataSearch2Delegate;
        
        private System.Threading.SendOrPostCallback onMarkedDataSearch2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaCreateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaCreateDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaCreateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaDeleteDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaDeleteDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaDeleteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaQueryAllDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaQueryAllDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaQueryAllCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaLiveModeEnterDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaLiveModeEnterDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaLiveModeEnterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaLiveModeExitDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaLiveModeExitDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaLiveModeExitCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaLiveUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaLiveUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaLiveUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaLiveDeleteDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaLiveDeleteDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaLiveDeleteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginRestrictedMediaLiveQueryAllDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndRestrictedMediaLiveQueryAllDelegate;
        
        private System.Threading.SendOrPostCallback onRestrictedMediaLiveQueryAllCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetClientProfileDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetClientProfileDelegate;
        
        private System.Threading.SendOrPostCallback onGetClientProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetClientProfile2Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetClientProfile2Delegate;
        
        private System.Threading.SendOrPostCallback onGetClientProfile2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetClientProfile3Delegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetClientProfile3Delegate;
        
        private System.Threading.SendOrPostCallback onGetClientProfile3CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginGetPresetsDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndGetPresetsDelegate;
        
        private System.Threading.SendOrPostCallback onGetPresetsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginDeletePresetDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndDeletePresetDelegate;
        
        private System.Threading.SendOrPostCallback onDeletePresetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginUpdatePresetNameDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndUpdatePresetNameDelegate;
        
        private System.Threading.SendOrPostCallback onUpdatePresetNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginUpdatePresetPositionDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndUpdatePresetPositionDelegate;
        
        private System.Threading.SendOrPostCallback onUpdatePresetPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginCreatePresetDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndCreatePresetDelegate;
        
        private System.Threading.SendOrPostCallback onCreatePresetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate onBeginOrderPresetsDelegate;
        
        private System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate onEndOrderPresetsDelegate;
        
        private System.Threading.SendOrPostCallback onOrderPresetsCompletedDelegate;
        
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
        
        public event System.EventHandler<GetVersionCompletedEventArgs> GetVersionCompleted;

        public event System.EventHandler<GetServerVersionCompletedEventArgs> GetServerVersionCompleted;

        public event System.EventHandler<GetProductInfoCompletedEventArgs> GetProductInfoCompleted;

        public event System.EventHandler<GetSystemLicenseInfoCompletedEventArgs> GetSystemLicenseInfoCompleted;

        public event System.EventHandler<GetSmartClientVersionCompletedEventArgs> GetSmartClientVersionCompleted;

        public event System.EventHandler<CheckSmartClientVersionCompletedEventArgs> CheckSmartClientVersionCompleted;

        public event System.EventHandler<IsOnlineCompletedEventArgs> IsOnlineCompleted;

        public event System.EventHandler<LoginCompletedEventArgs> LoginCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoutCompleted;

        public event System.EventHandler<AuthorizeCompletedEventArgs> AuthorizeCompleted;

        public event System.EventHandler<GetUserInfoCompletedEventArgs> GetUserInfoCompleted;

        public event System.EventHandler<GetConfigurationCompletedEventArgs> GetConfigurationCompleted;

        public event System.EventHandler<GetConfigurationRecordersCompletedEventArgs> GetConfigurationRecordersCompleted;

        public event System.EventHandler<GetConfigurationHardwareCompletedEventArgs> GetConfigurationHardwareCompleted;

        public event System.EventHandler<GetDevicesDisabledCompletedEventArgs> GetDevicesDisabledCompleted;

        public event System.EventHandler<GetVmoServicesListCompletedEventArgs> GetVmoServicesListCompleted;

        public event System.EventHandler<GetViewGroupsCompletedEventArgs> GetViewGroupsCompleted;

        public event System.EventHandler<GetViewGroupDataCompletedEventArgs> GetViewGroupDataCompleted;

        public event System.EventHandler<SetViewGroupDataCompletedEventArgs> SetViewGroupDataCompleted;

        public event System.EventHandler<GetCustomSettingDataGlobalCompletedEventArgs> GetCustomSettingDataGlobalCompleted;

        public event System.EventHandler<GetCustomSettingDataUserCompletedEventArgs> GetCustomSettingDataUserCompleted;

        public event System.EventHandler<SetCustomSettingDataGlobalCompletedEventArgs> SetCustomSettingDataGlobalCompleted;

        public event System.EventHandler<SetCustomSettingDataUserCompletedEventArgs> SetCustomSettingDataUserCompleted;

        public event System.EventHandler<GetCustomSettingDataGlobal2CompletedEventArgs> GetCustomSettingDataGlobal2Completed;

        public event System.EventHandler<GetCustomSettingDataUser2CompletedEventArgs> GetCustomSettingDataUser2Completed;

        public event System.EventHandler<SetCustomSettingDataGlobal2CompletedEventArgs> SetCustomSettingDataGlobal2Completed;

        public event System.EventHandler<SetCustomSettingDataUser2CompletedEventArgs> SetCustomSettingDataUser2Completed;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EventTriggerCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EventTriggerWithMetadataCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MatrixMonitorActivateCameraCompleted;

        public event System.EventHandler<QueryChangesCompletedEventArgs> QueryChangesCompleted;

        public event System.EventHandler<QueryRecorderInfoCompletedEventArgs> QueryRecorderInfoCompleted;

        public event System.EventHandler<BookmarkGetNewReferenceCompletedEventArgs> BookmarkGetNewReferenceCompleted;

        public event System.EventHandler<BookmarkCreateCompletedEventArgs> BookmarkCreateCompleted;

        public event System.EventHandler<BookmarkUpdateCompletedEventArgs> BookmarkUpdateCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> BookmarkDeleteCompleted;

        public event System.EventHandler<BookmarkGetCompletedEventArgs> BookmarkGetCompleted;

        public event System.EventHandler<BookmarkSearchTimeCompletedEventArgs> BookmarkSearchTimeCompleted;

        public event System.EventHandler<BookmarkSearchTime2CompletedEventArgs> BookmarkSearchTime2Completed;

        public event System.EventHandler<BookmarkSearchFromBookmarkCompletedEventArgs> BookmarkSearchFromBookmarkCompleted;

        public event System.EventHandler<BookmarkSearchFromBookmark2CompletedEventArgs> BookmarkSearchFromBookmark2Completed;

        public event System.EventHandler<MarkedDataGetNewReferenceCompletedEventArgs> MarkedDataGetNewReferenceCompleted;

        public event System.EventHandler<MarkedDataCreateCompletedEventArgs> MarkedDataCreateCompleted;

        public event System.EventHandler<MarkedDataUpdateCompletedEventArgs> MarkedDataUpdateCompleted;

        public event System.EventHandler<MarkedDataDeleteCompletedEventArgs> MarkedDataDeleteCompleted;

        public event System.EventHandler<MarkedDataGetCompletedEventArgs> MarkedDataGetCompleted;

        public event System.EventHandler<MarkedDataSearchCompletedEventArgs> MarkedDataSearchCompleted;

        public event System.EventHandler<MarkedDataSearch2CompletedEventArgs> MarkedDataSearch2Completed;

        public event System.EventHandler<RestrictedMediaCreateCompletedEventArgs> RestrictedMediaCreateCompleted;

        public event System.EventHandler<RestrictedMediaUpdateCompletedEventArgs> RestrictedMediaUpdateCompleted;

        public event System.EventHandler<RestrictedMediaDeleteCompletedEventArgs> RestrictedMediaDeleteCompleted;

        public event System.EventHandler<RestrictedMediaQueryAllCompletedEventArgs> RestrictedMediaQueryAllCompleted;

        public event System.EventHandler<RestrictedMediaLiveModeEnterCompletedEventArgs> RestrictedMediaLiveModeEnterCompleted;

        public event System.EventHandler<RestrictedMediaLiveModeExitCompletedEventArgs> RestrictedMediaLiveModeExitCompleted;

        public event System.EventHandler<RestrictedMediaLiveUpdateCompletedEventArgs> RestrictedMediaLiveUpdateCompleted;

        public event System.EventHandler<RestrictedMediaLiveDeleteCompletedEventArgs> RestrictedMediaLiveDeleteCompleted;

        public event System.EventHandler<RestrictedMediaLiveQueryAllCompletedEventArgs> RestrictedMediaLiveQueryAllCompleted;

        public event System.EventHandler<GetClientProfileCompletedEventArgs> GetClientProfileCompleted;

        public event System.EventHandler<GetClientProfile2CompletedEventArgs> GetClientProfile2Completed;

        public event System.EventHandler<GetClientProfile3CompletedEventArgs> GetClientProfile3Completed;

        public event System.EventHandler<GetPresetsCompletedEventArgs> GetPresetsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeletePresetCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdatePresetNameCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdatePresetPositionCompleted;
    }
}
