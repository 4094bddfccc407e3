namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmartClientSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SmartClientSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISmartClientSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool SmartClientBrowseField;
        
        private bool SmartClientLiveField;
        
        private bool SmartClientReportField;
        
        private bool SmartClientSetupField;
        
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
        public bool SmartClientBrowse {
            get {
                return this.SmartClientBrowseField;
            }
            set {
                this.SmartClientBrowseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientLive {
            get {
                return this.SmartClientLiveField;
            }
            set {
                this.SmartClientLiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientReport {
            get {
                return this.SmartClientReportField;
            }
            set {
                this.SmartClientReportField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientSetup {
            get {
                return this.SmartClientSetupField;
            }
            set {
                this.SmartClientSetupField = value;
            }
        }
    }
}
