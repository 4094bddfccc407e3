/*
 * Holds the whole server configuration snapshot that
 * ServerCommandServiceClient.GetConfiguration(token) returns, filled by DataContractSerializer
 * from the server's reply. Scalar members identify the server and give a failover interval. Typed
 * arrays list recorders, device and event groups, alert types, matrix monitors, licenses and audio
 * messages, and nested objects carry security, bookmark and retention settings. The class only
 * stores what arrives and adds no checks or lookups. Recorder details can also be fetched on their
 * own through GetConfigurationRecorders, which returns RecorderInfo[] instead of a full snapshot.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    /// <summary>
    /// No member sets Order, so DataContractSerializer expects the elements in alphabetical order
    /// of their names (AlertTypeGroups, AlertTypes, ApplicationAccess and so on), not in the order
    /// written here. Renaming a property changes both its element name and its position.
    /// </summary>
    [DataContractAttribute(Name="ConfigurationInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class ConfigurationInfo {
        
        /// <summary>
        /// No member is IsRequired, and no constructor or field initializer runs during
        /// deserialization. An element missing from the reply therefore leaves its field at the
        /// type's default: the Guid default here, null for strings and arrays, 0 for ints.
        /// </summary>
        private System.Guid ServerIdField;
        
        private string ServerNameField;
        
        private string ServerDescriptionField;
        
        /// <summary>
        /// Options come as an array of key/value pairs, so the same key can appear twice and a
        /// lookup has to decide which entry wins.
        /// </summary>
        private ServerOption[] ServerOptionsField;
        
        /// <summary>
        /// Each array member is null, not empty, when the server omits it, so check for null before
        /// iterating.
        /// </summary>
        private RecorderInfo[] RecordersField;
        
        /// <summary>
        /// Reaching a flag takes ApplicationAccess.SmartClientSecurity.SmartClientLive, and either
        /// of the first two levels may be null.
        /// </summary>
        private ApplicationSecurityInfo ApplicationAccessField;
        
        /// <summary>
        /// A bare int with no unit or range check, passed through exactly as received.
        /// </summary>
        private int FailoverCheckIntervalField;
        
        /// <summary>
        /// Each entry pairs a Guid with a Data string that nothing here parses.
        /// </summary>
        private LicenseInfo[] LicensesField;
        
        private DeviceMappingInfo[] DeviceMappingsField;
        
        private CameraGroupInfo[] CameraGroupsField;
        
        private InputGroupInfo[] InputGroupsField;
        
        private OutputGroupInfo[] OutputGroupsField;
        
        private MicrophoneGroupInfo[] MicrophoneGroupsField;
        
        private SpeakerGroupInfo[] SpeakerGroupsField;
        
        private MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;
        
        /// <summary>
        /// Groups and their members arrive as separate arrays (EventTypeGroups and EventTypes,
        /// AlertTypeGroups and AlertTypes), and this class does not link them.
        /// </summary>
        private EventTypeGroupInfo[] EventTypeGroupsField;
        
        private EventTypeInfo[] EventTypesField;
        
        private SystemEventTypeInfo[] SystemEventTypesField;
        
        private AlertTypeGroupInfo[] AlertTypeGroupsField;
        
        private AlertTypeInfo[] AlertTypesField;
        
        private MatrixMonitorInfo[] MatrixMonitorsField;
        
        /// <summary>
        /// BookmarkSettings and RetentionSettings are single objects rather than arrays, and each
        /// is null if absent.
        /// </summary>
        private BookmarkSettingInfo BookmarkSettingsField;
        
        private RetentionSettingInfo RetentionSettingsField;
        
        private AudioMessageInfo[] AudioMessagesField;
        
        [DataMemberAttribute()]
        public System.Guid ServerId {
            get {
                return this.ServerIdField;
            }
            set {
                this.ServerIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ServerName {
            get {
                return this.ServerNameField;
            }
            set {
                this.ServerNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ServerDescription {
            get {
                return this.ServerDescriptionField;
            }
            set {
                this.ServerDescriptionField = value;
            }
        }
        
        /// <summary>
        /// Getters return the stored array itself, not a copy. Changing an element through
        /// ServerOptions therefore changes what every later reader of this object sees.
        /// </summary>
        [DataMemberAttribute()]
        public ServerOption[] ServerOptions {
            get {
                return this.ServerOptionsField;
            }
            set {
                this.ServerOptionsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public RecorderInfo[] Recorders {
            get {
                return this.RecordersField;
            }
            set {
                this.RecordersField = value;
            }
        }
        
        [DataMemberAttribute()]
        public ApplicationSecurityInfo ApplicationAccess {
            get {
                return this.ApplicationAccessField;
            }
            set {
                this.ApplicationAccessField = value;
            }
        }
        
        /// <summary>
        /// Renaming any of these properties changes the element the serializer looks for, and a
        /// mismatch leaves the member at its default without an error.
        /// </summary>
        [DataMemberAttribute()]
        public int FailoverCheckInterval {
            get {
                return this.FailoverCheckIntervalField;
            }
            set {
                this.FailoverCheckIntervalField = value;
            }
        }
        
        [DataMemberAttribute()]
        public LicenseInfo[] Licenses {
            get {
                return this.LicensesField;
            }
            set {
                this.LicensesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public DeviceMappingInfo[] DeviceMappings {
            get {
                return this.DeviceMappingsField;
            }
            set {
                this.DeviceMappingsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.CameraGroupsField;
            }
            set {
                this.CameraGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public InputGroupInfo[] InputGroups {
            get {
                return this.InputGroupsField;
            }
            set {
                this.InputGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.OutputGroupsField;
            }
            set {
                this.OutputGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.MicrophoneGroupsField;
            }
            set {
                this.MicrophoneGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.SpeakerGroupsField;
            }
            set {
                this.SpeakerGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups {
            get {
                return this.MetadataDeviceGroupsField;
            }
            set {
                this.MetadataDeviceGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.EventTypeGroupsField;
            }
            set {
                this.EventTypeGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public EventTypeInfo[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                this.EventTypesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SystemEventTypeInfo[] SystemEventTypes {
            get {
                return this.SystemEventTypesField;
            }
            set {
                this.SystemEventTypesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.AlertTypeGroupsField;
            }
            set {
                this.AlertTypeGroupsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public AlertTypeInfo[] AlertTypes {
            get {
                return this.AlertTypesField;
            }
            set {
                this.AlertTypesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public MatrixMonitorInfo[] MatrixMonitors {
            get {
                return this.MatrixMonitorsField;
            }
            set {
                this.MatrixMonitorsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public BookmarkSettingInfo BookmarkSettings {
            get {
                return this.BookmarkSettingsField;
            }
            set {
                this.BookmarkSettingsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public RetentionSettingInfo RetentionSettings {
            get {
                return this.RetentionSettingsField;
            }
            set {
                this.RetentionSettingsField = value;
            }
        }
        
        /// <summary>
        /// Setters store the caller's reference without copying, so an array assigned here and
        /// modified later by the caller changes this object too.
        /// </summary>
        [DataMemberAttribute()]
        public AudioMessageInfo[] AudioMessages {
            get {
                return this.AudioMessagesField;
            }
            set {
                this.AudioMessagesField = value;
            }
        }
    }
}
