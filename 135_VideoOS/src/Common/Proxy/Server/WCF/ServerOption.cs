namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerOption", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ServerOption : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServerOption {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string KeyField;
        
        private string ValueField;
        
        /// <summary>
        /// Provides access to data that is not explicitly defined in the type defining this property and therefore would otherwise be lost during the serialization roundtrip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
}
