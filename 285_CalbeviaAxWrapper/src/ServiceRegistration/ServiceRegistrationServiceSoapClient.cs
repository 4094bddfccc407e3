#pragma warning disable 1591

namespace Calbevia.AxWrapper.ServiceRegistration {
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class ServiceRegistrationServiceSoapClient : System.ServiceModel.ClientBase<ServiceRegistrationServiceSoap>, ServiceRegistrationServiceSoap {
        
        private BeginOperationDelegate onBeginRegisterServiceDelegate;
        
        private EndOperationDelegate onEndRegisterServiceDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterServiceCompletedDelegate;
        
        private BeginOperationDelegate onBeginUnregisterServiceDelegate;
        
        private EndOperationDelegate onEndUnregisterServiceDelegate;
        
        private System.Threading.SendOrPostCallback onUnregisterServiceCompletedDelegate;
        
        private BeginOperationDelegate onBeginEnableServiceDelegate;
        
        private EndOperationDelegate onEndEnableServiceDelegate;
        
        private System.Threading.SendOrPostCallback onEnableServiceCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetServicesDelegate;
        
        private EndOperationDelegate onEndGetServicesDelegate;
        
        private System.Threading.SendOrPostCallback onGetServicesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetServicesIncludingDisabledDelegate;
        
        private EndOperationDelegate onEndGetServicesIncludingDisabledDelegate;
        
        private System.Threading.SendOrPostCallback onGetServicesIncludingDisabledCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetServiceDataDelegate;
        
        private EndOperationDelegate onEndSetServiceDataDelegate;
        
        private System.Threading.SendOrPostCallback onSetServiceDataCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetServiceDataDelegate;
        
        private EndOperationDelegate onEndGetServiceDataDelegate;
        
        private System.Threading.SendOrPostCallback onGetServiceDataCompletedDelegate;
        
        /// <remarks/>
        public ServiceRegistrationServiceSoapClient() {
        }
        
        /// <remarks/>
        public ServiceRegistrationServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public ServiceRegistrationServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ServiceRegistrationServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public ServiceRegistrationServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public event System.EventHandler<RegisterServiceCompletedEventArgs> RegisterServiceCompleted;

        /// <remarks/>
        public event System.EventHandler<UnregisterServiceCompletedEventArgs> UnregisterServiceCompleted;

        /// <remarks/>
        public event System.EventHandler<EnableServiceCompletedEventArgs> EnableServiceCompleted;

        /// <remarks/>
        public event System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted;

        /// <remarks/>
        public event System.EventHandler<GetServicesIncludingDisabledCompletedEventArgs> GetServicesIncludingDisabledCompleted;

        /// <remarks/>
        public event System.EventHandler<SetServiceDataCompletedEventArgs> SetServiceDataCompleted;

        /// <remarks/>
        public event System.EventHandler<GetServiceDataCompletedEventArgs> GetServiceDataCompleted;

        /// <remarks/>
        public RegisterServiceResponse RegisterService(RegisterServiceRequest request) {
            return base.Channel.RegisterService(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRegisterService(RegisterServiceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterService(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RegisterServiceResponse EndRegisterService(System.IAsyncResult result) {
            return base.Channel.EndRegisterService(result);
        }
        
        private System.IAsyncResult OnBeginRegisterService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RegisterServiceRequest inValue = ((RegisterServiceRequest)(inValues[0]));
            return this.BeginRegisterService(inValue, callback, asyncState);
        }
        
        private object[] OnEndRegisterService(System.IAsyncResult result) {
            RegisterServiceResponse retVal = this.EndRegisterService(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegisterServiceCompleted(object state) {
            if ((this.RegisterServiceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RegisterServiceCompleted(this, new RegisterServiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RegisterServiceAsync(RegisterServiceRequest request) {
            this.RegisterServiceAsync(request, null);
        }
        
        /// <remarks/>
        public void RegisterServiceAsync(RegisterServiceRequest request, object userState) {
            if ((this.onBeginRegisterServiceDelegate == null)) {
                this.onBeginRegisterServiceDelegate = new BeginOperationDelegate(this.OnBeginRegisterService);
            }
            if ((this.onEndRegisterServiceDelegate == null)) {
                this.onEndRegisterServiceDelegate = new EndOperationDelegate(this.OnEndRegisterService);
            }
            if ((this.onRegisterServiceCompletedDelegate == null)) {
                this.onRegisterServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegisterServiceCompleted);
            }
            base.InvokeAsync(this.onBeginRegisterServiceDelegate, new object[] {
                        request}, this.onEndRegisterServiceDelegate, this.onRegisterServiceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public UnregisterServiceResponse UnregisterService(UnregisterServiceRequest request) {
            return base.Channel.UnregisterService(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnregisterService(UnregisterServiceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnregisterService(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public UnregisterServiceResponse EndUnregisterService(System.IAsyncResult result) {
            return base.Channel.EndUnregisterService(result);
        }
        
        private System.IAsyncResult OnBeginUnregisterService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnregisterServiceRequest inValue = ((UnregisterServiceRequest)(inValues[0]));
            return this.BeginUnregisterService(inValue, callback, asyncState);
        }
        
        private object[] OnEndUnregisterService(System.IAsyncResult result) {
            UnregisterServiceResponse retVal = this.EndUnregisterService(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUnregisterServiceCompleted(object state) {
            if ((this.UnregisterServiceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UnregisterServiceCompleted(this, new UnregisterServiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UnregisterServiceAsync(UnregisterServiceRequest request) {
            this.UnregisterServiceAsync(request, null);
        }
        
        /// <remarks/>
        public void UnregisterServiceAsync(UnregisterServiceRequest request, object userState) {
            if ((this.onBeginUnregisterServiceDelegate == null)) {
                this.onBeginUnregisterServiceDelegate = new BeginOperationDelegate(this.OnBeginUnregisterService);
            }
            if ((this.onEndUnregisterServiceDelegate == null)) {
                this.onEndUnregisterServiceDelegate = new EndOperationDelegate(this.OnEndUnregisterService);
            }
            if ((this.onUnregisterServiceCompletedDelegate == null)) {
                this.onUnregisterServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnregisterServiceCompleted);
            }
            base.InvokeAsync(this.onBeginUnregisterServiceDelegate, new object[] {
                        request}, this.onEndUnregisterServiceDelegate, this.onUnregisterServiceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public EnableServiceResponse EnableService(EnableServiceRequest request) {
            return base.Channel.EnableService(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableService(EnableServiceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableService(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EnableServiceResponse EndEnableService(System.IAsyncResult result) {
            return base.Channel.EndEnableService(result);
        }
        
        private System.IAsyncResult OnBeginEnableService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            EnableServiceRequest inValue = ((EnableServiceRequest)(inValues[0]));
            return this.BeginEnableService(inValue, callback, asyncState);
        }
        
        private object[] OnEndEnableService(System.IAsyncResult result) {
            EnableServiceResponse retVal = this.EndEnableService(result);
            return new object[] {
                    retVal};
        }
        
        private void OnEnableServiceCompleted(object state) {
            if ((this.EnableServiceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnableServiceCompleted(this, new EnableServiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void EnableServiceAsync(EnableServiceRequest request) {
            this.EnableServiceAsync(request, null);
        }
        
        /// <remarks/>
        public void EnableServiceAsync(EnableServiceRequest request, object userState) {
            if ((this.onBeginEnableServiceDelegate == null)) {
                this.onBeginEnableServiceDelegate = new BeginOperationDelegate(this.OnBeginEnableService);
            }
            if ((this.onEndEnableServiceDelegate == null)) {
                this.onEndEnableServiceDelegate = new EndOperationDelegate(this.OnEndEnableService);
            }
            if ((this.onEnableServiceCompletedDelegate == null)) {
                this.onEnableServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableServiceCompleted);
            }
            base.InvokeAsync(this.onBeginEnableServiceDelegate, new object[] {
                        request}, this.onEndEnableServiceDelegate, this.onEnableServiceCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetServicesResponse GetServices(GetServicesRequest request) {
            return base.Channel.GetServices(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServices(GetServicesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServices(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetServicesResponse EndGetServices(System.IAsyncResult result) {
            return base.Channel.EndGetServices(result);
        }
        
        private System.IAsyncResult OnBeginGetServices(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetServicesRequest inValue = ((GetServicesRequest)(inValues[0]));
            return this.BeginGetServices(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetServices(System.IAsyncResult result) {
            GetServicesResponse retVal = this.EndGetServices(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServicesCompleted(object state) {
            if ((this.GetServicesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServicesCompleted(this, new GetServicesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetServicesAsync(GetServicesRequest request) {
            this.GetServicesAsync(request, null);
        }
        
        /// <remarks/>
        public void GetServicesAsync(GetServicesRequest request, object userState) {
            if ((this.onBeginGetServicesDelegate == null)) {
                this.onBeginGetServicesDelegate = new BeginOperationDelegate(this.OnBeginGetServices);
            }
            if ((this.onEndGetServicesDelegate == null)) {
                this.onEndGetServicesDelegate = new EndOperationDelegate(this.OnEndGetServices);
            }
            if ((this.onGetServicesCompletedDelegate == null)) {
                this.onGetServicesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServicesCompleted);
            }
            base.InvokeAsync(this.onBeginGetServicesDelegate, new object[] {
                        request}, this.onEndGetServicesDelegate, this.onGetServicesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetServicesIncludingDisabledResponse GetServicesIncludingDisabled(GetServicesIncludingDisabledRequest request) {
            return base.Channel.GetServicesIncludingDisabled(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServicesIncludingDisabled(GetServicesIncludingDisabledRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServicesIncludingDisabled(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetServicesIncludingDisabledResponse EndGetServicesIncludingDisabled(System.IAsyncResult result) {
            return base.Channel.EndGetServicesIncludingDisabled(result);
        }
        
        private System.IAsyncResult OnBeginGetServicesIncludingDisabled(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetServicesIncludingDisabledRequest inValue = ((GetServicesIncludingDisabledRequest)(inValues[0]));
            return this.BeginGetServicesIncludingDisabled(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetServicesIncludingDisabled(System.IAsyncResult result) {
            GetServicesIncludingDisabledResponse retVal = this.EndGetServicesIncludingDisabled(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServicesIncludingDisabledCompleted(object state) {
            if ((this.GetServicesIncludingDisabledCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServicesIncludingDisabledCompleted(this, new GetServicesIncludingDisabledCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetServicesIncludingDisabledAsync(GetServicesIncludingDisabledRequest request) {
            this.GetServicesIncludingDisabledAsync(request, null);
        }
        
        /// <remarks/>
        public void GetServicesIncludingDisabledAsync(GetServicesIncludingDisabledRequest request, object userState) {
            if ((this.onBeginGetServicesIncludingDisabledDelegate == null)) {
                this.onBeginGetServicesIncludingDisabledDelegate = new BeginOperationDelegate(this.OnBeginGetServicesIncludingDisabled);
            }
            if ((this.onEndGetServicesIncludingDisabledDelegate == null)) {
                this.onEndGetServicesIncludingDisabledDelegate = new EndOperationDelegate(this.OnEndGetServicesIncludingDisabled);
            }
            if ((this.onGetServicesIncludingDisabledCompletedDelegate == null)) {
                this.onGetServicesIncludingDisabledCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServicesIncludingDisabledCompleted);
            }
            base.InvokeAsync(this.onBeginGetServicesIncludingDisabledDelegate, new object[] {
                        request}, this.onEndGetServicesIncludingDisabledDelegate, this.onGetServicesIncludingDisabledCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public SetServiceDataResponse SetServiceData(SetServiceDataRequest request) {
            return base.Channel.SetServiceData(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetServiceData(SetServiceDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetServiceData(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetServiceDataResponse EndSetServiceData(System.IAsyncResult result) {
            return base.Channel.EndSetServiceData(result);
        }
        
        private System.IAsyncResult OnBeginSetServiceData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetServiceDataRequest inValue = ((SetServiceDataRequest)(inValues[0]));
            return this.BeginSetServiceData(inValue, callback, asyncState);
        }
        
        private object[] OnEndSetServiceData(System.IAsyncResult result) {
            SetServiceDataResponse retVal = this.EndSetServiceData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetServiceDataCompleted(object state) {
            if ((this.SetServiceDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetServiceDataCompleted(this, new SetServiceDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetServiceDataAsync(SetServiceDataRequest request) {
            this.SetServiceDataAsync(request, null);
        }
        
        /// <remarks/>
        public void SetServiceDataAsync(SetServiceDataRequest request, object userState) {
            if ((this.onBeginSetServiceDataDelegate == null)) {
                this.onBeginSetServiceDataDelegate = new BeginOperationDelegate(this.OnBeginSetServiceData);
            }
            if ((this.onEndSetServiceDataDelegate == null)) {
                this.onEndSetServiceDataDelegate = new EndOperationDelegate(this.OnEndSetServiceData);
            }
            if ((this.onSetServiceDataCompletedDelegate == null)) {
                this.onSetServiceDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetServiceDataCompleted);
            }
            base.InvokeAsync(this.onBeginSetServiceDataDelegate, new object[] {
                        request}, this.onEndSetServiceDataDelegate, this.onSetServiceDataCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetServiceDataResponse GetServiceData(GetServiceDataRequest request) {
            return base.Channel.GetServiceData(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceData(GetServiceDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceData(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetServiceDataResponse EndGetServiceData(System.IAsyncResult result) {
            return base.Channel.EndGetServiceData(result);
        }
        
        private System.IAsyncResult OnBeginGetServiceData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetServiceDataRequest inValue = ((GetServiceDataRequest)(inValues[0]));
            return this.BeginGetServiceData(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetServiceData(System.IAsyncResult result) {
            GetServiceDataResponse retVal = this.EndGetServiceData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServiceDataCompleted(object state) {
            if ((this.GetServiceDataCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceDataCompleted(this, new GetServiceDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetServiceDataAsync(GetServiceDataRequest request) {
            this.GetServiceDataAsync(request, null);
        }
        
        /// <remarks/>
        public void GetServiceDataAsync(GetServiceDataRequest request, object userState) {
            if ((this.onBeginGetServiceDataDelegate == null)) {
                this.onBeginGetServiceDataDelegate = new BeginOperationDelegate(this.OnBeginGetServiceData);
            }
            if ((this.onEndGetServiceDataDelegate == null)) {
                this.onEndGetServiceDataDelegate = new EndOperationDelegate(this.OnEndGetServiceData);
            }
            if ((this.onGetServiceDataCompletedDelegate == null)) {
                this.onGetServiceDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServiceDataCompleted);
            }
            base.InvokeAsync(this.onBeginGetServiceDataDelegate, new object[] {
                        request}, this.onEndGetServiceDataDelegate, this.onGetServiceDataCompletedDelegate, userState);
        }
    }
}
