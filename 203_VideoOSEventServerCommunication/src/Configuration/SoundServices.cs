#pragma warning disable 1591

namespace VideoOS.EventServer.Communication.Configuration {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SoundConfigurationItem", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SoundDataItem))]
    public class SoundConfigurationItem : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid idField;
        
        private string nameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SoundDataItem", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SoundDataItem : SoundConfigurationItem {
        
        private string soundXMLField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SoundXML {
            get {
                return this.soundXMLField;
            }
            set {
                this.soundXMLField = value;
            }
        }
    }
}
#pragma warning restore 1591
