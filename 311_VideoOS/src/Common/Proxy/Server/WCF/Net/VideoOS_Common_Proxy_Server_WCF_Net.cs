namespace VideoOS.Common.Proxy.Server.WCF.Net {
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemEventTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class SystemEventTypeInfo : object, VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo {
        
        private string DescriptionField;
        
        private EventSource EventSourceField;
        
        private System.Guid EventTypeIdField;
        
        private string NameField;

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
        public EventSource EventSource {
            get {
                return this.EventSourceField;
            }
            set {
                this.EventSourceField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid EventTypeId {
            get {
                return this.EventTypeIdField;
            }
            set {
                this.EventTypeIdField = value;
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
        
        VideoOS.Platform.SDK.Interface.EventSource VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo.EventSource {
            get {
                
                switch (this.EventSource) {
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Device:
                        return VideoOS.Platform.SDK.Interface.EventSource.Device;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.External:
                        return VideoOS.Platform.SDK.Interface.EventSource.External;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Hardware:
                        return VideoOS.Platform.SDK.Interface.EventSource.Hardware;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Recorder:
                        return VideoOS.Platform.SDK.Interface.EventSource.Recorder;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Server:
                        return VideoOS.Platform.SDK.Interface.EventSource.Server;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.System:
                        return VideoOS.Platform.SDK.Interface.EventSource.System;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Timer:
                        return VideoOS.Platform.SDK.Interface.EventSource.Timer;
                    case VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Undefined:
                        return VideoOS.Platform.SDK.Interface.EventSource.Undefined;
                    default:
                        return VideoOS.Platform.SDK.Interface.EventSource.Undefined;
                }
            }
            set {
                switch (value) {
                    case VideoOS.Platform.SDK.Interface.EventSource.Device:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Device;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.External:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.External;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.Hardware:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Hardware;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.Recorder:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Recorder;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.Server:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Server;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.System:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.System;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.Timer:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Timer;
                        break;
                    case VideoOS.Platform.SDK.Interface.EventSource.Undefined:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Undefined;
                        break;
                    default:
                        this.EventSource = VideoOS.Common.Proxy.Server.WCF.Net.EventSource.Undefined;
                        break;
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EventTypeGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerGroupInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AlertTypeGroupInfo))]
    internal class GroupInfo : object, VideoOS.Platform.SDK.Interface.IGroupInfo {
        
        private string DescriptionField;
        
        private System.Guid GroupIdField;
        
        private string NameField;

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
        public System.Guid GroupId {
            get {
                return this.GroupIdField;
            }
            set {
                this.GroupIdField = value;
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
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmartClientSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class SmartClientSecurityInfo : object, VideoOS.Platform.SDK.Interface.ISmartClientSecurityInfo {
        
        private bool SmartClientBrowseField;
        
        private bool SmartClientLiveField;
        
        private bool SmartClientReportField;
        
        private bool SmartClientSetupField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientBrowse {
            get {
                return this.SmartClientBrowseField;
            }
            set {
                this.SmartClientBrowseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientLive {
            get {
                return this.SmartClientLiveField;
            }
            set {
                this.SmartClientLiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientReport {
            get {
                return this.SmartClientReportField;
            }
            set {
                this.SmartClientReportField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartClientSetup {
            get {
                return this.SmartClientSetupField;
            }
            set {
                this.SmartClientSetupField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class CameraInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.ICameraInfo {
        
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
        
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks {
            get {
                VideoOS.Platform.SDK.Interface.ITrackInfo[] retVal = this.Tracks;
                return retVal;
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.IStreamInfo[] VideoOS.Platform.SDK.Interface.ICameraInfo.Streams {
            get {
                VideoOS.Platform.SDK.Interface.IStreamInfo[] retVal = this.Streams;
                return retVal;
            }
            set {
                this.Streams = ((StreamInfo[])(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.ICameraSecurityInfo VideoOS.Platform.SDK.Interface.ICameraInfo.CameraSecurity {
            get {
                return this.CameraSecurity;
            }
            set {
                this.CameraSecurity = ((CameraSecurityInfo)(value));
            }
        }

        VideoOS.Platform.SDK.Interface.IPtzInfo VideoOS.Platform.SDK.Interface.ICameraInfo.PtzSettings {
            get {
                return this.PtzSettings;
            }
            set {
                this.PtzSettings = (PtzInfo)value;
            }
        }

        VideoOS.Platform.SDK.Interface.IIpixInfo VideoOS.Platform.SDK.Interface.ICameraInfo.IpixSettings {
            get {
                return this.IpixSettings;
            }
            set {
                this.IpixSettings = (IpixInfo)value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IPanoramicLensInfo VideoOS.Platform.SDK.Interface.ICameraInfo.PanoramicLensSettings {
            get {
                return this.PanoramicLensSettings;
            }
            set {
                this.PanoramicLensSettings = ((PanoramicLensInfo)(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HardwareInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class HardwareInfo : object, VideoOS.Platform.SDK.Interface.IHardwareInfo {
        
        private string DescriptionField;
        
        private System.Guid[] DeviceIdsField;

        private System.Guid HardwareIdField;

        private bool InterconnectedField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private System.Guid RecorderIdField;
        
        private string UriField;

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
        public System.Guid[] DeviceIds {
            get {
                return this.DeviceIdsField;
            }
            set {
                this.DeviceIdsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Interconnected {
            get {
                return this.InterconnectedField;
            }
            set {
                this.InterconnectedField = value;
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
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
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
        public string Uri {
            get {
                return this.UriField;
            }
            set {
                this.UriField = value;
            }
        }
        
        public bool Disabled { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class InputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IInputInfo {
        
        private InputSecurityInfo InputSecurityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputSecurityInfo InputSecurity {
            get {
                return this.InputSecurityField;
            }
            set {
                this.InputSecurityField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IInputSecurityInfo VideoOS.Platform.SDK.Interface.IInputInfo.InputSecurity {
            get {
                return this.InputSecurity;
            }
            set {
                this.InputSecurity = ((InputSecurityInfo)(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MetadataDeviceInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MetadataDeviceSecurityInfo MetadataDeviceSecurityField;
        
        private MetadataTypeInfo[] MetadataTypesField;
        
        private bool MulticastEnabledField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;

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
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurityField;
            }
            set {
                this.MetadataDeviceSecurityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataTypeInfo[] MetadataTypes {
            get {
                return this.MetadataTypesField;
            }
            set {
                this.MetadataTypesField = value;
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
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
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
        
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks {
            get {
                VideoOS.Platform.SDK.Interface.ITrackInfo[] retVal = this.Tracks;
                return retVal;
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo.MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurity;
            }
            set {
                this.MetadataDeviceSecurity = ((MetadataDeviceSecurityInfo)(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMetadataTypeInfo[] VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo.MetadataTypes {
            get {
                VideoOS.Platform.SDK.Interface.IMetadataTypeInfo[] retVal = this.MetadataTypes;
                return retVal;
            }
            set {
                this.MetadataTypes = ((MetadataTypeInfo[])(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MicrophoneInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IMicrophoneInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MicrophoneSecurityInfo MicrophoneSecurityField;
        
        private bool MulticastEnabledField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;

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
        public MicrophoneSecurityInfo MicrophoneSecurity {
            get {
                return this.MicrophoneSecurityField;
            }
            set {
                this.MicrophoneSecurityField = value;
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
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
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
        
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks {
            get {
                VideoOS.Platform.SDK.Interface.ITrackInfo[] retVal = this.Tracks;
                return retVal;
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo VideoOS.Platform.SDK.Interface.IMicrophoneInfo.MicrophoneSecurity {
            get {
                return this.MicrophoneSecurity;
            }
            set {
                this.MicrophoneSecurity = ((MicrophoneSecurityInfo)(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class OutputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IOutputInfo {
        
        private OutputSecurityInfo OutputSecurityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputSecurityInfo OutputSecurity {
            get {
                return this.OutputSecurityField;
            }
            set {
                this.OutputSecurityField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IOutputSecurityInfo VideoOS.Platform.SDK.Interface.IOutputInfo.OutputSecurity {
            get {
                return this.OutputSecurity;
            }
            set {
                this.OutputSecurity = ((OutputSecurityInfo)(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpeakerInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class SpeakerInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.ISpeakerInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private bool MulticastEnabledField;
        
        private SpeakerSecurityInfo SpeakerSecurityField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;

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
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerSecurityInfo SpeakerSecurity {
            get {
                return this.SpeakerSecurityField;
            }
            set {
                this.SpeakerSecurityField = value;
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
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks {
            get {
                VideoOS.Platform.SDK.Interface.ITrackInfo[] retVal = this.Tracks;
                return retVal;
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        VideoOS.Platform.SDK.Interface.ISpeakerSecurityInfo VideoOS.Platform.SDK.Interface.ISpeakerInfo.SpeakerSecurity {
            get {
                return this.SpeakerSecurity;
            }
            set {
                this.SpeakerSecurity = ((SpeakerSecurityInfo)(value));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraInfo))]
    internal class DeviceInfo : object, VideoOS.Platform.SDK.Interface.IDeviceInfo {
        
        private double CoverageDepthField;
        
        private double CoverageDirectionField;
        
        private double CoverageFieldOfViewField;
        
        private string DescriptionField;
        
        private System.Guid DeviceIdField;
        
        private int DeviceIndexField;
        
        private string GisPointField;
        
        private System.Guid HardwareIdField;
        
        private int IconField;
        
        private string NameField;
        
        private System.Guid RecorderIdField;
        
        private string ShortNameField;
        
        private string ShortcutField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDepth {
            get {
                return this.CoverageDepthField;
            }
            set {
                this.CoverageDepthField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDirection {
            get {
                return this.CoverageDirectionField;
            }
            set {
                this.CoverageDirectionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageFieldOfView {
            get {
                return this.CoverageFieldOfViewField;
            }
            set {
                this.CoverageFieldOfViewField = value;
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
        public System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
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
        public string GisPoint {
            get {
                return this.GisPointField;
            }
            set {
                this.GisPointField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Icon {
            get {
                return this.IconField;
            }
            set {
                this.IconField = value;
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
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShortName {
            get {
                return this.ShortNameField;
            }
            set {
                this.ShortNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut {
            get {
                return this.ShortcutField;
            }
            set {
                this.ShortcutField = value;
            }
        }
    }
}
