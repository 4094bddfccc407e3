// The data types of the remote system's server command service that the driver reads (the
// generated proxy's types; their members are the service contract's, as 148's contracts give them).
namespace VideoOS.ICPSyvenexDriver.Proxies.Server
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ConfigurationInfo {
        
        /// <summary>
        /// Identity of the server the configuration came from.
        /// </summary>
        private System.Guid ServerIdField;
        
        private string ServerNameField;
        
        private string ServerDescriptionField;
        
        private ServerOption[] ServerOptionsField;
        
        /// <summary>
        /// Recorders listed here can also be fetched by id through GetConfigurationRecorders, or
        /// one at a time through QueryRecorderInfo.
        /// </summary>
        private RecorderInfo[] RecordersField;
        
        private ApplicationSecurityInfo ApplicationAccessField;
        
        /// <summary>
        /// An int with no unit given by this type. Check the server side before converting it to a
        /// TimeSpan.
        /// </summary>
        private int FailoverCheckIntervalField;
        
        private LicenseInfo[] LicensesField;
        
        /// <summary>
        /// Mappings between devices as the server reports them. They are not resolved against
        /// Recorders here.
        /// </summary>
        private DeviceMappingInfo[] DeviceMappingsField;
        
        /// <summary>
        /// The group arrays hold the per-device-kind groupings that the server reports. They are
        /// independent, so one device may appear under several kinds.
        /// </summary>
        private CameraGroupInfo[] CameraGroupsField;
        
        private InputGroupInfo[] InputGroupsField;
        
        private OutputGroupInfo[] OutputGroupsField;
        
        private MicrophoneGroupInfo[] MicrophoneGroupsField;
        
        private SpeakerGroupInfo[] SpeakerGroupsField;
        
        private MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;
        
        private EventTypeGroupInfo[] EventTypeGroupsField;
        
        private EventTypeInfo[] EventTypesField;
        
        /// <summary>
        /// Kept apart from EventTypes. Look in both arrays when searching for an event type.
        /// </summary>
        private SystemEventTypeInfo[] SystemEventTypesField;
        
        private AlertTypeGroupInfo[] AlertTypeGroupsField;
        
        private AlertTypeInfo[] AlertTypesField;
        
        /// <summary>
        /// Ids from this list are what MatrixMonitorActivateCamera expects as matrixMonitorId.
        /// </summary>
        private MatrixMonitorInfo[] MatrixMonitorsField;
        
        /// <summary>
        /// Defaults used when building bookmark time windows. May be null when the server sends
        /// none.
        /// </summary>
        private BookmarkSettingInfo BookmarkSettingsField;
        
        /// <summary>
        /// Wraps the retention options that MarkedDataCreate and MarkedDataUpdate accept.
        /// </summary>
        private RetentionSettingInfo RetentionSettingsField;
        
        private AudioMessageInfo[] AudioMessagesField;
        public System.Guid ServerId {
            get {
                return this.ServerIdField;
            }
            set {
                this.ServerIdField = value;
            }
        }
        public string ServerName {
            get {
                return this.ServerNameField;
            }
            set {
                this.ServerNameField = value;
            }
        }
        public string ServerDescription {
            get {
                return this.ServerDescriptionField;
            }
            set {
                this.ServerDescriptionField = value;
            }
        }
        public ServerOption[] ServerOptions {
            get {
                return this.ServerOptionsField;
            }
            set {
                this.ServerOptionsField = value;
            }
        }
        public RecorderInfo[] Recorders {
            get {
                return this.RecordersField;
            }
            set {
                this.RecordersField = value;
            }
        }
        public ApplicationSecurityInfo ApplicationAccess {
            get {
                return this.ApplicationAccessField;
            }
            set {
                this.ApplicationAccessField = value;
            }
        }
        public int FailoverCheckInterval {
            get {
                return this.FailoverCheckIntervalField;
            }
            set {
                this.FailoverCheckIntervalField = value;
            }
        }
        public LicenseInfo[] Licenses {
            get {
                return this.LicensesField;
            }
            set {
                this.LicensesField = value;
            }
        }
        public DeviceMappingInfo[] DeviceMappings {
            get {
                return this.DeviceMappingsField;
            }
            set {
                this.DeviceMappingsField = value;
            }
        }
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.CameraGroupsField;
            }
            set {
                this.CameraGroupsField = value;
            }
        }
        public InputGroupInfo[] InputGroups {
            get {
                return this.InputGroupsField;
            }
            set {
                this.InputGroupsField = value;
            }
        }
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.OutputGroupsField;
            }
            set {
                this.OutputGroupsField = value;
            }
        }
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.MicrophoneGroupsField;
            }
            set {
                this.MicrophoneGroupsField = value;
            }
        }
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.SpeakerGroupsField;
            }
            set {
                this.SpeakerGroupsField = value;
            }
        }
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups {
            get {
                return this.MetadataDeviceGroupsField;
            }
            set {
                this.MetadataDeviceGroupsField = value;
            }
        }
        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.EventTypeGroupsField;
            }
            set {
                this.EventTypeGroupsField = value;
            }
        }
        public EventTypeInfo[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                this.EventTypesField = value;
            }
        }
        public SystemEventTypeInfo[] SystemEventTypes {
            get {
                return this.SystemEventTypesField;
            }
            set {
                this.SystemEventTypesField = value;
            }
        }
        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.AlertTypeGroupsField;
            }
            set {
                this.AlertTypeGroupsField = value;
            }
        }
        public AlertTypeInfo[] AlertTypes {
            get {
                return this.AlertTypesField;
            }
            set {
                this.AlertTypesField = value;
            }
        }
        public MatrixMonitorInfo[] MatrixMonitors {
            get {
                return this.MatrixMonitorsField;
            }
            set {
                this.MatrixMonitorsField = value;
            }
        }
        public BookmarkSettingInfo BookmarkSettings {
            get {
                return this.BookmarkSettingsField;
            }
            set {
                this.BookmarkSettingsField = value;
            }
        }
        public RetentionSettingInfo RetentionSettings {
            get {
                return this.RetentionSettingsField;
            }
            set {
                this.RetentionSettingsField = value;
            }
        }
        public AudioMessageInfo[] AudioMessages {
            get {
                return this.AudioMessagesField;
            }
            set {
                this.AudioMessagesField = value;
            }
        }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class RecorderInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier of the recording server.
        /// </summary>
        public System.Guid RecorderId { get; set; }

        /// <summary>
        /// Gets or sets the service identifier for the recording server.
        /// </summary>
        public System.Guid ServiceId { get; set; }

        /// <summary>
        /// Gets or sets the display name of the recording server.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the recording server.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the hostname or IP address of the recording server.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the web server URI of the recording server.
        /// </summary>
        public string WebServerUri { get; set; }

        /// <summary>
        /// Gets or sets the time zone name of the recording server.
        /// </summary>
        public string TimeZoneName { get; set; }

        /// <summary>
        /// Gets or sets the default recording time in seconds.
        /// </summary>
        public int DefaultRecordingTimeSeconds { get; set; }

        /// <summary>
        /// Gets or sets the XML encoding.
        /// </summary>
        public string XmlEncoding { get; set; }

        /// <summary>
        /// Gets or sets the date and time when the recording server configuration was last modified.
        /// </summary>
        public System.DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the array of cameras connected to this recording server.
        /// </summary>
        public CameraInfo[] Cameras { get; set; }

        /// <summary>
        /// Gets or sets the array of input devices connected to this recording server.
        /// </summary>
        public InputInfo[] Inputs { get; set; }

        /// <summary>
        /// Gets or sets the array of output devices connected to this recording server.
        /// </summary>
        public OutputInfo[] Outputs { get; set; }

        /// <summary>
        /// Gets or sets the array of microphones connected to this recording server.
        /// </summary>
        public MicrophoneInfo[] Microphones { get; set; }

        /// <summary>
        /// Gets or sets the array of speakers connected to this recording server.
        /// </summary>
        public SpeakerInfo[] Speakers { get; set; }

        /// <summary>
        /// Gets or sets the array of metadata devices connected to this recording server.
        /// </summary>
        public MetadataDeviceInfo[] MetadataDevices { get; set; }

        /// <summary>
        /// Gets or sets the array of hardware devices associated with this recording server.
        /// </summary>
        public HardwareInfo[] Hardware { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class CameraInfo : DeviceInfo
    {
        /// <summary>
        /// Zero is a valid value and must not be used as a divisor without a check.
        /// </summary>
        public double MaxFPS { get; set; } // value can be zero
        public bool BrowsableStream { get; set; }
        public StreamInfo[] Streams { get; set; }
        public TrackInfo[] Tracks { get; set; }
        /// <summary>
        /// Rights for the current user on this camera; null if not supplied.
        /// </summary>
        public CameraSecurityInfo CameraSecurity { get; set; }
        /// <summary>
        /// Null-able nested settings; check each one before use.
        /// </summary>
        public PtzInfo PtzSettings { get; set; }
        public IpixInfo IpixSettings { get; set; }

        /// <summary>
        /// Gets or sets the panoramic lens settings of the camera.
        /// </summary>
        public PanoramicLensInfo PanoramicLensSettings { get; set; }
        public bool MulticastEnabled { get; set; }
        public bool EdgeStorageSupported { get; set; }
        /// <summary>
        /// Whether edge-stored recordings can be played back.
        /// </summary>
        public bool EdgeStoragePlayback { get; set; }
        /// <summary>
        /// Zero is valid; do not treat it as "unset".
        /// </summary>
        public int StopManualRecordingSeconds { get; set; } // value can be zero
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class CapabilityInfo
    {
        public System.Guid CapabilityId { get; set; }
        public string Name { get; set; }
        public bool Absolute { get; set; }
        public bool Relative { get; set; }
        public bool Start { get; set; }
        public bool Stop { get; set; }
        public bool Speed { get; set; }
        public bool Automatic { get; set; }
        /// <summary>
        /// Parameterless constructor for callers building the object field by field; all flags
        /// start false.
        /// </summary>
        public CapabilityInfo()
        {
        }

        /// <summary>
        /// Sets only the name. CapabilityId stays empty and every supported-operation flag stays
        /// false until assigned.
        /// </summary>
        public CapabilityInfo(string name)
        {
            Name = name;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MicrophoneInfo : DeviceInfo
    {
        /// <summary>
        /// May be null or empty when no tracks exist.
        /// </summary>
        public TrackInfo[] Tracks { get; set; }
        /// <summary>
        /// The current user's rights on this microphone; null if not supplied.
        /// </summary>
        public MicrophoneSecurityInfo MicrophoneSecurity { get; set; }
        public bool MulticastEnabled { get; set; }
        public bool EdgeStorageSupported { get; set; }
        public bool EdgeStoragePlayback { get; set; }
        /// <summary>
        /// Zero is a valid value; do not treat it as unset or divide by it.
        /// </summary>
        public int StopManualRecordingSeconds { get; set; } // value can be zero
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class SpeakerInfo : DeviceInfo
    {
        public TrackInfo[] Tracks { get; set; }
        public SpeakerSecurityInfo SpeakerSecurity { get; set; }
        public bool MulticastEnabled { get; set; }
        public bool EdgeStorageSupported { get; set; }
        public bool EdgeStoragePlayback { get; set; }
        public int StopManualRecordingSeconds { get; set; }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public abstract class DeviceInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier of the recording server that owns this device.
        /// </summary>
        public System.Guid RecorderId { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of the hardware device containing this device.
        /// </summary>
        public System.Guid HardwareId { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of this device.
        /// </summary>
        public System.Guid DeviceId { get; set; }
        
        /// <summary>
        /// Gets or sets the display name of the device.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the description of the device.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the shortcut for quick access to the device.
        /// </summary>
        public string Shortcut { get; set; }
        
        /// <summary>
        /// Gets or sets the device index on the hardware.
        /// </summary>
        public int DeviceIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the GIS point of the device.
        /// </summary>
        public string GisPoint { get; set; }
        
        /// <summary>
        /// Gets or sets the short name of the device.
        /// </summary>
        public string ShortName { get; set; }
        
        /// <summary>
        /// Gets or sets the icon identifier for the device.
        /// </summary>
        public int Icon { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage direction of the device.
        /// </summary>
        public double CoverageDirection { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage depth of the device.
        /// </summary>
        public double CoverageDepth { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage field of view of the device.
        /// </summary>
        public double CoverageFieldOfView { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum RetentionOptionType {
        
        /// <remarks/>
        Unused,
        
        /// <remarks/>
        Days,
        
        /// <remarks/>
        Weeks,
        
        /// <remarks/>
        Months,
        
        /// <remarks/>
        Years,
        
        /// <remarks/>
        UserDefined,
        
        /// <remarks/>
        Indefinite,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum ResultStatus {
        
        /// <remarks/>
        Undefined,
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Failed,
        
        /// <remarks/>
        PartlySuccess,
        
        /// <remarks/>
        MarkedDataNotFound,
        
        /// <remarks/>
        FeatureNotLicensed,
        
        /// <remarks/>
        RecorderNotFound,
        
        /// <remarks/>
        ManagementServerUnavailable,
        
        /// <remarks/>
        Unauthorized,
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class PresetInfo
    {
        /// <summary>
        /// Position is always set to a new instance so callers can write its fields without a null
        /// check, though a deserialized preset may still have null.
        /// </summary>
        public PresetInfo()
        {
            Position = new PositionInfo();
        }
        
        /// <summary>
        /// Same as the default constructor, and also sets the display name. Id stays empty until
        /// assigned.
        /// </summary>
        public PresetInfo(string presetName)
        {
            Name = presetName;
            Position = new PositionInfo();
        }

        public string Name { get; set; }
        public PositionInfo Position { get; set; }
        public string Shortcut { get; set; }
        public System.Guid Id { get; set; }
        /// <summary>
        /// Whether the preset is locked.
        /// </summary>
        public bool Locked { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MetadataDeviceGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested metadata device groups within this group.
        /// </summary>
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual metadata device identifiers that belong to this group.
        /// </summary>
        public System.Guid[] MetadataDevices { get; set; }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class SystemEventTypeInfo
    {
        /// <summary>
        /// Identifies the event type; a default Guid means it was never set, since value types are
        /// always serialized.
        /// </summary>
        public System.Guid EventTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Which source raises this event type.
        /// </summary>
        public EventSource EventSource { get; set; }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class ServerOption {
        
        private string KeyField;
        
        private string ValueField;
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class EventTypeInfo
    {
        public System.Guid EventTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class AudioMessageInfo
    {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class AlertTypeInfo
    {
        public System.Guid AlertTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MetadataDeviceInfo : DeviceInfo
    {
        public TrackInfo[] Tracks { get; set; }
        
        /// <summary>
        /// This is null if the message omits it; the security flags then cannot be read at all.
        /// </summary>
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }
        public bool MulticastEnabled { get; set; }
        public bool EdgeStorageSupported { get; set; }
        public bool EdgeStoragePlayback { get; set; }

        /// <summary>
        /// As with Tracks, null and empty are distinct cases.
        /// </summary>
        public MetadataTypeInfo[] MetadataTypes { get; set; }
        public int StopManualRecordingSeconds { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class InputInfo : DeviceInfo
    {
        /// <summary>
        /// The current user's rights on this input; null if not supplied.
        /// </summary>
        public InputSecurityInfo InputSecurity { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class OutputInfo : DeviceInfo
    {
        /// <summary>
        /// The current user's rights on this output; null if not supplied.
        /// </summary>
        public OutputSecurityInfo OutputSecurity { get; set; }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class HardwareInfo
    {
        public System.Guid HardwareId { get; set; }
        
        /// <summary>
        /// This can be null or empty. Nothing here keeps the IDs unique.
        /// </summary>
        public System.Guid[] DeviceIds { get; set; }
        public System.Guid RecorderId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }
        public bool Interconnected { get; set; }
        
        /// <summary>
        /// DataContractSerializer writes the DateTimeKind into the value: UTC with a Z, Local with
        /// an offset, Unspecified with neither. The Kind set here therefore decides how a peer
        /// reads the time. A missing element yields DateTime.MinValue.
        /// </summary>
        public System.DateTime LastModified { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PanoramicLensInfo
    {
        /// <summary>
        /// When false, the lens type, mount and profile fields may be left unset.
        /// </summary>
        public bool PanoramicLensEnabled { get; set; }
        public string PanoramicLensType { get; set; }
        public string CameraMount { get; set; }
        /// <summary>
        /// May be null when no lens profile applies; check before reading it.
        /// </summary>
        public ImmerVisionInfo ImmerVision { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class CameraSecurityInfo
    {
        /// <summary>
        /// Each flag grants one right on its own; none is derived from another here.
        /// </summary>
        public bool Live { get; set; }
        public bool Browse { get; set; }
        public bool ExportAvi { get; set; }
        public bool ExportJpeg { get; set; }
        public bool SmartSearch { get; set; }
        public bool GetSequences { get; set; }
        public bool ExportDatabase { get; set; }
        public bool StartRecording { get; set; }
        public bool StopRecording { get; set; }
        /// <summary>
        /// May be null for a camera without PTZ; check it before reading the nested PTZ rights.
        /// </summary>
        public PtzSecurityInfo PtzSecurity { get; set; }
        /// <summary>
        /// Bookmark rights are separate, so a user can, for example, add bookmarks without being
        /// able to delete them.
        /// </summary>
        public bool BookmarkView { get; set; }
        public bool BookmarkAdd { get; set; }
        public bool BookmarkEdit { get; set; }
        public bool BookmarkDelete { get; set; }
        /// <summary>
        /// Retention and restricted-media rights each split view, create and remove.
        /// </summary>
        public bool RetentionView { get; set; }
        public bool RetentionCreate { get; set; }
        public bool RetentionRemove { get; set; }
        public bool ManagePresets { get; set; }
        public bool ManagePatrollingProfiles { get; set; }
        public bool ManagePresetLocks { get; set; }
        /// <summary>
        /// Lets the user pull recordings from edge storage; this does not depend on
        /// EdgeStorageSupported.
        /// </summary>
        public bool RetrieveEdgeRecordings { get; set; }
        public bool RestrictedMediaView { get; set; }
        public bool RestrictedMediaCreate { get; set; }
        public bool RestrictedMediaRemove { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PtzInfo
    {
        /// <summary>
        /// When false, Presets and Capabilities may be null or empty.
        /// </summary>
        public bool PtzEnabled { get; set; }
        /// <summary>
        /// Arrays can be null after deserialization; treat null the same as empty.
        /// </summary>
        public PresetInfo[] Presets { get; set; }
        /// <summary>
        /// Each entry lists which move modes one capability supports.
        /// </summary>
        public CapabilityInfo[] Capabilities { get; set; }

        /// <summary>
        /// Get or set whether center on position in view is supported.
        /// </summary>
        public bool IsCenterOnPositionInViewSupported { get; set; }
        
        /// <summary>
        /// Get or set whether center and zoom to rectangle is supported.
        /// </summary>
        public bool IsPtzCenterAndZoomToRectangleSupported { get; set; }

        /// <summary>
        /// Get or set whether PTZ Camera supports the home command.
        /// </summary>
        public bool IsPtzHomeSupported { get; set; }

        /// <summary>
        /// Get or set whether PTZ Camera supports the diagonal command.
        /// </summary>
        public bool IsPtzDiagonalSupported { get; set; }

        /// <summary>
        /// Get or set whether presets can be edited.
        /// </summary>
        public bool EditPreset { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class IpixInfo
    {
        /// <summary>
        /// When false, the hemisphere and home position may be null.
        /// </summary>
        public bool IpixEnabled { get; set; }
        public HemisphereInfo Hemisphere { get; set; }
        /// <summary>
        /// Pan, tilt and zoom the view returns to.
        /// </summary>
        public PositionInfo Homeposition { get; set; }
        public bool CeilingMounted { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class StreamInfo
    {
        public System.Guid StreamId { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class TrackInfo
    {
        /// <summary>
        /// Identifies the track; Edge marks it as stored on the device rather than on the recording
        /// server.
        /// </summary>
        public System.Guid TrackId { get; set; }
        public bool Edge { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MicrophoneSecurityInfo
    {
        /// <summary>
        /// Same kind of flags as the camera rights, without export, PTZ, smart search or preset
        /// rights.
        /// </summary>
        public bool Live { get; set; }
        public bool Browse { get; set; }
        public bool GetSequences { get; set; }
        public bool ExportDatabase { get; set; }
        /// <summary>
        /// Bookmark rights are each granted on their own.
        /// </summary>
        public bool BookmarkView { get; set; }
        public bool BookmarkAdd { get; set; }
        public bool BookmarkEdit { get; set; }
        public bool BookmarkDelete { get; set; }
        /// <summary>
        /// Retention rights are separate for view, create and remove.
        /// </summary>
        public bool RetentionView { get; set; }
        public bool RetentionCreate { get; set; }
        public bool RetentionRemove { get; set; }
        /// <summary>
        /// Edge retrieval does not depend on EdgeStorageSupported.
        /// </summary>
        public bool RetrieveEdgeRecordings { get; set; }
        public bool StartRecording { get; set; }
        public bool StopRecording { get; set; }
        /// <summary>
        /// Restricted-media rights are separate for view, create and remove.
        /// </summary>
        public bool RestrictedMediaView { get; set; }
        public bool RestrictedMediaCreate { get; set; }
        public bool RestrictedMediaRemove { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class SpeakerSecurityInfo
    {
        public bool Live { get; set; }
        public bool Browse { get; set; }
        public bool Speak { get; set; }
        public bool GetSequences { get; set; }
        public bool ExportDatabase { get; set; }
        public bool BookmarkView { get; set; }
        public bool BookmarkAdd { get; set; }
        public bool BookmarkEdit { get; set; }
        public bool BookmarkDelete { get; set; }
        public bool RetentionView { get; set; }
        public bool RetentionCreate { get; set; }
        public bool RetentionRemove { get; set; }
        public bool RetrieveEdgeRecordings { get; set; }
        public bool StartRecording { get; set; }
        public bool StopRecording { get; set; }
        public bool RestrictedMediaView { get; set; }
        public bool RestrictedMediaCreate { get; set; }
        public bool RestrictedMediaRemove { get; set; }
    }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
        public partial class PositionInfo
    {
        /// <summary>
        /// Pan, tilt and zoom together; the contract sets no range or unit for them.
        /// </summary>
        public double Pan { get; set; }
        public double Tilt { get; set; }
        public double Zoom { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MetadataDeviceSecurityInfo {
        public bool Live { get; set; }
        public bool Browse { get; set; }
        public bool GetSequences { get; set; }
        public bool ExportDatabase { get; set; }
        public bool RetrieveEdgeRecordings { get; set; }
        public bool StartRecording { get; set; }
        public bool StopRecording { get; set; }
        public bool RetentionView { get; set; }
        public bool RetentionCreate { get; set; }
        public bool RetentionRemove { get; set; }
        public bool RestrictedMediaView { get; set; }
        public bool RestrictedMediaCreate { get; set; }
        public bool RestrictedMediaRemove { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MetadataTypeInfo {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public System.Guid DisplayId { get; set; }
        public string DisplayName { get; set; }
        public int ValidTime { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class InputSecurityInfo
    {
        /// <summary>
        /// The only input right sent.
        /// </summary>
        public bool ReadInput { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class OutputSecurityInfo
    {
        /// <summary>
        /// The only output right sent.
        /// </summary>
        public bool Activate { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ImmerVisionInfo
    {
        /// <summary>
        /// Lens profile strings sent as-is; this contract does not parse or check them.
        /// </summary>
        public string LensProfileRpl { get; set; }
        public string LensProfileName { get; set; }
        public string LensProfileData { get; set; }
        /// <summary>
        /// Field of view of the lens profile.
        /// </summary>
        public double LensProfileFieldOfView { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PtzSecurityInfo
    {
        /// <summary>
        /// Each PTZ right is checked on its own; one does not imply another.
        /// </summary>
        public bool ManualControl { get; set; }
        public bool PresetControl { get; set; }
        public bool ReserveControl { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class HemisphereInfo
    {
        /// <summary>
        /// Ellipse of the circular image, as two radii and a center.
        /// </summary>
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}
