// The server command service data types that the SOAP proxy of this folder names and does not hold, in the
// shape of the WCF proxy's copies (src/Common/Proxy/Server/WCF/Net), serialized by XmlSerializer.
namespace VideoOS.Platform.SDK.Proxy.Server
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CameraGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EventTypeGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InputGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetadataDeviceGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MicrophoneGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpeakerGroupInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlertTypeGroupInfo))]
    public class GroupInfo : object, VideoOS.Platform.SDK.Interface.IGroupInfo {
        
        private string DescriptionField;
        
        private System.Guid GroupIdField;
        
        private string NameField;

        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        public System.Guid GroupId {
            get {
                return this.GroupIdField;
            }
            set {
                this.GroupIdField = value;
            }
        }
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IInputInfo {
        
        private InputSecurityInfo InputSecurityField;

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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class OutputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IOutputInfo {
        
        private OutputSecurityInfo OutputSecurityField;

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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IMicrophoneInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MicrophoneSecurityInfo MicrophoneSecurityField;
        
        private bool MulticastEnabledField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;

        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        public MicrophoneSecurityInfo MicrophoneSecurity {
            get {
                return this.MicrophoneSecurityField;
            }
            set {
                this.MicrophoneSecurityField = value;
            }
        }
        
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class HardwareInfo : object, VideoOS.Platform.SDK.Interface.IHardwareInfo {
        
        private string DescriptionField;
        
        private System.Guid[] DeviceIdsField;

        private System.Guid HardwareIdField;

        private bool InterconnectedField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private System.Guid RecorderIdField;
        
        private string UriField;

        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        public System.Guid[] DeviceIds {
            get {
                return this.DeviceIdsField;
            }
            set {
                this.DeviceIdsField = value;
            }
        }
        
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        public bool Interconnected {
            get {
                return this.InterconnectedField;
            }
            set {
                this.InterconnectedField = value;
            }
        }
        
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        public System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LicenseInfo : object, VideoOS.Platform.SDK.Interface.ILicenseInfo
    {
        private string DataField;
        private System.Guid LicenseIdField;

        public string Data
        {
            get
            {
                return DataField;
            }
            set
            {
                DataField = value;
            }
        }

        public System.Guid LicenseId
        {
            get
            {
                return LicenseIdField;
            }
            set
            {
                LicenseIdField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IInputGroupInfo
    {
        private InputGroupInfo[] InputGroupsField;

        private System.Guid[] InputsField;

        public InputGroupInfo[] InputGroups
        {
            get
            {
                return InputGroupsField;
            }
            set
            {
                InputGroupsField = value;
            }
        }

        public System.Guid[] Inputs
        {
            get
            {
                return InputsField;
            }
            set
            {
                InputsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IInputGroupInfo.InputGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IInputGroupInfo[] temp = InputGroups;

                return temp;
            }
            set
            {
                InputGroups = (InputGroupInfo[])value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class OutputGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IOutputGroupInfo
    {
        private OutputGroupInfo[] OutputGroupsField;

        private System.Guid[] OutputsField;

        public OutputGroupInfo[] OutputGroups
        {
            get
            {
                return OutputGroupsField;
            }
            set
            {
                OutputGroupsField = value;
            }
        }

        public System.Guid[] Outputs
        {
            get
            {
                return OutputsField;
            }
            set
            {
                OutputsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] VideoOS.Platform.SDK.Interface.IOutputGroupInfo.OutputGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] temp = OutputGroups;

                return temp;
            }
            set
            {
                OutputGroups = (OutputGroupInfo[])value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo
    {
        private MicrophoneGroupInfo[] MicrophoneGroupsField;

        private System.Guid[] MicrophonesField;

        public MicrophoneGroupInfo[] MicrophoneGroups
        {
            get
            {
                return MicrophoneGroupsField;
            }
            set
            {
                MicrophoneGroupsField = value;
            }
        }

        public System.Guid[] Microphones
        {
            get
            {
                return MicrophonesField;
            }
            set
            {
                MicrophonesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo.MicrophoneGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] temp = MicrophoneGroups;

                return temp;
            }
            set
            {
                MicrophoneGroups = (MicrophoneGroupInfo[])value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MatrixMonitorInfo : object, VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo
    {
        private string DisplayNameField;

        private System.Guid MatrixMonitorIdField;

        public string DisplayName
        {
            get
            {
                return DisplayNameField;
            }
            set
            {
                DisplayNameField = value;
            }
        }

        public System.Guid MatrixMonitorId
        {
            get
            {
                return MatrixMonitorIdField;
            }
            set
            {
                MatrixMonitorIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class IpixInfo : object, VideoOS.Platform.SDK.Interface.IIpixInfo {
        
        private bool CeilingMountedField;
        
        private HemisphereInfo HemisphereField;
        
        private PositionInfo HomepositionField;
        
        private bool IpixEnabledField;
        
        public bool CeilingMounted {
            get {
                return this.CeilingMountedField;
            }
            set {
                this.CeilingMountedField = value;
            }
        }
        
        public HemisphereInfo Hemisphere {
            get {
                return this.HemisphereField;
            }
            set {
                this.HemisphereField = value;
            }
        }
        
        public PositionInfo Homeposition {
            get {
                return this.HomepositionField;
            }
            set {
                this.HomepositionField = value;
            }
        }
        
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ImmerVisionInfo : object, VideoOS.Platform.SDK.Interface.IImmerVisionInfo {
        
        private string LensProfileDataField;
        
        private double LensProfileFieldOfViewField;
        
        private string LensProfileNameField;
        
        private string LensProfileRplField;
        
        public string LensProfileData {
            get {
                return this.LensProfileDataField;
            }
            set {
                this.LensProfileDataField = value;
            }
        }
        
        public double LensProfileFieldOfView {
            get {
                return this.LensProfileFieldOfViewField;
            }
            set {
                this.LensProfileFieldOfViewField = value;
            }
        }
        
        public string LensProfileName {
            get {
                return this.LensProfileNameField;
            }
            set {
                this.LensProfileNameField = value;
            }
        }
        
        public string LensProfileRpl {
            get {
                return this.LensProfileRplField;
            }
            set {
                this.LensProfileRplField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputSecurityInfo : object, VideoOS.Platform.SDK.Interface.IInputSecurityInfo {
        
        private bool ReadInputField;
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneSecurityInfo : object, VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo, VideoOS.Platform.SDK.Interface.IDeviceSecurityInfo {
        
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

        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                this.BookmarkAddField = value;
            }
        }
        
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                this.BookmarkDeleteField = value;
            }
        }
        
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                this.BookmarkEditField = value;
            }
        }
        
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                this.BookmarkViewField = value;
            }
        }
        
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class HemisphereInfo : object, VideoOS.Platform.SDK.Interface.IHemisphereInfo {
        
        private double CenterXField;
        
        private double CenterYField;
        
        private double RadiusXField;
        
        private double RadiusYField;
        
        public double CenterX {
            get {
                return this.CenterXField;
            }
            set {
                this.CenterXField = value;
            }
        }
        
        public double CenterY {
            get {
                return this.CenterYField;
            }
            set {
                this.CenterYField = value;
            }
        }
        
        public double RadiusX {
            get {
                return this.RadiusXField;
            }
            set {
                this.RadiusXField = value;
            }
        }
        
        public double RadiusY {
            get {
                return this.RadiusYField;
            }
            set {
                this.RadiusYField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum EventSource : int
    {
        Undefined = 0,
        Device = 1,
        External = 2,
        Hardware = 3,
        Recorder = 4,
        Server = 5,
        System = 6,
        Timer = 7,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ViewGroupType : int
    {
        Normal = 0,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RetentionOptionType : int
    {
        Unused = 0,
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
        UserDefined = 5,
        Indefinite = 6,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetCustomSettingResultType : int
    {
        UnspecifiedError = 0,
        Success = 1,
        ModifiedError = 2,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum SetViewGroupDataResultType : int
    {
        UnspecifiedError = 0,
        Success = 1,
        ReadOnlyError = 2,
        ModifiedError = 3,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ResultStatus : int
    {
        Undefined = 0,
        Success = 1,
        Failed = 2,
        PartlySuccess = 3,
        MarkedDataNotFound = 4,
        FeatureNotLicensed = 5,
        RecorderNotFound = 6,
        ManagementServerUnavailable = 7,
        Unauthorized = 8,
    }
}
