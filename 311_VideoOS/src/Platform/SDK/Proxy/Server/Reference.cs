namespace VideoOS.Platform.SDK.Proxy.Server {
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class MarkedDataResult : object, VideoOS.Platform.SDK.Interface.IMarkedDataResult {
        
        private MarkedData markedDataField;
        
        private FaultDevice[] faultDevicesField;
        
        private ResultStatus statusField;

        VideoOS.Platform.SDK.Interface.IFaultDevice[] VideoOS.Platform.SDK.Interface.IMarkedDataResult.FaultDevices {
            get {
                return this.FaultDevices;
            }
            set {
                this.FaultDevices = (VideoOS.Platform.SDK.Proxy.Server.FaultDevice[]) value;
            }
        }

        /// <value> The marked data. </value>
        VideoOS.Platform.SDK.Interface.IMarkedData VideoOS.Platform.SDK.Interface.IMarkedDataResult.MarkedData {
            get {
                return this.MarkedData;
            }
            set {
                this.MarkedData = (VideoOS.Platform.SDK.Proxy.Server.MarkedData)value;
            }
        }

        /// <summary>
        /// Gets or sets the result of asking for a MarkedData at a MS.
        /// </summary>
        /// <value> The result code and information. </value>
        VideoOS.Platform.SDK.Interface.IResultStatus VideoOS.Platform.SDK.Interface.IMarkedDataResult.Status {
            get {
                switch (this.Status) {
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Undefined:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Undefined;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Success:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Success;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.PartlySuccess:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.PartlySuccess;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Failed:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Failed;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.MarkedDataNotFound:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.MarkedDataNotFound;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.FeatureNotLicensed:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.FeatureNotLicensed;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.RecorderNotFound:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.RecorderNotFound;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.ManagementServerUnavailable:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.ManagementServerUnavailable;
                    case VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Unauthorized:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Unauthorized;
                    default:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Undefined;
                }
            }
            set {
                switch (value) {
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Undefined:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Undefined;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Success:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Success;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.PartlySuccess:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.PartlySuccess;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Failed:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Failed;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.MarkedDataNotFound:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.MarkedDataNotFound;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.FeatureNotLicensed:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.FeatureNotLicensed;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.RecorderNotFound:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.RecorderNotFound;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.ManagementServerUnavailable:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.ManagementServerUnavailable;
                        break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Unauthorized:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Unauthorized;
                        break;
                    default:
                        this.Status = VideoOS.Platform.SDK.Proxy.Server.ResultStatus.Undefined;
                        break;
                }
            }
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.MarkedData MarkedData {
            get {
                return this.markedDataField;
            }
            set {
                this.markedDataField = value;
            }
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.FaultDevice[] FaultDevices {
            get {
                return this.faultDevicesField;
            }
            set {
                this.faultDevicesField = value;
            }
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.ResultStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class MarkedData : object, VideoOS.Platform.SDK.Interface.IMarkedData {
        
        private System.Guid idField;
        
        private System.Guid[] deviceIdsField;
        
        private System.DateTime createdField;
        
        private System.DateTime lastModifiedField;
        
        private string referenceField;
        
        private string headerField;
        
        private string descriptionField;
        
        private string userField;
        
        private System.DateTime startTimeField;
        
        private System.DateTime tagTimeField;
        
        private System.DateTime endTimeField;
        
        private bool useRetentionField;
        
        private System.DateTime retentionExpireField;
        
        private long retentionSizeField;
        
        private VideoOS.Platform.SDK.Proxy.Server.RetentionOption retentionOptionField;
        
        VideoOS.Platform.SDK.Interface.IRetentionOption VideoOS.Platform.SDK.Interface.IMarkedData.RetentionOption {
            get {
                return this.RetentionOption;
            }
            set {
                this.RetentionOption = (VideoOS.Platform.SDK.Proxy.Server.RetentionOption)value;
            }
        }
        
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public System.Guid[] DeviceIds {
            get {
                return this.deviceIdsField;
            }
            set {
                this.deviceIdsField = value;
            }
        }
        
        public System.DateTime Created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        public System.DateTime LastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
            }
        }
        
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        public string Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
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
        
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public System.DateTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        public System.DateTime TagTime {
            get {
                return this.tagTimeField;
            }
            set {
                this.tagTimeField = value;
            }
        }
        
        public System.DateTime EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
        
        public bool UseRetention {
            get {
                return this.useRetentionField;
            }
            set {
                this.useRetentionField = value;
            }
        }
        
        public System.DateTime RetentionExpire {
            get {
                return this.retentionExpireField;
            }
            set {
                this.retentionExpireField = value;
            }
        }
        
        public long RetentionSize {
            get {
                return this.retentionSizeField;
            }
            set {
                this.retentionSizeField = value;
            }
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.RetentionOption RetentionOption {
            get {
                return this.retentionOptionField;
            }
            set {
                this.retentionOptionField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class FaultDevice : object, VideoOS.Platform.SDK.Interface.IFaultDevice {
        
        private System.Guid deviceIdField;
        
        private int errorCodeField;
        
        private string messageField;
        
        private object sourceField;
        
        public System.Guid DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }

        /// <value> Additional information about the error. </value>
        public object Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class RetentionOption : object, VideoOS.Platform.SDK.Interface.IRetentionOption {
        
        private int retentionUnitsField;
        
        private VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType retentionOptionTypeField;

        /// <value> Type of the retention option. </value>
        VideoOS.Platform.SDK.Interface.RetentionOptionType VideoOS.Platform.SDK.Interface.IRetentionOption.RetentionOptionType {
            get {
                switch (this.RetentionOptionType) {
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Unused:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Days:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Days;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Weeks:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Months:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Months;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Years:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Years;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.UserDefined:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined;
                    case VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Indefinite:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite;
                    default:
                        return VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused;
                }
            }
            set {
                switch (value) {
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Unused:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Unused;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Days:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Days;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Weeks:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Weeks;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Months:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Months;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Years:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Years;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.UserDefined:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.UserDefined;
                        break;
                    case VideoOS.Platform.SDK.Interface.RetentionOptionType.Indefinite:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Indefinite;
                        break;
                    default:
                        this.RetentionOptionType = VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType.Unused;
                        break;
                }
            }
        }
        
        public int RetentionUnits {
            get {
                return this.retentionUnitsField;
            }
            set {
                this.retentionUnitsField = value;
            }
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.RetentionOptionType RetentionOptionType {
            get {
                return this.retentionOptionTypeField;
            }
            set {
                this.retentionOptionTypeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class CameraGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.ICameraGroupInfo {
        
        private CameraGroupInfo[] cameraGroupsField;
        
        private System.Guid[] camerasField;
        
        /// <value> The camera groups contained in the camera group. </value>
        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.ICameraGroupInfo.CameraGroups {
            get {
                return this.CameraGroups;
            }
            set {
                this.CameraGroups = (VideoOS.Platform.SDK.Proxy.Server.CameraGroupInfo[]) value;
            }
        }

        /// <value> The camera groups. </value>
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.cameraGroupsField;
            }
            set {
                this.cameraGroupsField = value;
            }
        }
        
        public System.Guid[] Cameras {
            get {
                return this.camerasField;
            }
            set {
                this.camerasField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class CameraInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.ICameraInfo {
        
        private double maxFPSField;
        
        private bool browsableStreamField;
        
        private StreamInfo[] streamsField;
        
        private TrackInfo[] tracksField;
        
        private CameraSecurityInfo cameraSecurityField;
        
        private PtzInfo ptzSettingsField;
        
        private IpixInfo ipixSettingsField;
        
        private PanoramicLensInfo panoramicLensSettingsField;
        
        private bool multicastEnabledField;
        
        private bool edgeStorageSupportedField;
        
        private bool edgeStoragePlaybackField;
        
        private int stopManualRecordingSecondsField;

        /// <value> Gets or sets the tracks. </value>
        VideoOS.Platform.SDK.Interface.ITrackInfo[] VideoOS.Platform.SDK.Interface.IMediaDeviceInfo.Tracks {
            get {
                return this.Tracks;
            }
            set {
                this.Tracks = (VideoOS.Platform.SDK.Proxy.Server.TrackInfo[]) value;
            }
        }

        /// <value> Gets or sets the default streams. </value>
        VideoOS.Platform.SDK.Interface.IStreamInfo[] VideoOS.Platform.SDK.Interface.ICameraInfo.Streams {
            get {
                return this.Streams;
            }
            set {
                this.Streams = (VideoOS.Platform.SDK.Proxy.Server.StreamInfo[]) value;
            }
        }

        /// <value> Gets or sets the Camera security. </value>
        VideoOS.Platform.SDK.Interface.ICameraSecurityInfo VideoOS.Platform.SDK.Interface.ICameraInfo.CameraSecurity {
            get {
                return this.CameraSecurity;
            }
            set {
                this.CameraSecurity = (VideoOS.Platform.SDK.Proxy.Server.CameraSecurityInfo)value;
            }
        }

        /// <value> Gets or sets the PTZ settings. </value>
        VideoOS.Platform.SDK.Interface.IPtzInfo VideoOS.Platform.SDK.Interface.ICameraInfo.PtzSettings {
            get {
                return this.PtzSettings;
            }
            set {
                this.PtzSettings = (VideoOS.Platform.SDK.Proxy.Server.PtzInfo)value;
            }
        }

        /// <value> Gets or sets the iPIX settings. </value>
        VideoOS.Platform.SDK.Interface.IIpixInfo VideoOS.Platform.SDK.Interface.ICameraInfo.IpixSettings {
            get {
                return this.IpixSettings;
            }
            set {
                this.IpixSettings = (VideoOS.Platform.SDK.Proxy.Server.IpixInfo)value;
            }
        }

        /// <value> Gets or sets the Panoramic Lens settings. </value>
        VideoOS.Platform.SDK.Interface.IPanoramicLensInfo VideoOS.Platform.SDK.Interface.ICameraInfo.PanoramicLensSettings {
            get {
                return this.PanoramicLensSettings;
            }
            set {
                this.PanoramicLensSettings = (VideoOS.Platform.SDK.Proxy.Server.PanoramicLensInfo)value;
            }
        }
        
        public double MaxFPS {
            get {
                return this.maxFPSField;
            }
            set {
                this.maxFPSField = value;
            }
        }
        
        public bool BrowsableStream {
            get {
                return this.browsableStreamField;
            }
            set {
                this.browsableStreamField = value;
            }
        }
        
        public StreamInfo[] Streams {
            get {
                return this.streamsField;
            }
            set {
                this.streamsField = value;
            }
        }
        
        public TrackInfo[] Tracks {
            get {
                return this.tracksField;
            }
            set {
                this.tracksField = value;
            }
        }
        
        public CameraSecurityInfo CameraSecurity {
            get {
                return this.cameraSecurityField;
            }
            set {
                this.cameraSecurityField = value;
            }
        }
        
        public PtzInfo PtzSettings {
            get {
                return this.ptzSettingsField;
            }
            set {
                this.ptzSettingsField = value;
            }
        }
        
        public IpixInfo IpixSettings {
            get {
                return this.ipixSettingsField;
            }
            set {
                this.ipixSettingsField = value;
            }
        }
        
        public PanoramicLensInfo PanoramicLensSettings {
            get {
                return this.panoramicLensSettingsField;
            }
            set {
                this.panoramicLensSettingsField = value;
            }
        }
        
        public bool MulticastEnabled {
            get {
                return this.multicastEnabledField;
            }
            set {
                this.multicastEnabledField = value;
            }
        }
        
        public bool EdgeStorageSupported {
            get {
                return this.edgeStorageSupportedField;
            }
            set {
                this.edgeStorageSupportedField = value;
            }
        }
        
        public bool EdgeStoragePlayback {
            get {
                return this.edgeStoragePlaybackField;
            }
            set {
                this.edgeStoragePlaybackField = value;
            }
        }
        
        public int StopManualRecordingSeconds {
            get {
                return this.stopManualRecordingSecondsField;
            }
            set {
                this.stopManualRecordingSecondsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class CameraSecurityInfo : object, VideoOS.Platform.SDK.Interface.ICameraSecurityInfo {
        
        private bool liveField;
        
        private bool browseField;
        
        private bool exportAviField;
        
        private bool exportJpegField;
        
        private bool smartSearchField;
        
        private bool getSequencesField;
        
        private bool exportDatabaseField;
        
        private bool startRecordingField;
        
        private bool stopRecordingField;
        
        private PtzSecurityInfo ptzSecurityField;
        
        private bool bookmarkViewField;
        
        private bool bookmarkAddField;
        
        private bool bookmarkEditField;
        
        private bool bookmarkDeleteField;
        
        private bool retentionViewField;
        
        private bool retentionCreateField;
        
        private bool retentionRemoveField;
        
        private bool managePresetsField;
        
        private bool managePatrollingProfilesField;
        
        private bool retrieveEdgeRecordingsField;

        /// <value> Gets or sets the PTZ security. </value>
        VideoOS.Platform.SDK.Interface.IPtzSecurityInfo VideoOS.Platform.SDK.Interface.ICameraSecurityInfo.PtzSecurity {
            get {
                return this.PtzSecurity;
            }
            set {
                this.PtzSecurity = (VideoOS.Platform.SDK.Proxy.Server.PtzSecurityInfo)value;
            }
        }
        
        public bool Live {
            get {
                return this.liveField;
            }
            set {
                this.liveField = value;
            }
        }
        
        public bool Browse {
            get {
                return this.browseField;
            }
            set {
                this.browseField = value;
            }
        }
        
        public bool ExportAvi {
            get {
                return this.exportAviField;
            }
            set {
                this.exportAviField = value;
            }
        }
        
        public bool ExportJpeg {
            get {
                return this.exportJpegField;
            }
            set {
                this.exportJpegField = value;
            }
        }
        
        public bool SmartSearch {
            get {
                return this.smartSearchField;
            }
            set {
                this.smartSearchField = value;
            }
        }
        
        public bool GetSequences {
            get {
                return this.getSequencesField;
            }
            set {
                this.getSequencesField = value;
            }
        }
        
        public bool ExportDatabase {
            get {
                return this.exportDatabaseField;
            }
            set {
                this.exportDatabaseField = value;
            }
        }
        
        public bool StartRecording {
            get {
                return this.startRecordingField;
            }
            set {
                this.startRecordingField = value;
            }
        }
        
        public bool StopRecording {
            get {
                return this.stopRecordingField;
            }
            set {
                this.stopRecordingField = value;
            }
        }
        
        public PtzSecurityInfo PtzSecurity {
            get {
                return this.ptzSecurityField;
            }
            set {
                this.ptzSecurityField = value;
            }
        }
        
        public bool BookmarkView {
            get {
                return this.bookmarkViewField;
            }
            set {
                this.bookmarkViewField = value;
            }
        }
        
        public bool BookmarkAdd {
            get {
                return this.bookmarkAddField;
            }
            set {
                this.bookmarkAddField = value;
            }
        }
        
        public bool BookmarkEdit {
            get {
                return this.bookmarkEditField;
            }
            set {
                this.bookmarkEditField = value;
            }
        }
        
        public bool BookmarkDelete {
            get {
                return this.bookmarkDeleteField;
            }
            set {
                this.bookmarkDeleteField = value;
            }
        }
        
        public bool RetentionView {
            get {
                return this.retentionViewField;
            }
            set {
                this.retentionViewField = value;
            }
        }
        
        public bool RetentionCreate {
            get {
                return this.retentionCreateField;
            }
            set {
                this.retentionCreateField = value;
            }
        }
        
        public bool RetentionRemove {
            get {
                return this.retentionRemoveField;
            }
            set {
                this.retentionRemoveField = value;
            }
        }
        
        public bool ManagePresets {
            get {
                return this.managePresetsField;
            }
            set {
                this.managePresetsField = value;
            }
        }
        
        public bool ManagePatrollingProfiles {
            get {
                return this.managePatrollingProfilesField;
            }
            set {
                this.managePatrollingProfilesField = value;
            }
        }
        
        public bool RetrieveEdgeRecordings {
            get {
                return this.retrieveEdgeRecordingsField;
            }
            set {
                this.retrieveEdgeRecordingsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class CapabilityInfo : object, VideoOS.Platform.SDK.Interface.ICapabilityInfo {
        
        private System.Guid capabilityIdField;
        
        private string nameField;
        
        private bool absoluteField;
        
        private bool relativeField;
        
        private bool startField;
        
        private bool stopField;
        
        private bool speedField;
        
        private bool automaticField;
        
        public System.Guid CapabilityId {
            get {
                return this.capabilityIdField;
            }
            set {
                this.capabilityIdField = value;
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
        
        public bool Absolute {
            get {
                return this.absoluteField;
            }
            set {
                this.absoluteField = value;
            }
        }
        
        public bool Relative {
            get {
                return this.relativeField;
            }
            set {
                this.relativeField = value;
            }
        }
        
        public bool Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        public bool Stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
            }
        }
        
        public bool Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
            }
        }
        
        public bool Automatic {
            get {
                return this.automaticField;
            }
            set {
                this.automaticField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class Change : object, VideoOS.Platform.SDK.Interface.IChange {
        
        private ChangeType changeTypeField;
        
        private string idField;

        VideoOS.Platform.SDK.Interface.IChangeType VideoOS.Platform.SDK.Interface.IChange.ChangeType {
            get {
                return this.ChangeType;
            }
            set {
                this.ChangeType = (VideoOS.Platform.SDK.Proxy.Server.ChangeType)value;
            }
        }

        public System.DateTime Time { get; set; }
        public ChangeType ChangeType {
            get {
                return this.changeTypeField;
            }
            set {
                this.changeTypeField = value;
            }
        }
        
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class ChangeType : object, VideoOS.Platform.SDK.Interface.IChangeType {
        
        private bool recorderField;
        
        private bool hardwareField;
        
        public bool Recorder {
            get {
                return this.recorderField;
            }
            set {
                this.recorderField = value;
            }
        }
        
        public bool Hardware {
            get {
                return this.hardwareField;
            }
            set {
                this.hardwareField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public class CheckSmartClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ICheckSmartClientVersionCompletedEventArgs {
        
        private object[] results;

        VideoOS.Platform.SDK.Interface.ISmartClientVersion VideoOS.Platform.SDK.Interface.ICheckSmartClientVersionCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }
        
        internal CheckSmartClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VideoOS.Platform.SDK.Proxy.Server.SmartClientVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VideoOS.Platform.SDK.Proxy.Server.SmartClientVersion)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class ClientProfile : object, VideoOS.Platform.SDK.Interface.IClientProfile {
        
        private System.Guid idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private System.DateTime lastModifiedField;
        
        private System.DateTime settingsLastModifiedField;
        
        private ClientProfileSetting[] clientProfileSettingsField;

        VideoOS.Platform.SDK.Interface.IClientProfileSetting[] VideoOS.Platform.SDK.Interface.IClientProfile.ClientProfileSettings {
            get {
                return this.ClientProfileSettings;
            }
            set {
                this.ClientProfileSettings = (VideoOS.Platform.SDK.Proxy.Server.ClientProfileSetting[]) value;
            }
        }

        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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

        public System.DateTime LastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
            }
        }

        public System.DateTime SettingsLastModified {
            get {
                return this.settingsLastModifiedField;
            }
            set {
                this.settingsLastModifiedField = value;
            }
        }

        public ClientProfileSetting[] ClientProfileSettings {
            get {
                return this.clientProfileSettingsField;
            }
            set {
                this.clientProfileSettingsField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class ClientProfileSetting : object, VideoOS.Platform.SDK.Interface.IClientProfileSetting {
        
        private string keyField;
        
        private string valueField;
        
        private bool lockedField;
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public class RetentionSettingInfo : object, VideoOS.Platform.SDK.Interface.IRetentionSettingInfo {
        
        private RetentionOption[] retentionOptionsField;
        
        VideoOS.Platform.SDK.Interface.IRetentionOption[] VideoOS.Platform.SDK.Interface.IRetentionSettingInfo.RetentionOptions {
            get {
                return this.RetentionOptions;
            }
            set {
                this.RetentionOptions = (VideoOS.Platform.SDK.Proxy.Server.RetentionOption[]) value;
            }
        }
        
        public RetentionOption[] RetentionOptions {
            get {
                return this.retentionOptionsField;
            }
            set {
                this.retentionOptionsField = value;
            }
        }
    }
}
