namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AlertTypeInfo : global::VideoOS.Platform.SDK.Interface.IAlertTypeInfo {
        
        private System.Guid alertTypeIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        public System.Guid AlertTypeId {
            get {
                return this.alertTypeIdField;
            }
            set {
                this.alertTypeIdField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
