namespace VideoOS.Platform.SDK.Proxy.Server
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InputInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MicrophoneInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpeakerInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CameraInfo))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public abstract partial class DeviceInfo : VideoOS.Platform.SDK.Interface.IDeviceInfo
    {
        private System.Guid recorderIdField;

        private System.Guid hardwareIdField;

        private System.Guid deviceIdField;

        private string nameField;

        private string descriptionField;

        private string shortcutField;

        private int deviceIndexField;

        private string gisPointField;

        private string shortNameField;

        private int iconField;

        private double coverageDirectionField;

        private double coverageDepthField;

        private double coverageFieldOfViewField;

        public System.Guid RecorderId {
            get {
                return this.recorderIdField;
            }
            set {
                this.recorderIdField = value;
            }
        }
        
        public System.Guid HardwareId {
            get {
                return this.hardwareIdField;
            }
            set {
                this.hardwareIdField = value;
            }
        }
        
        public System.Guid DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string Shortcut {
            get {
                return this.shortcutField;
            }
            set {
                this.shortcutField = value;
            }
        }
        
        public int DeviceIndex {
            get {
                return this.deviceIndexField;
            }
            set {
                this.deviceIndexField = value;
            }
        }
        
        public string GisPoint {
            get {
                return this.gisPointField;
            }
            set {
                this.gisPointField = value;
            }
        }
        
        public string ShortName {
            get {
                return this.shortNameField;
            }
            set {
                this.shortNameField = value;
            }
        }

        public int Icon {
            get {
                return this.iconField;
            }
            set {
                this.iconField = value;
            }
        }

        public double CoverageDirection {
            get {
                return this.coverageDirectionField;
            }
            set {
                this.coverageDirectionField = value;
            }
        }
        
        public double CoverageDepth {
            get {
                return this.coverageDepthField;
            }
            set {
                this.coverageDepthField = value;
            }
        }
        
        public double CoverageFieldOfView {
            get {
                return this.coverageFieldOfViewField;
            }
            set {
                this.coverageFieldOfViewField = value;
            }
        }
    }
}
