#pragma warning disable 1591

namespace VideoOS.Administration.AddIn {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseManagementServiceSoap", Namespace="http://activation.example/License/Activation")]
    public partial class LicenseManagementService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CreateAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback RequestPasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcquireLicenseOperationCompleted;
        
        public LicenseManagementService() {
            this.Url = "http://localhost/VideoOS.WebService.Activation/LicenseManagementService.asmx";
        }
        
        public event CreateAccountCompletedEventHandler CreateAccountCompleted;
        
        public event RequestPasswordCompletedEventHandler RequestPasswordCompleted;
        
        public event CreateLicenseCompletedEventHandler CreateLicenseCompleted;
        
        public event AcquireLicenseCompletedEventHandler AcquireLicenseCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://activation.example/License/Activation/CreateAccount", RequestNamespace="http://activation.example/License/Activation", ResponseNamespace="http://activation.example/License/Activation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateAccount(string username, string password, string additionalInformationXml) {
            object[] results = this.Invoke("CreateAccount", new object[] {
                        username,
                        password,
                        additionalInformationXml});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateAccount(string username, string password, string additionalInformationXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAccount", new object[] {
                        username,
                        password,
                        additionalInformationXml}, callback, asyncState);
        }
        
        public string EndCreateAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void CreateAccountAsync(string username, string password, string additionalInformationXml) {
            this.CreateAccountAsync(username, password, additionalInformationXml, null);
        }
        
        public void CreateAccountAsync(string username, string password, string additionalInformationXml, object userState) {
            if ((this.CreateAccountOperationCompleted == null)) {
                this.CreateAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAccountOperationCompleted);
            }
            this.InvokeAsync("CreateAccount", new object[] {
                        username,
                        password,
                        additionalInformationXml}, this.CreateAccountOperationCompleted, userState);
        }
        
        private void OnCreateAccountOperationCompleted(object arg) {
            if ((this.CreateAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAccountCompleted(this, new CreateAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://activation.example/License/Activation/RequestPassword", RequestNamespace="http://activation.example/License/Activation", ResponseNamespace="http://activation.example/License/Activation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RequestPassword(string username) {
            object[] results = this.Invoke("RequestPassword", new object[] {
                        username});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRequestPassword(string username, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RequestPassword", new object[] {
                        username}, callback, asyncState);
        }
        
        public string EndRequestPassword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void RequestPasswordAsync(string username) {
            this.RequestPasswordAsync(username, null);
        }
        
        public void RequestPasswordAsync(string username, object userState) {
            if ((this.RequestPasswordOperationCompleted == null)) {
                this.RequestPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestPasswordOperationCompleted);
            }
            this.InvokeAsync("RequestPassword", new object[] {
                        username}, this.RequestPasswordOperationCompleted, userState);
        }
        
        private void OnRequestPasswordOperationCompleted(object arg) {
            if ((this.RequestPasswordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestPasswordCompleted(this, new RequestPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://activation.example/License/Activation/CreateLicense", RequestNamespace="http://activation.example/License/Activation", ResponseNamespace="http://activation.example/License/Activation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateLicense(string username, string password, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] licenseRequest, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] license) {
            object[] results = this.Invoke("CreateLicense", new object[] {
                        username,
                        password,
                        licenseRequest});
            license = ((byte[])(results[1]));
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginCreateLicense(string username, string password, byte[] licenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateLicense", new object[] {
                        username,
                        password,
                        licenseRequest}, callback, asyncState);
        }
        
        public string EndCreateLicense(System.IAsyncResult asyncResult, out byte[] license) {
            object[] results = this.EndInvoke(asyncResult);
            license = ((byte[])(results[1]));
            return ((string)(results[0]));
        }
        
        public void CreateLicenseAsync(string username, string password, byte[] licenseRequest) {
            this.CreateLicenseAsync(username, password, licenseRequest, null);
        }
        
        public void CreateLicenseAsync(string username, string password, byte[] licenseRequest, object userState) {
            if ((this.CreateLicenseOperationCompleted == null)) {
                this.CreateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateLicenseOperationCompleted);
            }
            this.InvokeAsync("CreateLicense", new object[] {
                        username,
                        password,
                        licenseRequest}, this.CreateLicenseOperationCompleted, userState);
        }
        
        private void OnCreateLicenseOperationCompleted(object arg) {
            if ((this.CreateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateLicenseCompleted(this, new CreateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://activation.example/License/Activation/AcquireLicense", RequestNamespace="http://activation.example/License/Activation", ResponseNamespace="http://activation.example/License/Activation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AcquireLicense(string username, string password, string additionalInformationXml, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] licenseRequest, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] license) {
            object[] results = this.Invoke("AcquireLicense", new object[] {
                        username,
                        password,
                        additionalInformationXml,
                        licenseRequest});
            license = ((byte[])(results[1]));
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginAcquireLicense(string username, string password, string additionalInformationXml, byte[] licenseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcquireLicense", new object[] {
                        username,
                        password,
                        additionalInformationXml,
                        licenseRequest}, callback, asyncState);
        }
        
        public string EndAcquireLicense(System.IAsyncResult asyncResult, out byte[] license) {
            object[] results = this.EndInvoke(asyncResult);
            license = ((byte[])(results[1]));
            return ((string)(results[0]));
        }
        
        public void AcquireLicenseAsync(string username, string password, string additionalInformationXml, byte[] licenseRequest) {
            this.AcquireLicenseAsync(username, password, additionalInformationXml, licenseRequest, null);
        }
        
        public void AcquireLicenseAsync(string username, string password, string additionalInformationXml, byte[] licenseRequest, object userState) {
            if ((this.AcquireLicenseOperationCompleted == null)) {
                this.AcquireLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcquireLicenseOperationCompleted);
            }
            this.InvokeAsync("AcquireLicense", new object[] {
                        username,
                        password,
                        additionalInformationXml,
                        licenseRequest}, this.AcquireLicenseOperationCompleted, userState);
        }
        
        private void OnAcquireLicenseOperationCompleted(object arg) {
            if ((this.AcquireLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcquireLicenseCompleted(this, new AcquireLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateAccountCompletedEventHandler(object sender, CreateAccountCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RequestPasswordCompletedEventHandler(object sender, RequestPasswordCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateLicenseCompletedEventHandler(object sender, CreateLicenseCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AcquireLicenseCompletedEventHandler(object sender, AcquireLicenseCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateAccountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateAccountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RequestPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RequestPasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        public byte[] license {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AcquireLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AcquireLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        public byte[] license {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
            }
        }
    }
}

#pragma warning restore 1591
