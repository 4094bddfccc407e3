namespace VideoOS.EventServer.Communication.AccessControl.Client {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="AccessControlEventLine", Namespace="http://videoos.net/2/EventServerAccessControlCommand")]
    public class AccessControlEventLine : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string CardholderNameField;
        
        private string EventTypeNameField;
        
        private VideoOS.Platform.Data.AccessControlEvent FullEventField;
        
        private int LocalIdField;
        
        private string SourceNameField;
        
        private string SystemNameField;
        
        private System.DateTime TimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string CardholderName {
            get {
                return this.CardholderNameField;
            }
            set {
                this.CardholderNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string EventTypeName {
            get {
                return this.EventTypeNameField;
            }
            set {
                this.EventTypeNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public VideoOS.Platform.Data.AccessControlEvent FullEvent {
            get {
                return this.FullEventField;
            }
            set {
                this.FullEventField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int LocalId {
            get {
                return this.LocalIdField;
            }
            set {
                this.LocalIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string SourceName {
            get {
                return this.SourceNameField;
            }
            set {
                this.SourceNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string SystemName {
            get {
                return this.SystemNameField;
            }
            set {
                this.SystemNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
    }
}
