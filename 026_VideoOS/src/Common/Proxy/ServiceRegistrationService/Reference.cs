namespace VideoOS.Common.Proxy.ServiceRegistrationService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceRegistrationServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceRegistrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RegisterServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnableServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnregisterServiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServicesIncludingDisabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetServiceDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetServiceDataOperationCompleted;

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.WebRequest webRequest = base.GetWebRequest(uri);
            System.Net.HttpWebRequest httpWebRequest = webRequest as System.Net.HttpWebRequest;
            if (httpWebRequest != null) {
                httpWebRequest.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            }

            return webRequest;
        }
        
        /// <remarks/>
        public ServiceRegistrationService() {
            this.Url = "http://localhost/ServerAPIGenerator/ServiceRegistrationService.asmx";
        }
        
        /// <remarks/>
        public event RegisterServiceCompletedEventHandler RegisterServiceCompleted;
        
        /// <remarks/>
        public event EnableServiceCompletedEventHandler EnableServiceCompleted;
        
        /// <remarks/>
        public event UnregisterServiceCompletedEventHandler UnregisterServiceCompleted;
        
        /// <remarks/>
        public event GetServicesCompletedEventHandler GetServicesCompleted;
        
        /// <remarks/>
        public event GetServicesIncludingDisabledCompletedEventHandler GetServicesIncludingDisabledCompleted;
        
        /// <remarks/>
        public event SetServiceDataCompletedEventHandler SetServiceDataCompleted;
        
        /// <remarks/>
        public event GetServiceDataCompletedEventHandler GetServiceDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            object[] results = this.Invoke("RegisterService", new object[] {
                        type,
                        instance,
                        uri,
                        name,
                        description,
                        customData});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterService", new object[] {
                        type,
                        instance,
                        uri,
                        name,
                        description,
                        customData}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndRegisterService(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData) {
            this.RegisterServiceAsync(type, instance, uri, name, description, customData, null);
        }
        
        /// <remarks/>
        public void RegisterServiceAsync(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, object userState) {
            if ((this.RegisterServiceOperationCompleted == null)) {
                this.RegisterServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterServiceOperationCompleted);
            }
            this.InvokeAsync("RegisterService", new object[] {
                        type,
                        instance,
                        uri,
                        name,
                        description,
                        customData}, this.RegisterServiceOperationCompleted, userState);
        }
        
        private void OnRegisterServiceOperationCompleted(object arg) {
            if ((this.RegisterServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterServiceCompleted(this, new RegisterServiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/EnableService", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EnableService(System.Guid instance, bool enabled) {
            this.Invoke("EnableService", new object[] {
                        instance,
                        enabled});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEnableService(System.Guid instance, bool enabled, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnableService", new object[] {
                        instance,
                        enabled}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndEnableService(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void EnableServiceAsync(System.Guid instance, bool enabled) {
            this.EnableServiceAsync(instance, enabled, null);
        }
        
        /// <remarks/>
        public void EnableServiceAsync(System.Guid instance, bool enabled, object userState) {
            if ((this.EnableServiceOperationCompleted == null)) {
                this.EnableServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnableServiceOperationCompleted);
            }
            this.InvokeAsync("EnableService", new object[] {
                        instance,
                        enabled}, this.EnableServiceOperationCompleted, userState);
        }
        
        private void OnEnableServiceOperationCompleted(object arg) {
            if ((this.EnableServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnableServiceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnregisterService(System.Guid instance) {
            this.Invoke("UnregisterService", new object[] {
                        instance});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUnregisterService(System.Guid instance, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnregisterService", new object[] {
                        instance}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUnregisterService(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UnregisterServiceAsync(System.Guid instance) {
            this.UnregisterServiceAsync(instance, null);
        }
        
        /// <remarks/>
        public void UnregisterServiceAsync(System.Guid instance, object userState) {
            if ((this.UnregisterServiceOperationCompleted == null)) {
                this.UnregisterServiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnregisterServiceOperationCompleted);
            }
            this.InvokeAsync("UnregisterService", new object[] {
                        instance}, this.UnregisterServiceOperationCompleted, userState);
        }
        
        private void OnUnregisterServiceOperationCompleted(object arg) {
            if ((this.UnregisterServiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnregisterServiceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceInfo[] GetServices() {
            object[] results = this.Invoke("GetServices", new object[0]);
            return ((ServiceInfo[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServices(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServices", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceInfo[] EndGetServices(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void GetServicesAsync() {
            this.GetServicesAsync(null);
        }
        
        /// <remarks/>
        public void GetServicesAsync(object userState) {
            if ((this.GetServicesOperationCompleted == null)) {
                this.GetServicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServicesOperationCompleted);
            }
            this.InvokeAsync("GetServices", new object[0], this.GetServicesOperationCompleted, userState);
        }
        
        private void OnGetServicesOperationCompleted(object arg) {
            if ((this.GetServicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServicesCompleted(this, new GetServicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/GetServicesIncludingDisabled", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceInfo[] GetServicesIncludingDisabled() {
            object[] results = this.Invoke("GetServicesIncludingDisabled", new object[0]);
            return ((ServiceInfo[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServicesIncludingDisabled(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServicesIncludingDisabled", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceInfo[] EndGetServicesIncludingDisabled(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void GetServicesIncludingDisabledAsync() {
            this.GetServicesIncludingDisabledAsync(null);
        }
        
        /// <remarks/>
        public void GetServicesIncludingDisabledAsync(object userState) {
            if ((this.GetServicesIncludingDisabledOperationCompleted == null)) {
                this.GetServicesIncludingDisabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServicesIncludingDisabledOperationCompleted);
            }
            this.InvokeAsync("GetServicesIncludingDisabled", new object[0], this.GetServicesIncludingDisabledOperationCompleted, userState);
        }
        
        private void OnGetServicesIncludingDisabledOperationCompleted(object arg) {
            if ((this.GetServicesIncludingDisabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServicesIncludingDisabledCompleted(this, new GetServicesIncludingDisabledCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetServiceData(System.Guid instance, string customData) {
            object[] results = this.Invoke("SetServiceData", new object[] {
                        instance,
                        customData});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetServiceData(System.Guid instance, string customData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetServiceData", new object[] {
                        instance,
                        customData}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndSetServiceData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SetServiceDataAsync(System.Guid instance, string customData) {
            this.SetServiceDataAsync(instance, customData, null);
        }
        
        /// <remarks/>
        public void SetServiceDataAsync(System.Guid instance, string customData, object userState) {
            if ((this.SetServiceDataOperationCompleted == null)) {
                this.SetServiceDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetServiceDataOperationCompleted);
            }
            this.InvokeAsync("SetServiceData", new object[] {
                        instance,
                        customData}, this.SetServiceDataOperationCompleted, userState);
        }
        
        private void OnSetServiceDataOperationCompleted(object arg) {
            if ((this.SetServiceDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetServiceDataCompleted(this, new SetServiceDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData", RequestNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", ResponseNamespace="http://videoos.net/2/MeltaLioCSServiceRegistration", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetServiceData(System.Guid instance) {
            object[] results = this.Invoke("GetServiceData", new object[] {
                        instance});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetServiceData(System.Guid instance, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetServiceData", new object[] {
                        instance}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetServiceData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetServiceDataAsync(System.Guid instance) {
            this.GetServiceDataAsync(instance, null);
        }
        
        /// <remarks/>
        public void GetServiceDataAsync(System.Guid instance, object userState) {
            if ((this.GetServiceDataOperationCompleted == null)) {
                this.GetServiceDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServiceDataOperationCompleted);
            }
            this.InvokeAsync("GetServiceData", new object[] {
                        instance}, this.GetServiceDataOperationCompleted, userState);
        }
        
        private void OnGetServiceDataOperationCompleted(object arg) {
            if ((this.GetServiceDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServiceDataCompleted(this, new GetServiceDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo {
        
        private System.Guid typeField;
        
        private System.Guid instanceField;
        
        private string[] uriField;
        
        private string nameField;
        
        private string descriptionField;
        
        private bool trustedField;
        
        private bool enabledField;
        
        /// <remarks/>
        public System.Guid type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        
        /// <remarks/>
        public string[] uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public bool trusted {
            get {
                return this.trustedField;
            }
            set {
                this.trustedField = value;
            }
        }
        
        /// <remarks/>
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
}
