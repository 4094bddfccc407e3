namespace VideoOS.Management.Client.Proxy
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "HardwareOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class HardwareOptions : System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int DriverNumberField;
        
        private bool EnabledField;
        
        private string HardwareDriverIdField;
        
        private string LoginIdField;
        
        private string ProductIdField;
		
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DriverNumber {
            get {
                return this.DriverNumberField;
            }
            set {
                this.DriverNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HardwareDriverId {
            get {
                return this.HardwareDriverIdField;
            }
            set {
                this.HardwareDriverIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoginId {
            get {
                return this.LoginIdField;
            }
            set {
                this.LoginIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductId {
            get {
                return this.ProductIdField;
            }
            set {
                this.ProductIdField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "DeviceOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class DeviceOptions : System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        private int DeviceIndexField;
        
        private bool EdgeStorageEnabledField;
        
        private bool EdgeStoragePlaybackField;
        
        private bool EnabledField;
        
        private bool PrebufferEnabledField;
        
        private int PrebufferSecondsField;
        
        private bool RecordingEnabledField;
        
        private double RecordingFramerateField;
        
        private string RecordingStorageField;
		
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceIndex {
            get {
                return this.DeviceIndexField;
            }
            set {
                this.DeviceIndexField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageEnabled {
            get {
                return this.EdgeStorageEnabledField;
            }
            set {
                this.EdgeStorageEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PrebufferEnabled {
            get {
                return this.PrebufferEnabledField;
            }
            set {
                this.PrebufferEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PrebufferSeconds {
            get {
                return this.PrebufferSecondsField;
            }
            set {
                this.PrebufferSecondsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RecordingEnabled {
            get {
                return this.RecordingEnabledField;
            }
            set {
                this.RecordingEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double RecordingFramerate {
            get {
                return this.RecordingFramerateField;
            }
            set {
                this.RecordingFramerateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecordingStorage {
            get {
                return this.RecordingStorageField;
            }
            set {
                this.RecordingStorageField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "BookmarkReferenceInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class BookmarkReferenceInfo : System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ReferenceField;
        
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
        public string Reference {
            get {
                return this.ReferenceField;
            }
            set {
                this.ReferenceField = value;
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
    }
}
