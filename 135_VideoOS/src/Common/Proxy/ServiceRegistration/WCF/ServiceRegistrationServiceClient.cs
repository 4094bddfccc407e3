#pragma warning disable 1591

namespace VideoOS.Common.Proxy.ServiceRegistration.WCF 
{
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceRegistrationServiceClient : System.ServiceModel.ClientBase<IServiceRegistrationService>, IServiceRegistrationService {
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginRegisterServiceDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndRegisterServiceDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterServiceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginRegisterServiceWithEndpointsDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndRegisterServiceWithEndpointsDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterServiceWithEndpointsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginUnregisterServiceDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndUnregisterServiceDelegate;
        
        private System.Threading.SendOrPostCallback onUnregisterServiceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginEnableServiceDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndEnableServiceDelegate;
        
        private System.Threading.SendOrPostCallback onEnableServiceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginGetServicesDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndGetServicesDelegate;
        
        private System.Threading.SendOrPostCallback onGetServicesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginGetServicesIncludingDisabledDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndGetServicesIncludingDisabledDelegate;
        
        private System.Threading.SendOrPostCallback onGetServicesIncludingDisabledCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginSetServiceDataDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndSetServiceDataDelegate;
        
        private System.Threading.SendOrPostCallback onSetServiceDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate onBeginGetServiceDataDelegate;
        
        private System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate onEndGetServiceDataDelegate;
        
        private System.Threading.SendOrPostCallback onGetServiceDataCompletedDelegate;
        
        public ServiceRegistrationServiceClient() {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceRegistrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceRegistrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<RegisterServiceCompletedEventArgs> RegisterServiceCompleted;
        
        public event System.EventHandler<RegisterServiceWithEndpointsCompletedEventArgs> RegisterServiceWithEndpointsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UnregisterServiceCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableServiceCompleted;
        
        public event System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted;
        
        public event System.EventHandler<GetServicesIncludingDisabledCompletedEventArgs> GetServicesIncludingDisabledCompleted;
        
        public event System.EventHandler<SetServiceDataCompletedEventArgs> SetServiceDataCompleted;
        
        public event System.EventHandler<GetServiceDataCompletedEventArgs> GetServiceDataCompleted;
        
        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            return base.Channel.RegisterService(type, instance, uri, name, description, customData);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterService(type, instance, uri, name, description, customData, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRegisterService(System.IAsyncResult result) {
            return base.Channel.EndRegisterService(result);
        }
        
        private System.IAsyncResult OnBeginRegisterService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid type = ((System.Guid)(inValues[0]));
            System.Guid instance = ((System.Guid)(inValues[1]));
            string[] uri = ((string[])(inValues[2]));
            string name = ((string)(inValues[3]));
            string description = ((string)(inValues[4]));
            string customData = ((string)(inValues[5]));
            return this.BeginRegisterService(type, instance, uri, name, description, customData, callback, asyncState);
        }
        
        private object[] OnEndRegisterService(System.IAsyncResult result) {
            bool retVal = this.EndRegisterService(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterServiceCompleted(object state) {
            if ((this.RegisterServiceCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterServiceCompleted(this, new RegisterServiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            this.RegisterServiceAsync(type, instance, uri, name, description, customData, null);
        }
        
        public void RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, object userState) {
            if ((this.onBeginRegisterServiceDelegate == null)) {
                this.onBeginRegisterServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginRegisterService);
            }
            if ((this.onEndRegisterServiceDelegate == null)) {
                this.onEndRegisterServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndRegisterService);
            }
            if ((this.onRegisterServiceCompletedDelegate == null)) {
                this.onRegisterServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterServiceCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterServiceDelegate, new object[] {
                        type,
                        instance,
                        uri,
                        name,
                        description,
                        customData}, this.onEndRegisterServiceDelegate, this.onRegisterServiceCompletedDelegate, userState);
        }
        
        public bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition) {
            return base.Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRegisterServiceWithEndpoints(System.IAsyncResult result) {
            return base.Channel.EndRegisterServiceWithEndpoints(result);
        }
        
        private System.IAsyncResult OnBeginRegisterServiceWithEndpoints(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid type = ((System.Guid)(inValues[0]));
            System.Guid instance = ((System.Guid)(inValues[1]));
            string[] uri = ((string[])(inValues[2]));
            string name = ((string)(inValues[3]));
            string description = ((string)(inValues[4]));
            string customData = ((string)(inValues[5]));
            string endpointDefinition = ((string)(inValues[6]));
            return this.BeginRegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition, callback, asyncState);
        }
        
        private object[] OnEndRegisterServiceWithEndpoints(System.IAsyncResult result) {
            bool retVal = this.EndRegisterServiceWithEndpoints(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterServiceWithEndpointsCompleted(object state) {
            if ((this.RegisterServiceWithEndpointsCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.RegisterServiceWithEndpointsCompleted(this, new RegisterServiceWithEndpointsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition) {
            this.RegisterServiceWithEndpointsAsync(type, instance, uri, name, description, customData, endpointDefinition, null);
        }
        
        public void RegisterServiceWithEndpointsAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition, object userState) {
            if ((this.onBeginRegisterServiceWithEndpointsDelegate == null)) {
                this.onBeginRegisterServiceWithEndpointsDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginRegisterServiceWithEndpoints);
            }
            if ((this.onEndRegisterServiceWithEndpointsDelegate == null)) {
                this.onEndRegisterServiceWithEndpointsDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndRegisterServiceWithEndpoints);
            }
            if ((this.onRegisterServiceWithEndpointsCompletedDelegate == null)) {
                this.onRegisterServiceWithEndpointsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterServiceWithEndpointsCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterServiceWithEndpointsDelegate, new object[] {
                        type,
                        instance,
                        uri,
                        name,
                        description,
                        customData,
                        endpointDefinition}, this.onEndRegisterServiceWithEndpointsDelegate, this.onRegisterServiceWithEndpointsCompletedDelegate, userState);
        }
        
        public void UnregisterService(System.Guid instance) {
            base.Channel.UnregisterService(instance);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnregisterService(System.Guid instance, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnregisterService(instance, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUnregisterService(System.IAsyncResult result) {
            base.Channel.EndUnregisterService(result);
        }
        
        private System.IAsyncResult OnBeginUnregisterService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instance = ((System.Guid)(inValues[0]));
            return this.BeginUnregisterService(instance, callback, asyncState);
        }
        
        private object[] OnEndUnregisterService(System.IAsyncResult result) {
            this.EndUnregisterService(result);
            return null;
        }
        
        private void OnUnregisterServiceCompleted(object state) {
            if ((this.UnregisterServiceCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.UnregisterServiceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UnregisterServiceAsync(System.Guid instance) {
            this.UnregisterServiceAsync(instance, null);
        }
        
        public void UnregisterServiceAsync(System.Guid instance, object userState) {
            if ((this.onBeginUnregisterServiceDelegate == null)) {
                this.onBeginUnregisterServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginUnregisterService);
            }
            if ((this.onEndUnregisterServiceDelegate == null)) {
                this.onEndUnregisterServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndUnregisterService);
            }
            if ((this.onUnregisterServiceCompletedDelegate == null)) {
                this.onUnregisterServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnregisterServiceCompleted);
            }
            base.InvokeAsync(this.onBeginUnregisterServiceDelegate, new object[] {
                        instance}, this.onEndUnregisterServiceDelegate, this.onUnregisterServiceCompletedDelegate, userState);
        }
        
        public void EnableService(System.Guid instance, bool enabled) {
            base.Channel.EnableService(instance, enabled);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableService(System.Guid instance, bool enabled, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableService(instance, enabled, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableService(System.IAsyncResult result) {
            base.Channel.EndEnableService(result);
        }
        
        private System.IAsyncResult OnBeginEnableService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instance = ((System.Guid)(inValues[0]));
            bool enabled = ((bool)(inValues[1]));
            return this.BeginEnableService(instance, enabled, callback, asyncState);
        }
        
        private object[] OnEndEnableService(System.IAsyncResult result) {
            this.EndEnableService(result);
            return null;
        }
        
        private void OnEnableServiceCompleted(object state) {
            if ((this.EnableServiceCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableServiceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnableServiceAsync(System.Guid instance, bool enabled) {
            this.EnableServiceAsync(instance, enabled, null);
        }
        
        public void EnableServiceAsync(System.Guid instance, bool enabled, object userState) {
            if ((this.onBeginEnableServiceDelegate == null)) {
                this.onBeginEnableServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginEnableService);
            }
            if ((this.onEndEnableServiceDelegate == null)) {
                this.onEndEnableServiceDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndEnableService);
            }
            if ((this.onEnableServiceCompletedDelegate == null)) {
                this.onEnableServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableServiceCompleted);
            }
            base.InvokeAsync(this.onBeginEnableServiceDelegate, new object[] {
                        instance,
                        enabled}, this.onEndEnableServiceDelegate, this.onEnableServiceCompletedDelegate, userState);
        }
        
        public ServiceInfo[] GetServices() {
            return base.Channel.GetServices();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServices(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServices(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServiceInfo[] EndGetServices(System.IAsyncResult result) {
            return base.Channel.EndGetServices(result);
        }
        
        private System.IAsyncResult OnBeginGetServices(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetServices(callback, asyncState);
        }
        
        private object[] OnEndGetServices(System.IAsyncResult result) {
            ServiceInfo[] retVal = this.EndGetServices(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServicesCompleted(object state) {
            if ((this.GetServicesCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServicesCompleted(this, new GetServicesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServicesAsync() {
            this.GetServicesAsync(null);
        }
        
        public void GetServicesAsync(object userState) {
            if ((this.onBeginGetServicesDelegate == null)) {
                this.onBeginGetServicesDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginGetServices);
            }
            if ((this.onEndGetServicesDelegate == null)) {
                this.onEndGetServicesDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndGetServices);
            }
            if ((this.onGetServicesCompletedDelegate == null)) {
                this.onGetServicesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServicesCompleted);
            }
            base.InvokeAsync(this.onBeginGetServicesDelegate, null, this.onEndGetServicesDelegate, this.onGetServicesCompletedDelegate, userState);
        }
        
        public ServiceInfo[] GetServicesIncludingDisabled() {
            return base.Channel.GetServicesIncludingDisabled();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServicesIncludingDisabled(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServicesIncludingDisabled(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServiceInfo[] EndGetServicesIncludingDisabled(System.IAsyncResult result) {
            return base.Channel.EndGetServicesIncludingDisabled(result);
        }
        
        private System.IAsyncResult OnBeginGetServicesIncludingDisabled(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetServicesIncludingDisabled(callback, asyncState);
        }
        
        private object[] OnEndGetServicesIncludingDisabled(System.IAsyncResult result) {
            ServiceInfo[] retVal = this.EndGetServicesIncludingDisabled(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServicesIncludingDisabledCompleted(object state) {
            if ((this.GetServicesIncludingDisabledCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServicesIncludingDisabledCompleted(this, new GetServicesIncludingDisabledCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServicesIncludingDisabledAsync() {
            this.GetServicesIncludingDisabledAsync(null);
        }
        
        public void GetServicesIncludingDisabledAsync(object userState) {
            if ((this.onBeginGetServicesIncludingDisabledDelegate == null)) {
                this.onBeginGetServicesIncludingDisabledDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginGetServicesIncludingDisabled);
            }
            if ((this.onEndGetServicesIncludingDisabledDelegate == null)) {
                this.onEndGetServicesIncludingDisabledDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndGetServicesIncludingDisabled);
            }
            if ((this.onGetServicesIncludingDisabledCompletedDelegate == null)) {
                this.onGetServicesIncludingDisabledCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServicesIncludingDisabledCompleted);
            }
            base.InvokeAsync(this.onBeginGetServicesIncludingDisabledDelegate, null, this.onEndGetServicesIncludingDisabledDelegate, this.onGetServicesIncludingDisabledCompletedDelegate, userState);
        }
        
        public bool SetServiceData(System.Guid instance, string customData) {
            return base.Channel.SetServiceData(instance, customData);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetServiceData(System.Guid instance, string customData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetServiceData(instance, customData, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndSetServiceData(System.IAsyncResult result) {
            return base.Channel.EndSetServiceData(result);
        }
        
        private System.IAsyncResult OnBeginSetServiceData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instance = ((System.Guid)(inValues[0]));
            string customData = ((string)(inValues[1]));
            return this.BeginSetServiceData(instance, customData, callback, asyncState);
        }
        
        private object[] OnEndSetServiceData(System.IAsyncResult result) {
            bool retVal = this.EndSetServiceData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetServiceDataCompleted(object state) {
            if ((this.SetServiceDataCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetServiceDataCompleted(this, new SetServiceDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetServiceDataAsync(System.Guid instance, string customData) {
            this.SetServiceDataAsync(instance, customData, null);
        }
        
        public void SetServiceDataAsync(System.Guid instance, string customData, object userState) {
            if ((this.onBeginSetServiceDataDelegate == null)) {
                this.onBeginSetServiceDataDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginSetServiceData);
            }
            if ((this.onEndSetServiceDataDelegate == null)) {
                this.onEndSetServiceDataDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndSetServiceData);
            }
            if ((this.onSetServiceDataCompletedDelegate == null)) {
                this.onSetServiceDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetServiceDataCompleted);
            }
            base.InvokeAsync(this.onBeginSetServiceDataDelegate, new object[] {
                        instance,
                        customData}, this.onEndSetServiceDataDelegate, this.onSetServiceDataCompletedDelegate, userState);
        }
        
        public string GetServiceData(System.Guid instance) {
            return base.Channel.GetServiceData(instance);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceData(System.Guid instance, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceData(instance, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetServiceData(System.IAsyncResult result) {
            return base.Channel.EndGetServiceData(result);
        }
        
        private System.IAsyncResult OnBeginGetServiceData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instance = ((System.Guid)(inValues[0]));
            return this.BeginGetServiceData(instance, callback, asyncState);
        }
        
        private object[] OnEndGetServiceData(System.IAsyncResult result) {
            string retVal = this.EndGetServiceData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServiceDataCompleted(object state) {
            if ((this.GetServiceDataCompleted != null)) {
                System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServiceRegistrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceDataCompleted(this, new GetServiceDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServiceDataAsync(System.Guid instance) {
            this.GetServiceDataAsync(instance, null);
        }
        
        public void GetServiceDataAsync(System.Guid instance, object userState) {
            if ((this.onBeginGetServiceDataDelegate == null)) {
                this.onBeginGetServiceDataDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.BeginOperationDelegate(this.OnBeginGetServiceData);
            }
            if ((this.onEndGetServiceDataDelegate == null)) {
                this.onEndGetServiceDataDelegate = new System.ServiceModel.ClientBase<IServiceRegistrationService>.EndOperationDelegate(this.OnEndGetServiceData);
            }
            if ((this.onGetServiceDataCompletedDelegate == null)) {
                this.onGetServiceDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServiceDataCompleted);
            }
            base.InvokeAsync(this.onBeginGetServiceDataDelegate, new object[] {
                        instance}, this.onEndGetServiceDataDelegate, this.onGetServiceDataCompletedDelegate, userState);
        }
    }
}
#pragma warning restore 1591
