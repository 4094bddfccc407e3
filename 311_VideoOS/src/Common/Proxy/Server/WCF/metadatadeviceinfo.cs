namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MetadataDeviceInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MetadataDeviceSecurityInfo MetadataDeviceSecurityField;
        
        private MetadataTypeInfo[] MetadataTypesField;
        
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
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurityField;
            }
            set {
                this.MetadataDeviceSecurityField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataTypeInfo[] MetadataTypes {
            get {
                return this.MetadataTypesField;
            }
            set {
                this.MetadataTypesField = value;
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

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo
        VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo.MetadataDeviceSecurity
        {
            get
            {
                return MetadataDeviceSecurity;
            }
            set
            {
                MetadataDeviceSecurity = (MetadataDeviceSecurityInfo)value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMetadataTypeInfo[] VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo.MetadataTypes
        {
            get
            {
                return MetadataTypes;
            }
            set
            {
                MetadataTypes = (MetadataTypeInfo[])value;
            }
        }
        #endregion
    }
}
