namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RecorderInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class RecorderInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CameraInfo[] CamerasField;
        
        private int DefaultRecordingTimeSecondsField;
        
        private string DescriptionField;
        
        private HardwareInfo[] HardwareField;
        
        private string HostNameField;
        
        private InputInfo[] InputsField;
        
        private System.DateTime LastModifiedField;
        
        private MetadataDeviceInfo[] MetadataDevicesField;
        
        private MicrophoneInfo[] MicrophonesField;
        
        private string NameField;
        
        private OutputInfo[] OutputsField;
        
        private System.Guid RecorderIdField;
        
        private System.Guid ServiceIdField;
        
        private SpeakerInfo[] SpeakersField;
        
        private string TimeZoneNameField;
        
        private string WebServerUriField;
        
        private string XmlEncodingField;
        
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
        public CameraInfo[] Cameras {
            get {
                return this.CamerasField;
            }
            set {
                this.CamerasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultRecordingTimeSeconds {
            get {
                return this.DefaultRecordingTimeSecondsField;
            }
            set {
                this.DefaultRecordingTimeSecondsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HardwareInfo[] Hardware {
            get {
                return this.HardwareField;
            }
            set {
                this.HardwareField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostName {
            get {
                return this.HostNameField;
            }
            set {
                this.HostNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputInfo[] Inputs {
            get {
                return this.InputsField;
            }
            set {
                this.InputsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceInfo[] MetadataDevices {
            get {
                return this.MetadataDevicesField;
            }
            set {
                this.MetadataDevicesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneInfo[] Microphones {
            get {
                return this.MicrophonesField;
            }
            set {
                this.MicrophonesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputInfo[] Outputs {
            get {
                return this.OutputsField;
            }
            set {
                this.OutputsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServiceId {
            get {
                return this.ServiceIdField;
            }
            set {
                this.ServiceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerInfo[] Speakers {
            get {
                return this.SpeakersField;
            }
            set {
                this.SpeakersField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TimeZoneName {
            get {
                return this.TimeZoneNameField;
            }
            set {
                this.TimeZoneNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUri {
            get {
                return this.WebServerUriField;
            }
            set {
                this.WebServerUriField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string XmlEncoding {
            get {
                return this.XmlEncodingField;
            }
            set {
                this.XmlEncodingField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Cameras {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo[] g = this.Cameras;
                return g;
            }
            set {
                this.Cameras = ((CameraInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Inputs {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo[] g = this.Inputs;
                return g;
            }
            set {
                this.Inputs = ((InputInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Outputs {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo[] g = this.Outputs;
                return g;
            }
            set {
                this.Outputs = ((OutputInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Microphones {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo[] g = this.Microphones;
                return g;
            }
            set {
                this.Microphones = ((MicrophoneInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Speakers {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo[] g = this.Speakers;
                return g;
            }
            set {
                this.Speakers = ((SpeakerInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.MetadataDevices {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo[] g = this.MetadataDevices;
                return g;
            }
            set {
                this.MetadataDevices = ((MetadataDeviceInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHardwareInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo.Hardware {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHardwareInfo[] g = this.Hardware;
                return g;
            }
            set {
                this.Hardware = ((HardwareInfo[])(value));
            }
        }
        
        public void RemoveCamera(System.Guid deviceId) {
            CameraInfo[] list = this.Cameras;
            if (list == null || !System.Array.Exists(list, d => d.DeviceId.Equals(deviceId))) return;
            this.Cameras = new CameraInfo[list.Length - 1];
            for (int i = 0, m = 0; i < list.Length && m < list.Length - 1; i++) {
                if (!list[i].DeviceId.Equals(deviceId)) {
                    this.Cameras[m] = list[i];
                    m++;
                }
            }
        }
        
        public void RemoveMicrophone(System.Guid deviceId) {
            MicrophoneInfo[] list = this.Microphones;
            if (list == null || !System.Array.Exists(list, d => d.DeviceId.Equals(deviceId))) return;
            this.Microphones = new MicrophoneInfo[list.Length - 1];
            for (int i = 0, m = 0; i < list.Length && m < list.Length - 1; i++) {
                if (!list[i].DeviceId.Equals(deviceId)) {
                    this.Microphones[m] = list[i];
                    m++;
                }
            }
        }
        
        public void RemoveSpeaker(System.Guid deviceId) {
            SpeakerInfo[] list = this.Speakers;
            if (list == null || !System.Array.Exists(list, d => d.DeviceId.Equals(deviceId))) return;
            this.Speakers = new SpeakerInfo[list.Length - 1];
            for (int i = 0, m = 0; i < list.Length && m < list.Length - 1; i++) {
                if (!list[i].DeviceId.Equals(deviceId)) {
                    this.Speakers[m] = list[i];
                    m++;
                }
            }
        }
    }
}
