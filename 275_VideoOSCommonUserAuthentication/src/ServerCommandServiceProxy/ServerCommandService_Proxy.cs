namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CameraInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BrowsableStreamField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CameraSecurityInfo CameraSecurityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStoragePlaybackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStorageSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IpixInfo IpixSettingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double MaxFPSField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool MulticastEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PanoramicLensInfo PanoramicLensSettingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PtzInfo PtzSettingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StopManualRecordingSecondsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private StreamInfo[] StreamsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TrackInfo[] TracksField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BrowsableStream {
            get {
                return this.BrowsableStreamField;
            }
            set {
                if ((this.BrowsableStreamField.Equals(value) != true)) {
                    this.BrowsableStreamField = value;
                    this.RaisePropertyChanged("BrowsableStream");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraSecurityInfo CameraSecurity {
            get {
                return this.CameraSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraSecurityField, value) != true)) {
                    this.CameraSecurityField = value;
                    this.RaisePropertyChanged("CameraSecurity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                if ((this.EdgeStoragePlaybackField.Equals(value) != true)) {
                    this.EdgeStoragePlaybackField = value;
                    this.RaisePropertyChanged("EdgeStoragePlayback");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                if ((this.EdgeStorageSupportedField.Equals(value) != true)) {
                    this.EdgeStorageSupportedField = value;
                    this.RaisePropertyChanged("EdgeStorageSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IpixInfo IpixSettings {
            get {
                return this.IpixSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.IpixSettingsField, value) != true)) {
                    this.IpixSettingsField = value;
                    this.RaisePropertyChanged("IpixSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double MaxFPS {
            get {
                return this.MaxFPSField;
            }
            set {
                if ((this.MaxFPSField.Equals(value) != true)) {
                    this.MaxFPSField = value;
                    this.RaisePropertyChanged("MaxFPS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                if ((this.MulticastEnabledField.Equals(value) != true)) {
                    this.MulticastEnabledField = value;
                    this.RaisePropertyChanged("MulticastEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PanoramicLensInfo PanoramicLensSettings {
            get {
                return this.PanoramicLensSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.PanoramicLensSettingsField, value) != true)) {
                    this.PanoramicLensSettingsField = value;
                    this.RaisePropertyChanged("PanoramicLensSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PtzInfo PtzSettings {
            get {
                return this.PtzSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.PtzSettingsField, value) != true)) {
                    this.PtzSettingsField = value;
                    this.RaisePropertyChanged("PtzSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                if ((this.StopManualRecordingSecondsField.Equals(value) != true)) {
                    this.StopManualRecordingSecondsField = value;
                    this.RaisePropertyChanged("StopManualRecordingSeconds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StreamInfo[] Streams {
            get {
                return this.StreamsField;
            }
            set {
                if ((object.ReferenceEquals(this.StreamsField, value) != true)) {
                    this.StreamsField = value;
                    this.RaisePropertyChanged("Streams");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                if ((object.ReferenceEquals(this.TracksField, value) != true)) {
                    this.TracksField = value;
                    this.RaisePropertyChanged("Tracks");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HardwareInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class HardwareInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid[] DeviceIdsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid HardwareIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool InterconnectedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid RecorderIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UriField;

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds {
            get {
                return this.DeviceIdsField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceIdsField, value) != true)) {
                    this.DeviceIdsField = value;
                    this.RaisePropertyChanged("DeviceIds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                if ((this.HardwareIdField.Equals(value) != true)) {
                    this.HardwareIdField = value;
                    this.RaisePropertyChanged("HardwareId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Interconnected {
            get {
                return this.InterconnectedField;
            }
            set {
                if ((this.InterconnectedField.Equals(value) != true)) {
                    this.InterconnectedField = value;
                    this.RaisePropertyChanged("Interconnected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                if ((this.LastModifiedField.Equals(value) != true)) {
                    this.LastModifiedField = value;
                    this.RaisePropertyChanged("LastModified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                if ((this.RecorderIdField.Equals(value) != true)) {
                    this.RecorderIdField = value;
                    this.RaisePropertyChanged("RecorderId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Uri {
            get {
                return this.UriField;
            }
            set {
                if ((object.ReferenceEquals(this.UriField, value) != true)) {
                    this.UriField = value;
                    this.RaisePropertyChanged("Uri");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private InputSecurityInfo InputSecurityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputSecurityInfo InputSecurity {
            get {
                return this.InputSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.InputSecurityField, value) != true)) {
                    this.InputSecurityField = value;
                    this.RaisePropertyChanged("InputSecurity");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataDeviceInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStoragePlaybackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStorageSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MetadataDeviceSecurityInfo MetadataDeviceSecurityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MetadataTypeInfo[] MetadataTypesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool MulticastEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StopManualRecordingSecondsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TrackInfo[] TracksField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                if ((this.EdgeStoragePlaybackField.Equals(value) != true)) {
                    this.EdgeStoragePlaybackField = value;
                    this.RaisePropertyChanged("EdgeStoragePlayback");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                if ((this.EdgeStorageSupportedField.Equals(value) != true)) {
                    this.EdgeStorageSupportedField = value;
                    this.RaisePropertyChanged("EdgeStorageSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.MetadataDeviceSecurityField, value) != true)) {
                    this.MetadataDeviceSecurityField = value;
                    this.RaisePropertyChanged("MetadataDeviceSecurity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataTypeInfo[] MetadataTypes {
            get {
                return this.MetadataTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.MetadataTypesField, value) != true)) {
                    this.MetadataTypesField = value;
                    this.RaisePropertyChanged("MetadataTypes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                if ((this.MulticastEnabledField.Equals(value) != true)) {
                    this.MulticastEnabledField = value;
                    this.RaisePropertyChanged("MulticastEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                if ((this.StopManualRecordingSecondsField.Equals(value) != true)) {
                    this.StopManualRecordingSecondsField = value;
                    this.RaisePropertyChanged("StopManualRecordingSeconds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                if ((object.ReferenceEquals(this.TracksField, value) != true)) {
                    this.TracksField = value;
                    this.RaisePropertyChanged("Tracks");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStoragePlaybackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStorageSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MicrophoneSecurityInfo MicrophoneSecurityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool MulticastEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StopManualRecordingSecondsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TrackInfo[] TracksField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                if ((this.EdgeStoragePlaybackField.Equals(value) != true)) {
                    this.EdgeStoragePlaybackField = value;
                    this.RaisePropertyChanged("EdgeStoragePlayback");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                if ((this.EdgeStorageSupportedField.Equals(value) != true)) {
                    this.EdgeStorageSupportedField = value;
                    this.RaisePropertyChanged("EdgeStorageSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneSecurityInfo MicrophoneSecurity {
            get {
                return this.MicrophoneSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.MicrophoneSecurityField, value) != true)) {
                    this.MicrophoneSecurityField = value;
                    this.RaisePropertyChanged("MicrophoneSecurity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                if ((this.MulticastEnabledField.Equals(value) != true)) {
                    this.MulticastEnabledField = value;
                    this.RaisePropertyChanged("MulticastEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                if ((this.StopManualRecordingSecondsField.Equals(value) != true)) {
                    this.StopManualRecordingSecondsField = value;
                    this.RaisePropertyChanged("StopManualRecordingSeconds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                if ((object.ReferenceEquals(this.TracksField, value) != true)) {
                    this.TracksField = value;
                    this.RaisePropertyChanged("Tracks");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class OutputInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OutputSecurityInfo OutputSecurityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputSecurityInfo OutputSecurity {
            get {
                return this.OutputSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.OutputSecurityField, value) != true)) {
                    this.OutputSecurityField = value;
                    this.RaisePropertyChanged("OutputSecurity");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpeakerInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SpeakerInfo : DeviceInfo {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStoragePlaybackField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EdgeStorageSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool MulticastEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SpeakerSecurityInfo SpeakerSecurityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StopManualRecordingSecondsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TrackInfo[] TracksField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                if ((this.EdgeStoragePlaybackField.Equals(value) != true)) {
                    this.EdgeStoragePlaybackField = value;
                    this.RaisePropertyChanged("EdgeStoragePlayback");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                if ((this.EdgeStorageSupportedField.Equals(value) != true)) {
                    this.EdgeStorageSupportedField = value;
                    this.RaisePropertyChanged("EdgeStorageSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                if ((this.MulticastEnabledField.Equals(value) != true)) {
                    this.MulticastEnabledField = value;
                    this.RaisePropertyChanged("MulticastEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerSecurityInfo SpeakerSecurity {
            get {
                return this.SpeakerSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.SpeakerSecurityField, value) != true)) {
                    this.SpeakerSecurityField = value;
                    this.RaisePropertyChanged("SpeakerSecurity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                if ((this.StopManualRecordingSecondsField.Equals(value) != true)) {
                    this.StopManualRecordingSecondsField = value;
                    this.RaisePropertyChanged("StopManualRecordingSeconds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                if ((object.ReferenceEquals(this.TracksField, value) != true)) {
                    this.TracksField = value;
                    this.RaisePropertyChanged("Tracks");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraInfo))]
    public class DeviceInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CoverageDepthField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CoverageDirectionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CoverageFieldOfViewField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid DeviceIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DeviceIndexField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GisPointField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid HardwareIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IconField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid RecorderIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ShortNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ShortcutField;

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDepth {
            get {
                return this.CoverageDepthField;
            }
            set {
                if ((this.CoverageDepthField.Equals(value) != true)) {
                    this.CoverageDepthField = value;
                    this.RaisePropertyChanged("CoverageDepth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDirection {
            get {
                return this.CoverageDirectionField;
            }
            set {
                if ((this.CoverageDirectionField.Equals(value) != true)) {
                    this.CoverageDirectionField = value;
                    this.RaisePropertyChanged("CoverageDirection");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageFieldOfView {
            get {
                return this.CoverageFieldOfViewField;
            }
            set {
                if ((this.CoverageFieldOfViewField.Equals(value) != true)) {
                    this.CoverageFieldOfViewField = value;
                    this.RaisePropertyChanged("CoverageFieldOfView");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                if ((this.DeviceIdField.Equals(value) != true)) {
                    this.DeviceIdField = value;
                    this.RaisePropertyChanged("DeviceId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceIndex {
            get {
                return this.DeviceIndexField;
            }
            set {
                if ((this.DeviceIndexField.Equals(value) != true)) {
                    this.DeviceIndexField = value;
                    this.RaisePropertyChanged("DeviceIndex");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GisPoint {
            get {
                return this.GisPointField;
            }
            set {
                if ((object.ReferenceEquals(this.GisPointField, value) != true)) {
                    this.GisPointField = value;
                    this.RaisePropertyChanged("GisPoint");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                if ((this.HardwareIdField.Equals(value) != true)) {
                    this.HardwareIdField = value;
                    this.RaisePropertyChanged("HardwareId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Icon {
            get {
                return this.IconField;
            }
            set {
                if ((this.IconField.Equals(value) != true)) {
                    this.IconField = value;
                    this.RaisePropertyChanged("Icon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                if ((this.RecorderIdField.Equals(value) != true)) {
                    this.RecorderIdField = value;
                    this.RaisePropertyChanged("RecorderId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShortName {
            get {
                return this.ShortNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ShortNameField, value) != true)) {
                    this.ShortNameField = value;
                    this.RaisePropertyChanged("ShortName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut {
            get {
                return this.ShortcutField;
            }
            set {
                if ((object.ReferenceEquals(this.ShortcutField, value) != true)) {
                    this.ShortcutField = value;
                    this.RaisePropertyChanged("Shortcut");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
