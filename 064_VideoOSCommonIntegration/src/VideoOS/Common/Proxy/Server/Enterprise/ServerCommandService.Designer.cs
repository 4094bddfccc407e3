namespace VideoOS.Common.Proxy.Server.Enterprise {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServerCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeviceInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.Collections.DictionaryEntry[]))]
    public partial class ServerCommandService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback EventTriggerOperationCompleted;
        
        private System.Threading.SendOrPostCallback EventTriggerWithMetadataOperationCompleted;
        
        /// <remarks/>
        public ServerCommandService() {
            this.Url = "http://localhost/ServerAPIGenerator/ServerCommandService.asmx";
        }
        
        /// <remarks/>
        public event EventTriggerCompletedEventHandler EventTriggerCompleted;
        
        /// <remarks/>
        public event EventTriggerWithMetadataCompletedEventHandler EventTriggerWithMetadataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/EventTrigger", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EventTrigger(string token, System.Guid eventId) {
            this.Invoke("EventTrigger", new object[] {
                        token,
                        eventId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEventTrigger(string token, System.Guid eventId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EventTrigger", new object[] {
                        token,
                        eventId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndEventTrigger(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void EventTriggerAsync(string token, System.Guid eventId) {
            this.EventTriggerAsync(token, eventId, null);
        }
        
        /// <remarks/>
        public void EventTriggerAsync(string token, System.Guid eventId, object userState) {
            if ((this.EventTriggerOperationCompleted == null)) {
                this.EventTriggerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEventTriggerOperationCompleted);
            }
            this.InvokeAsync("EventTrigger", new object[] {
                        token,
                        eventId}, this.EventTriggerOperationCompleted, userState);
        }
        
        private void OnEventTriggerOperationCompleted(object arg) {
            if ((this.EventTriggerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EventTriggerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/EventTriggerWithMetadata", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata) {
            this.Invoke("EventTriggerWithMetadata", new object[] {
                        token,
                        eventId,
                        metadata});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EventTriggerWithMetadata", new object[] {
                        token,
                        eventId,
                        metadata}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndEventTriggerWithMetadata(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata) {
            this.EventTriggerWithMetadataAsync(token, eventId, metadata, null);
        }
        
        /// <remarks/>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata, object userState) {
            if ((this.EventTriggerWithMetadataOperationCompleted == null)) {
                this.EventTriggerWithMetadataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEventTriggerWithMetadataOperationCompleted);
            }
            this.InvokeAsync("EventTriggerWithMetadata", new object[] {
                        token,
                        eventId,
                        metadata}, this.EventTriggerWithMetadataOperationCompleted, userState);
        }
        
        private void OnEventTriggerWithMetadataOperationCompleted(object arg) {
            if ((this.EventTriggerWithMetadataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EventTriggerWithMetadataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class KeyValue {
            
            private string keyField;

            private string valueField;
            
            /// <remarks/>
            public string Key {
                get {
                    return this.keyField;
                }
                set {
                    this.keyField = value;
                }
            }
            
            /// <remarks/>
            public string Value {
                get {
                    return this.valueField;
                }
                set {
                    this.valueField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
        public delegate void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
        public delegate void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    }
}
