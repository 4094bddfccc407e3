namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using System;
    using VideoOS.Shared.ServerAPI.WCF.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Change", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class Change : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IChange {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private ChangeType ChangeTypeField;
        
        private string IdField;
        
        private System.DateTime TimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ChangeType ChangeType {
            get {
                return this.ChangeTypeField;
            }
            set {
                this.ChangeTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }

        IChangeType IChange.ChangeType
        {
            get
            {
                return this.ChangeType;
            }
            set
            {
                this.ChangeType = (ChangeType)value;
            }
        }
    }
}
