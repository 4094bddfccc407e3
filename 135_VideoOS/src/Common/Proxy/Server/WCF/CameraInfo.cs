namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CameraInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        private bool BrowsableStreamField;
        
        private CameraSecurityInfo CameraSecurityField;
        
        private bool EdgeStoragePlaybackField;

        private bool EdgeStorageSupportedField;

        private IpixInfo IpixSettingsField;
        
        private double MaxFPSField;
        
        private bool MulticastEnabledField;

        private PanoramicLensInfo PanoramicLensSettingsField;

        private PtzInfo PtzSettingsField;
        
        private int StopManualRecordingSecondsField;
        
        private StreamInfo[] StreamsField;
        
        private TrackInfo[] TracksField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BrowsableStream {
            get {
                return this.BrowsableStreamField;
            }
            set {
                this.BrowsableStreamField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraSecurityInfo CameraSecurity {
            get {
                return this.CameraSecurityField;
            }
            set {
                this.CameraSecurityField = value;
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
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IpixInfo IpixSettings {
            get {
                return this.IpixSettingsField;
            }
            set {
                this.IpixSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double MaxFPS {
            get {
                return this.MaxFPSField;
            }
            set {
                this.MaxFPSField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PanoramicLensInfo PanoramicLensSettings {
            get {
                return this.PanoramicLensSettingsField;
            }
            set {
                this.PanoramicLensSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PtzInfo PtzSettings {
            get {
                return this.PtzSettingsField;
            }
            set {
                this.PtzSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public StreamInfo[] Streams {
            get {
                return this.StreamsField;
            }
            set {
                this.StreamsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo.Tracks {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] g = this.Tracks;
                return g;
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IStreamInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo.Streams {
            get {
                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IStreamInfo[] g = this.Streams;
                return g;
            }
            set {
                this.Streams = ((StreamInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo.CameraSecurity {
            get {
                return this.CameraSecurity;
            }
            set {
                this.CameraSecurity = ((CameraSecurityInfo)(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo.PtzSettings {
            get {
                return this.PtzSettings;
            }
            set {
                this.PtzSettings = ((PtzInfo)(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo.IpixSettings {
            get {
                return this.IpixSettings;
            }
            set {
                this.IpixSettings = ((IpixInfo)(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPanoramicLensInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo.PanoramicLensSettings {
            get {
                return this.PanoramicLensSettings;
            }
            set {
                this.PanoramicLensSettings = ((PanoramicLensInfo)(value));
            }
        }
    }
}
