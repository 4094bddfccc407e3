namespace VideoOS.Event.Server.WebService.EventNotification.Client
{
    using System.Runtime.Serialization;
    
    // The data contracts of the event server's notification service, as its client sees them
    // (the service is 026's EventNotificationCommand).
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventServiceFault", Namespace="http://vms.example/2/CentralServerEventNotificationCommand")]
    public partial class EventServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ErrorDescriptionField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription {
            get {
                return this.ErrorDescriptionField;
            }
            set {
                this.ErrorDescriptionField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventNotificationParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Ev" +
        "entNotification")]
    public partial class EventNotificationParams : object {
        
        private StatusBaseInfo[] EventStatusInfoField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StatusBaseInfo[] EventStatusInfo {
            get {
                return this.EventStatusInfoField;
            }
            set {
                this.EventStatusInfoField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusBaseInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Ev" +
        "entNotification")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EventStatusInfo))]
    public partial class StatusBaseInfo : object {
        
        private System.DateTime TimeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DrarivelItemPositionChangedParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Ev" +
        "entNotification")]
    public partial class DrarivelItemPositionChangedParams : object {
        
        private string FqidField;
        
        private string NewPositionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Fqid {
            get {
                return this.FqidField;
            }
            set {
                this.FqidField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NewPosition {
            get {
                return this.NewPositionField;
            }
            set {
                this.NewPositionField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DrarivelItemChangedParams", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Ev" +
        "entNotification")]
    public partial class DrarivelItemChangedParams : object {
        
        private int ChangeTypeField;
        
        private string FqidField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ChangeType {
            get {
                return this.ChangeTypeField;
            }
            set {
                this.ChangeTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Fqid {
            get {
                return this.FqidField;
            }
            set {
                this.FqidField = value;
            }
        }
    }
}
