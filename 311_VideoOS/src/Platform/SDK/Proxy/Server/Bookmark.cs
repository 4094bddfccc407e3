namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class Bookmark : global::VideoOS.Platform.SDK.Interface.IBookmark {
        
        private System.Guid idField;
        
        private System.Guid deviceIdField;
        
        private string referenceField;
        
        private string headerField;
        
        private string descriptionField;
        
        private string userField;
        
        private System.DateTime timeBeginField;
        
        private System.DateTime timeTriggedField;
        
        private System.DateTime timeEndField;
        
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public System.Guid DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        public string Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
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
        
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public System.DateTime TimeBegin {
            get {
                return this.timeBeginField;
            }
            set {
                this.timeBeginField = value;
            }
        }
        
        public System.DateTime TimeTrigged {
            get {
                return this.timeTriggedField;
            }
            set {
                this.timeTriggedField = value;
            }
        }
        
        public System.DateTime TimeEnd {
            get {
                return this.timeEndField;
            }
            set {
                this.timeEndField = value;
            }
        }
    }
}
