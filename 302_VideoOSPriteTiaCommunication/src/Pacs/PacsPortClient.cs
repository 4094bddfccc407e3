namespace VideoOS.PriteTia.Communication.Pacs {
    using System;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    
    
    public partial class PACSPortClient : System.ServiceModel.ClientBase<VideoOS.PriteTia.Communication.Pacs.PACSPort>, VideoOS.PriteTia.Communication.Pacs.PACSPort {
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetServiceCapabilitiesDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetServiceCapabilitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetServiceCapabilitiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessPointInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessPointInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPointInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessPointInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessPointInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPointInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAreaInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAreaInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAreaInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAreaInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAreaInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetAreaInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessPointStateDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessPointStateDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPointStateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginEnableAccessPointDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndEnableAccessPointDelegate;
        
        private System.Threading.SendOrPostCallback onEnableAccessPointCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginDisableAccessPointDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndDisableAccessPointDelegate;
        
        private System.Threading.SendOrPostCallback onDisableAccessPointCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginExternalAuthorizationDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndExternalAuthorizationDelegate;
        
        private System.Threading.SendOrPostCallback onExternalAuthorizationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessPointListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessPointListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPointListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessPointDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessPointDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPointCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetAccessPointDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetAccessPointDelegate;
        
        private System.Threading.SendOrPostCallback onSetAccessPointCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveAccessPointDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveAccessPointDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAccessPointCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAreaListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAreaListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAreaListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAreaDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAreaDelegate;
        
        private System.Threading.SendOrPostCallback onGetAreaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetAreaDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetAreaDelegate;
        
        private System.Threading.SendOrPostCallback onSetAreaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveAreaDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveAreaDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAreaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessControllerInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessControllerInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessControllerInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessControllerInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessControllerInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessControllerInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessControllerListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessControllerListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessControllerListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessControllerDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessControllerDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessControllerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetAccessControllerDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetAccessControllerDelegate;
        
        private System.Threading.SendOrPostCallback onSetAccessControllerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveAccessControllerDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveAccessControllerDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAccessControllerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetStandardAttributeListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetStandardAttributeListDelegate;
        
        private System.Threading.SendOrPostCallback onGetStandardAttributeListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetVendorAttributeListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetVendorAttributeListDelegate;
        
        private System.Threading.SendOrPostCallback onGetVendorAttributeListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginVerifyRequestDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndVerifyRequestDelegate;
        
        private System.Threading.SendOrPostCallback onVerifyRequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRequestAccessDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRequestAccessDelegate;
        
        private System.Threading.SendOrPostCallback onRequestAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetCredentialInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetCredentialInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetCredentialInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetCredentialInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetCredentialInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetCredentialInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginEnableCredentialDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndEnableCredentialDelegate;
        
        private System.Threading.SendOrPostCallback onEnableCredentialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginDisableCredentialDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndDisableCredentialDelegate;
        
        private System.Threading.SendOrPostCallback onDisableCredentialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetCredentialListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetCredentialListDelegate;
        
        private System.Threading.SendOrPostCallback onGetCredentialListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetCredentialDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetCredentialDelegate;
        
        private System.Threading.SendOrPostCallback onGetCredentialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetCredentialDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetCredentialDelegate;
        
        private System.Threading.SendOrPostCallback onSetCredentialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveCredentialDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveCredentialDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveCredentialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessProfileInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessProfileInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessProfileInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessProfileInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessProfileInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessProfileInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessProfileListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessProfileListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessProfileListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAccessProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAccessProfileDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetAccessProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetAccessProfileDelegate;
        
        private System.Threading.SendOrPostCallback onSetAccessProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveAccessProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveAccessProfileDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAccessProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAuthenticationProfileInfoListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAuthenticationProfileInfoListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthenticationProfileInfoListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAuthenticationProfileInfoDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAuthenticationProfileInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthenticationProfileInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAuthenticationProfileListDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAuthenticationProfileListDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthenticationProfileListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetAuthenticationProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetAuthenticationProfileDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthenticationProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginSetAuthenticationProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndSetAuthenticationProfileDelegate;
        
        private System.Threading.SendOrPostCallback onSetAuthenticationProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginRemoveAuthenticationProfileDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndRemoveAuthenticationProfileDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAuthenticationProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetIdMatchOperatorsDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetIdMatchOperatorsDelegate;
        
        private System.Threading.SendOrPostCallback onGetIdMatchOperatorsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate onBeginGetRuleOperatorsDelegate;
        
        private System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate onEndGetRuleOperatorsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRuleOperatorsCompletedDelegate;
        
        public PACSPortClient() {
        }
        
        public PACSPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PACSPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PACSPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PACSPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetServiceCapabilitiesCompletedEventArgs> GetServiceCapabilitiesCompleted;
        
        public event System.EventHandler<GetAccessPointInfoListCompletedEventArgs> GetAccessPointInfoListCompleted;
        
        public event System.EventHandler<GetAccessPointInfoCompletedEventArgs> GetAccessPointInfoCompleted;
        
        public event System.EventHandler<GetAreaInfoListCompletedEventArgs> GetAreaInfoListCompleted;
        
        public event System.EventHandler<GetAreaInfoCompletedEventArgs> GetAreaInfoCompleted;
        
        public event System.EventHandler<GetAccessPointStateCompletedEventArgs> GetAccessPointStateCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableAccessPointCompleted;
    }
}
