namespace VideoOS.Common.Proxy.Server.WCF {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PtzInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class PtzInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CapabilityInfo[] CapabilitiesField;
        
        private bool EditPresetField;
        
        private bool IsCenterOnPositionInViewSupportedField;
        
        private bool IsPtzCenterAndZoomToRectangleSupportedField;
        
        private bool IsPtzDiagonalSupportedField;
        
        private bool IsPtzHomeSupportedField;
        
        private PresetInfo[] PresetsField;
        
        private bool PtzEnabledField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo.Presets {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[])(this.Presets));
            }
            set {
                this.Presets = ((VideoOS.Common.Proxy.Server.WCF.PresetInfo[])(value));
            }
        }
        
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzInfo.Capabilities {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo[])(this.Capabilities));
            }
            set {
                this.Capabilities = ((VideoOS.Common.Proxy.Server.WCF.CapabilityInfo[])(value));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataDeviceSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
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

        bool VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo.Browse {
            get {
                return this.Browse;
            }
            set {
                this.Browse = value;
            }
        }
        
        bool VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo.ExportDatabase {
            get {
                return this.ExportDatabase;
            }
            set {
                this.ExportDatabase = value;
            }
        }
        
        bool VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo.GetSequences {
            get {
                return this.GetSequences;
            }
            set {
                this.GetSequences = value;
            }
        }
        
        bool VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo.Live {
            get {
                return this.Live;
            }
            set {
                this.Live = value;
            }
        }
        
        bool VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo.RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordings;
            }
            set {
                this.RetrieveEdgeRecordings = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid DisplayIdField;
        
        private string DisplayNameField;
        
        private System.Guid IdField;
        
        private string NameField;
        
        private int ValidTimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
        
        System.Guid VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo.Id {
            get {
                return this.Id;
            }
            set {
                this.Id = value;
            }
        }
        
        string VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo.Name {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }
        
        System.Guid VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo.DisplayId {
            get {
                return this.DisplayId;
            }
            set {
                this.DisplayId = value;
            }
        }
        
        string VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo.DisplayName {
            get {
                return this.DisplayName;
            }
            set {
                this.DisplayName = value;
            }
        }
        
        int VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo.ValidTime {
            get {
                return this.ValidTime;
            }
            set {
                this.ValidTime = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpeakerSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SpeakerSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        private bool SpeakField;
        
        private bool StartRecordingField;
        
        private bool StopRecordingField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
        public bool Speak {
            get {
                return this.SpeakField;
            }
            set {
                this.SpeakField = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HemisphereInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class HemisphereInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHemisphereInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double CenterXField;
        
        private double CenterYField;
        
        private double RadiusXField;
        
        private double RadiusYField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CenterX {
            get {
                return this.CenterXField;
            }
            set {
                this.CenterXField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CenterY {
            get {
                return this.CenterYField;
            }
            set {
                this.CenterYField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double RadiusX {
            get {
                return this.RadiusXField;
            }
            set {
                this.RadiusXField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double RadiusY {
            get {
                return this.RadiusYField;
            }
            set {
                this.RadiusYField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ImmerVisionInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ImmerVisionInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IImmerVisionInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string LensProfileDataField;
        
        private string LensProfileNameField;
        
        private string LensProfileRplField;
        
        private double LensProfileFieldOfViewField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LensProfileData {
            get {
                return this.LensProfileDataField;
            }
            set {
                this.LensProfileDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LensProfileName {
            get {
                return this.LensProfileNameField;
            }
            set {
                this.LensProfileNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LensProfileRpl {
            get {
                return this.LensProfileRplField;
            }
            set {
                this.LensProfileRplField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double LensProfileFieldOfView {
            get {
                return this.LensProfileFieldOfViewField;
            }
            set {
                this.LensProfileFieldOfViewField = value;
            }
        }
    }
}
