namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using System;
    using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bookmark", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class Bookmark : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        private System.Guid DeviceIdField;
        
        private string HeaderField;
        
        private System.Guid IdField;
        
        private string ReferenceField;
        
        private System.DateTime TimeBeginField;
        
        private System.DateTime TimeEndField;
        
        private System.DateTime TimeTriggedField;
        
        private string UserField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header {
            get {
                return this.HeaderField;
            }
            set {
                this.HeaderField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference {
            get {
                return this.ReferenceField;
            }
            set {
                this.ReferenceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeBegin {
            get {
                return this.TimeBeginField;
            }
            set {
                this.TimeBeginField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeEnd {
            get {
                return this.TimeEndField;
            }
            set {
                this.TimeEndField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeTrigged {
            get {
                return this.TimeTriggedField;
            }
            set {
                this.TimeTriggedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User {
            get {
                return this.UserField;
            }
            set {
                this.UserField = value;
            }
        }
    }
}
