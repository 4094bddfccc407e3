namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraInfo))]
    public partial class DeviceInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IDeviceInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        private System.Guid DeviceIdField;
        
        private int DeviceIndexField;
        
        private System.Guid HardwareIdField;
        
        private string NameField;
        
        private System.Guid RecorderIdField;
        
        private string ShortcutField;
        
        private string gisPointField;

        private string shortNameField;

        private int iconField;

        private double coverageDirectionField;

        private double coverageDepthField;

        private double coverageFieldOfViewField;

        /// <remarks/>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceIndex {
            get {
                return this.DeviceIndexField;
            }
            set {
                this.DeviceIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut {
            get {
                return this.ShortcutField;
            }
            set {
                this.ShortcutField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GisPoint
        {
            get
            {
                return this.gisPointField;
            }
            set
            {
                this.gisPointField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShortName
        {
            get
            {
                return this.shortNameField;
            }
            set
            {
                this.shortNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDirection
        {
            get
            {
                return this.coverageDirectionField;
            }
            set
            {
                this.coverageDirectionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDepth
        {
            get
            {
                return this.coverageDepthField;
            }
            set
            {
                this.coverageDepthField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageFieldOfView
        {
            get
            {
                return this.coverageFieldOfViewField;
            }
            set
            {
                this.coverageFieldOfViewField = value;
            }
        }
    }
}
