namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CapabilityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class CapabilityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool AbsoluteField;
        
        private bool AutomaticField;
        
        private System.Guid CapabilityIdField;
        
        private string NameField;
        
        private bool RelativeField;
        
        private bool SpeedField;
        
        private bool StartField;
        
        private bool StopField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Absolute {
            get {
                return this.AbsoluteField;
            }
            set {
                this.AbsoluteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Automatic {
            get {
                return this.AutomaticField;
            }
            set {
                this.AutomaticField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CapabilityId {
            get {
                return this.CapabilityIdField;
            }
            set {
                this.CapabilityIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Relative {
            get {
                return this.RelativeField;
            }
            set {
                this.RelativeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Speed {
            get {
                return this.SpeedField;
            }
            set {
                this.SpeedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Start {
            get {
                return this.StartField;
            }
            set {
                this.StartField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Stop {
            get {
                return this.StopField;
            }
            set {
                this.StopField = value;
            }
        }
    }
}
