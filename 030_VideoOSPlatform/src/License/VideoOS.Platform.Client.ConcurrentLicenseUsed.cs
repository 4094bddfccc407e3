namespace VideoOS.Platform.License {
    
    
    /// <summary>
    /// Information about an end user using a license.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConcurrentLicenseUsed", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.License")]
    public partial class ConcurrentLicenseUsed : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string CustomDataField;
        
        private string IPAddressField;
        
        private string LicenseTypeField;
        
        private string MachineNameField;
        
        private System.Guid PluginIdField;
        
        private string WindowsUserField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// the BLOB being updated.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomData {
            get {
                return this.CustomDataField;
            }
            set {
                this.CustomDataField = value;
            }
        }
        
        /// <summary>
        ///  The IP address of the using computer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IPAddress {
            get {
                return this.IPAddressField;
            }
            set {
                this.IPAddressField = value;
            }
        }
        
        /// <summary>
        /// License type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseType {
            get {
                return this.LicenseTypeField;
            }
            set {
                this.LicenseTypeField = value;
            }
        }
        
        /// <summary>
        /// the name of the using computer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MachineName {
            get {
                return this.MachineNameField;
            }
            set {
                this.MachineNameField = value;
            }
        }
        
        /// <summary>
        /// The ID of the plugin supplying the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid PluginId {
            get {
                return this.PluginIdField;
            }
            set {
                this.PluginIdField = value;
            }
        }
        
        /// <summary>
        /// The Windows user name of the using user.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WindowsUser {
            get {
                return this.WindowsUserField;
            }
            set {
                this.WindowsUserField = value;
            }
        }
    }
}
