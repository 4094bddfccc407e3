namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    public class ClientProfile : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IClientProfile {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private ClientProfileSetting[] ClientProfileSettingsField;
        
        private string DescriptionField;
        
        private System.Guid IdField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private System.DateTime SettingsLastModifiedField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ClientProfileSetting[] ClientProfileSettings
        {
            get {
                return this.ClientProfileSettingsField;
            }
            set {
                this.ClientProfileSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id
        {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SettingsLastModified {
            get {
                return this.SettingsLastModifiedField;
            }
            set {
                this.SettingsLastModifiedField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IClientProfileSetting[] VideoOS.Platform.SDK.Interface.IClientProfile.ClientProfileSettings
        {
            get { return ClientProfileSettings; }
            set { ClientProfileSettings = (ClientProfileSetting[]) value; }
        }
    }
}
