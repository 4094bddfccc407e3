namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MicrophoneInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IMicrophoneInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MicrophoneSecurityInfo MicrophoneSecurityField;
        
        private bool MulticastEnabledField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneSecurityInfo MicrophoneSecurity {
            get {
                return this.MicrophoneSecurityField;
            }
            set {
                this.MicrophoneSecurityField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IMediaDeviceInfo
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks
        {
            get
            {
                return Tracks;
            }
            set
            {
                Tracks = (TrackInfo[])value;
            }
        }
        #endregion

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IMicrophoneInfo
        VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo VideoOS.Platform.SDK.Interface.IMicrophoneInfo.MicrophoneSecurity
        {
            get
            {
                return MicrophoneSecurity;
            }
            set
            {
                MicrophoneSecurity = (MicrophoneSecurityInfo)value;
            }
        }
        #endregion
    }
}
