namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class ConfigurationInfo : VideoOS.Platform.SDK.Interface.IConfigurationInfo
    {
        private System.Guid serverIdField;

        private string serverNameField;

        private string serverDescriptionField;

        private ServerOption[] serverOptionsField;

        private RecorderInfo[] recordersField;

        private ApplicationSecurityInfo applicationAccessField;

        private int failoverCheckIntervalField;

        private LicenseInfo[] licensesField;

        private DeviceMappingInfo[] deviceMappingsField;

        private CameraGroupInfo[] cameraGroupsField;

        private InputGroupInfo[] inputGroupsField;

        private OutputGroupInfo[] outputGroupsField;

        private MicrophoneGroupInfo[] microphoneGroupsField;

        private SpeakerGroupInfo[] speakerGroupsField;

        private EventTypeGroupInfo[] eventTypeGroupsField;

        private EventTypeInfo[] eventTypesField;
                
        private SystemEventTypeInfo[] systemEventTypesField;

        private AlertTypeGroupInfo[] alertTypeGroupsField;

        private AlertTypeInfo[] alertTypesField;

        private MatrixMonitorInfo[] matrixMonitorsField;

        private BookmarkSettingInfo bookmarkSettingsField;

		private RetentionSettingInfo retentionSettingsField;

		VideoOS.Platform.SDK.Interface.IRetentionSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.RetentionSettings 
		{ get { return RetentionSettings; } set { RetentionSettings = (RetentionSettingInfo)value; } }

        #region Explicit interface implementation for IConfigurationInfo
        VideoOS.Platform.SDK.Interface.IServerOption[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.ServerOptions
        {
            get { return ServerOptions; }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException(nameof(ServerOptions));
                ServerOptions = value.OfType<ServerOption>().Where(i => VideoOS.Platform.SDK.Interface.ServerOptionUtility.IsValid(i)).ToArray();
            }
        }

        VideoOS.Platform.SDK.Interface.IRecorderInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Recorders
        {
            get { return Recorders; }
            set { Recorders = (RecorderInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.ApplicationAccess
        {
            get { return ApplicationAccess; }
            set { ApplicationAccess = (ApplicationSecurityInfo)value; }
        }

        VideoOS.Platform.SDK.Interface.ILicenseInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Licenses
        {
            get { return Licenses; }
            set { Licenses = (LicenseInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IDeviceMappingInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.DeviceMappings
        {
            get { return DeviceMappings; }
            set { DeviceMappings = (DeviceMappingInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.CameraGroups
        {
            get { return CameraGroups; }
            set { CameraGroups = (CameraGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.InputGroups
        {
            get { return InputGroups; }
            set { InputGroups = (InputGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.OutputGroups
        {
            get { return OutputGroups; }
            set { OutputGroups = (OutputGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MicrophoneGroups
        {
            get { return MicrophoneGroups; }
            set { MicrophoneGroups = (MicrophoneGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SpeakerGroups
        {
            get { return SpeakerGroups; }
            set { SpeakerGroups = (SpeakerGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MetadataDeviceGroups
        {
            get { return MetadataDeviceGroups; }
            set { MetadataDeviceGroups = (MetadataDeviceGroupInfo[])value; }
        }

        public MetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypeGroups
        {
            get { return EventTypeGroups; }
            set { EventTypeGroups = (EventTypeGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypes
        {
            get { return EventTypes; }
            set { EventTypes = (EventTypeInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SystemEventTypes
        {
            get { return SystemEventTypes; }
            set { SystemEventTypes = (SystemEventTypeInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypeGroups
        {
            get { return AlertTypeGroups; }
            set { AlertTypeGroups = (AlertTypeGroupInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IAlertTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypes
        {
            get { return AlertTypes; }
            set { AlertTypes = (AlertTypeInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MatrixMonitors
        {
            get { return MatrixMonitors; }
            set { MatrixMonitors = (MatrixMonitorInfo[])value; }
        }

        VideoOS.Platform.SDK.Interface.IBookmarkSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.BookmarkSettings
        {
            get { return BookmarkSettings; }
            set { BookmarkSettings = (BookmarkSettingInfo)value; }
        }
        #endregion

        public System.Guid ServerId
        {
            get
            {
                return this.serverIdField;
            }
            set
            {
                this.serverIdField = value;
            }
        }
        
        public string ServerName {
            get {
                return this.serverNameField;
            }
            set {
                this.serverNameField = value;
            }
        }
        
        public string ServerDescription {
            get {
                return this.serverDescriptionField;
            }
            set {
                this.serverDescriptionField = value;
            }
        }
        
        public ServerOption[] ServerOptions {
            get {
                return this.serverOptionsField;
            }
            set {
                this.serverOptionsField = value;
            }
        }
        
        public RecorderInfo[] Recorders {
            get {
                return this.recordersField;
            }
            set {
                this.recordersField = value;
            }
        }
        
        public ApplicationSecurityInfo ApplicationAccess {
            get {
                return this.applicationAccessField;
            }
            set {
                this.applicationAccessField = value;
            }
        }
        
        public int FailoverCheckInterval {
            get {
                return this.failoverCheckIntervalField;
            }
            set {
                this.failoverCheckIntervalField = value;
            }
        }
        
        public LicenseInfo[] Licenses {
            get {
                return this.licensesField;
            }
            set {
                this.licensesField = value;
            }
        }
        
        public DeviceMappingInfo[] DeviceMappings {
            get {
                return this.deviceMappingsField;
            }
            set {
                this.deviceMappingsField = value;
            }
        }
        
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.cameraGroupsField;
            }
            set {
                this.cameraGroupsField = value;
            }
        }
        
        public InputGroupInfo[] InputGroups {
            get {
                return this.inputGroupsField;
            }
            set {
                this.inputGroupsField = value;
            }
        }
        
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.outputGroupsField;
            }
            set {
                this.outputGroupsField = value;
            }
        }
        
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.microphoneGroupsField;
            }
            set {
                this.microphoneGroupsField = value;
            }
        }
        
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.speakerGroupsField;
            }
            set {
                this.speakerGroupsField = value;
            }
        }

        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.eventTypeGroupsField;
            }
            set {
                this.eventTypeGroupsField = value;
            }
        }
        
        public EventTypeInfo[] EventTypes {
            get {
                return this.eventTypesField;
            }
            set {
                this.eventTypesField = value;
            }
        }
                
        public SystemEventTypeInfo[] SystemEventTypes {
            get {
                return this.systemEventTypesField;
            }
            set {
                this.systemEventTypesField = value;
            }
        }

        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.alertTypeGroupsField;
            }
            set {
                this.alertTypeGroupsField = value;
            }
        }

        public AlertTypeInfo[] AlertTypes {
            get {
                return this.alertTypesField;
            }
            set {
                this.alertTypesField = value;
            }
        }
        
        public MatrixMonitorInfo[] MatrixMonitors {
            get {
                return this.matrixMonitorsField;
            }
            set {
                this.matrixMonitorsField = value;
            }
        }

        public BookmarkSettingInfo BookmarkSettings {
            get {
                return this.bookmarkSettingsField;
            }
            set {
                this.bookmarkSettingsField = value;
            }
        }

        public RetentionSettingInfo RetentionSettings
        {
            get
            {
                return this.retentionSettingsField;
            }
            set
            {
                this.retentionSettingsField = value;
            }
        }
    }
}
