namespace VideoOS.Common.Proxy.Server.WCF.Net {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class CameraSecurityInfo : object, VideoOS.Platform.SDK.Interface.ICameraSecurityInfo, VideoOS.Platform.SDK.Interface.IDeviceSecurityInfo {
        
        private bool BookmarkAddField;
        
        private bool BookmarkDeleteField;
        
        private bool BookmarkEditField;
        
        private bool BookmarkViewField;
        
        private bool BrowseField;
        
        private bool ExportAviField;
        
        private bool ExportDatabaseField;
        
        private bool ExportJpegField;
        
        private bool GetSequencesField;
        
        private bool LiveField;
        
        private bool ManagePatrollingProfilesField;
        
        private bool ManagePresetLocksField;
        
        private bool ManagePresetsField;
        
        private PtzSecurityInfo PtzSecurityField;
        
        private bool RestrictedMediaCreateField;
        
        private bool RestrictedMediaRemoveField;
        
        private bool RestrictedMediaViewField;
        
        private bool RetentionCreateField;
        
        private bool RetentionRemoveField;
        
        private bool RetentionViewField;
        
        private bool RetrieveEdgeRecordingsField;
        
        private bool SmartSearchField;
        
        private bool StartRecordingField;
        
        private bool StopRecordingField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                this.BookmarkAddField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                this.BookmarkDeleteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                this.BookmarkEditField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                this.BookmarkViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportAvi {
            get {
                return this.ExportAviField;
            }
            set {
                this.ExportAviField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportJpeg {
            get {
                return this.ExportJpegField;
            }
            set {
                this.ExportJpegField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePatrollingProfiles {
            get {
                return this.ManagePatrollingProfilesField;
            }
            set {
                this.ManagePatrollingProfilesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresetLocks {
            get {
                return this.ManagePresetLocksField;
            }
            set {
                this.ManagePresetLocksField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresets {
            get {
                return this.ManagePresetsField;
            }
            set {
                this.ManagePresetsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PtzSecurityInfo PtzSecurity {
            get {
                return this.PtzSecurityField;
            }
            set {
                this.PtzSecurityField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartSearch {
            get {
                return this.SmartSearchField;
            }
            set {
                this.SmartSearchField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IPtzSecurityInfo VideoOS.Platform.SDK.Interface.ICameraSecurityInfo.PtzSecurity {
            get {
                return PtzSecurity;
            }
            set {
                PtzSecurity = (PtzSecurityInfo)value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IpixInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class IpixInfo : object, VideoOS.Platform.SDK.Interface.IIpixInfo {
        
        private bool CeilingMountedField;
        
        private HemisphereInfo HemisphereField;
        
        private PositionInfo HomepositionField;
        
        private bool IpixEnabledField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CeilingMounted {
            get {
                return this.CeilingMountedField;
            }
            set {
                this.CeilingMountedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HemisphereInfo Hemisphere {
            get {
                return this.HemisphereField;
            }
            set {
                this.HemisphereField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PositionInfo Homeposition {
            get {
                return this.HomepositionField;
            }
            set {
                this.HomepositionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IpixEnabled {
            get {
                return this.IpixEnabledField;
            }
            set {
                this.IpixEnabledField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IHemisphereInfo VideoOS.Platform.SDK.Interface.IIpixInfo.Hemisphere {
            get {
                return Hemisphere;
            }
            set {
                Hemisphere = (HemisphereInfo)value;
            }
        }

        VideoOS.Platform.SDK.Interface.IPositionInfo VideoOS.Platform.SDK.Interface.IIpixInfo.Homeposition {
            get {
                return Homeposition;
            }
            set {
                Homeposition = (PositionInfo)value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PanoramicLensInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class PanoramicLensInfo : object, VideoOS.Platform.SDK.Interface.IPanoramicLensInfo {
        
        private string CameraMountField;
        
        private ImmerVisionInfo ImmerVisionField;
        
        private bool PanoramicLensEnabledField;
        
        private string PanoramicLensTypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CameraMount {
            get {
                return this.CameraMountField;
            }
            set {
                this.CameraMountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ImmerVisionInfo ImmerVision {
            get {
                return this.ImmerVisionField;
            }
            set {
                this.ImmerVisionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PanoramicLensEnabled {
            get {
                return this.PanoramicLensEnabledField;
            }
            set {
                this.PanoramicLensEnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PanoramicLensType {
            get {
                return this.PanoramicLensTypeField;
            }
            set {
                this.PanoramicLensTypeField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IImmerVisionInfo VideoOS.Platform.SDK.Interface.IPanoramicLensInfo.ImmerVision {
            get {
                return ImmerVision;
            }
            set {
                ImmerVision = (ImmerVisionInfo)value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PtzInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class PtzInfo : object, VideoOS.Platform.SDK.Interface.IPtzInfo {
        
        private CapabilityInfo[] CapabilitiesField;
        
        private bool EditPresetField;
        
        private bool IsCenterOnPositionInViewSupportedField;

        private bool IsPtzCenterAndZoomToRectangleSupportedField;

        private bool IsPtzDiagonalSupportedField;

        private bool IsPtzHomeSupportedField;

        private PresetInfo[] PresetsField;
        
        private bool PtzEnabledField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CapabilityInfo[] Capabilities {
            get {
                return this.CapabilitiesField;
            }
            set {
                this.CapabilitiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditPreset {
            get {
                return this.EditPresetField;
            }
            set {
                this.EditPresetField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCenterOnPositionInViewSupported {
            get {
                return this.IsCenterOnPositionInViewSupportedField;
            }
            set {
                this.IsCenterOnPositionInViewSupportedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzCenterAndZoomToRectangleSupported {
            get {
                return this.IsPtzCenterAndZoomToRectangleSupportedField;
            }
            set {
                this.IsPtzCenterAndZoomToRectangleSupportedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzDiagonalSupported {
            get {
                return this.IsPtzDiagonalSupportedField;
            }
            set {
                this.IsPtzDiagonalSupportedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzHomeSupported {
            get {
                return this.IsPtzHomeSupportedField;
            }
            set {
                this.IsPtzHomeSupportedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PresetInfo[] Presets {
            get {
                return this.PresetsField;
            }
            set {
                this.PresetsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PtzEnabled {
            get {
                return this.PtzEnabledField;
            }
            set {
                this.PtzEnabledField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IPresetInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Presets {
            get {
                VideoOS.Platform.SDK.Interface.IPresetInfo[] a = Presets;
                return a;
            }
            set {
                Presets = (PresetInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.ICapabilityInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Capabilities {
            get {
                VideoOS.Platform.SDK.Interface.ICapabilityInfo[] a = Capabilities;
                return a;
            }
            set {
                Capabilities = (CapabilityInfo[])value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StreamInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class StreamInfo : object, VideoOS.Platform.SDK.Interface.IStreamInfo {
        
        private bool DefaultField;
        
        private string NameField;
        
        private System.Guid StreamIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default {
            get {
                return this.DefaultField;
            }
            set {
                this.DefaultField = value;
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
        public System.Guid StreamId {
            get {
                return this.StreamIdField;
            }
            set {
                this.StreamIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TrackInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class TrackInfo : object, VideoOS.Platform.SDK.Interface.ITrackInfo {
        
        private bool EdgeField;
        
        private System.Guid TrackIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Edge {
            get {
                return this.EdgeField;
            }
            set {
                this.EdgeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TrackId {
            get {
                return this.TrackIdField;
            }
            set {
                this.TrackIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class InputSecurityInfo : object, VideoOS.Platform.SDK.Interface.IInputSecurityInfo {
        
        private bool ReadInputField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReadInput {
            get {
                return this.ReadInputField;
            }
            set {
                this.ReadInputField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MetadataDeviceSecurityInfo : object, VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo {
        
        private bool BrowseField;
        
        private bool ExportDatabaseField;
        
        private bool GetSequencesField;
        
        private bool LiveField;
        
        private bool RestrictedMediaCreateField;
        
        private bool RestrictedMediaRemoveField;
        
        private bool RestrictedMediaViewField;
        
        private bool RetentionCreateField;
        
        private bool RetentionRemoveField;
        
        private bool RetentionViewField;
        
        private bool RetrieveEdgeRecordingsField;
        
        private bool StartRecordingField;
        
        private bool StopRecordingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.Browse {
            get { return Browse; }
            set { this.Browse = value; }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.ExportDatabase {
            get { return ExportDatabase; }
            set { this.ExportDatabase = value; }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.GetSequences {
            get { return GetSequences; }
            set { this.GetSequences = value; }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.Live {
            get { return Live; }
            set { this.Live = value; }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.RetrieveEdgeRecordings {
            get { return RetrieveEdgeRecordings; }
            set { this.RetrieveEdgeRecordings = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MetadataTypeInfo : object, VideoOS.Platform.SDK.Interface.IMetadataTypeInfo {
        
        private System.Guid DisplayIdField;
        
        private string DisplayNameField;
        
        private System.Guid IdField;
        
        private string NameField;
        
        private int ValidTimeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DisplayId {
            get {
                return this.DisplayIdField;
            }
            set {
                this.DisplayIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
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
        public int ValidTime {
            get {
                return this.ValidTimeField;
            }
            set {
                this.ValidTimeField = value;
            }
        }
        
        System.Guid VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.Id {
            get { return Id; }
            set { Id = value; }
        }
        
        string VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.Name {
            get { return Name; }
            set { Name = value; }
        }
        
        System.Guid VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.DisplayId {
            get { return DisplayId; }
            set { DisplayId = value; }
        }
        
        string VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.DisplayName {
            get { return DisplayName; }
            set { DisplayName = value; }
        }
        
        int VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.ValidTime {
            get { return ValidTime; }
            set { ValidTime = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MicrophoneSecurityInfo : object, VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo, VideoOS.Platform.SDK.Interface.IDeviceSecurityInfo {
        
        private bool BookmarkAddField;
        
        private bool BookmarkDeleteField;
        
        private bool BookmarkEditField;
        
        private bool BookmarkViewField;
        
        private bool BrowseField;
        
        private bool ExportDatabaseField;
        
        private bool GetSequencesField;

        private bool LiveField;

        private bool RestrictedMediaCreateField;

        private bool RestrictedMediaRemoveField;

        private bool RestrictedMediaViewField;

        private bool RetentionCreateField;

        private bool RetentionRemoveField;

        private bool RetentionViewField;

        private bool RetrieveEdgeRecordingsField;

        private bool StartRecordingField;

        private bool StopRecordingField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                this.BookmarkAddField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                this.BookmarkDeleteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                this.BookmarkEditField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                this.BookmarkViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class OutputSecurityInfo : object, VideoOS.Platform.SDK.Interface.IOutputSecurityInfo {
        
        private bool ActivateField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Activate {
            get {
                return this.ActivateField;
            }
            set {
                this.ActivateField = value;
            }
        }
    }
}
