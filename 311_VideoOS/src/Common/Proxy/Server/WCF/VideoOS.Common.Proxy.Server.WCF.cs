namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using VideoOS.Platform.SDK.Interface;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class ConfigurationInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IConfigurationInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private AlertTypeGroupInfo[] AlertTypeGroupsField;
        
        private AlertTypeInfo[] AlertTypesField;
        
        private ApplicationSecurityInfo ApplicationAccessField;
        
        private BookmarkSettingInfo BookmarkSettingsField;
        
        private CameraGroupInfo[] CameraGroupsField;
        
        private DeviceMappingInfo[] DeviceMappingsField;
        
        private EventTypeGroupInfo[] EventTypeGroupsField;
        
        private EventTypeInfo[] EventTypesField;
        
        private int FailoverCheckIntervalField;
        
        private InputGroupInfo[] InputGroupsField;
        
        private LicenseInfo[] LicensesField;
        
        private MatrixMonitorInfo[] MatrixMonitorsField;
        
        private MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;
        
        private MicrophoneGroupInfo[] MicrophoneGroupsField;
        
        private OutputGroupInfo[] OutputGroupsField;
        
        private RecorderInfo[] RecordersField;
        
        private RetentionSettingInfo RetentionSettingsField;
        
        private string ServerDescriptionField;
        
        private System.Guid ServerIdField;
        
        private string ServerNameField;
        
        private ServerOption[] ServerOptionsField;
        
        private SpeakerGroupInfo[] SpeakerGroupsField;
        
        private SystemEventTypeInfo[] SystemEventTypesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.AlertTypeGroupsField;
            }
            set {
                this.AlertTypeGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeInfo[] AlertTypes {
            get {
                return this.AlertTypesField;
            }
            set {
                this.AlertTypesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApplicationSecurityInfo ApplicationAccess {
            get {
                return this.ApplicationAccessField;
            }
            set {
                this.ApplicationAccessField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BookmarkSettingInfo BookmarkSettings {
            get {
                return this.BookmarkSettingsField;
            }
            set {
                this.BookmarkSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.CameraGroupsField;
            }
            set {
                this.CameraGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceMappingInfo[] DeviceMappings {
            get {
                return this.DeviceMappingsField;
            }
            set {
                this.DeviceMappingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.EventTypeGroupsField;
            }
            set {
                this.EventTypeGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeInfo[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                this.EventTypesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FailoverCheckInterval {
            get {
                return this.FailoverCheckIntervalField;
            }
            set {
                this.FailoverCheckIntervalField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputGroupInfo[] InputGroups {
            get {
                return this.InputGroupsField;
            }
            set {
                this.InputGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseInfo[] Licenses {
            get {
                return this.LicensesField;
            }
            set {
                this.LicensesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MatrixMonitorInfo[] MatrixMonitors {
            get {
                return this.MatrixMonitorsField;
            }
            set {
                this.MatrixMonitorsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups {
            get {
                return this.MetadataDeviceGroupsField;
            }
            set {
                this.MetadataDeviceGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.MicrophoneGroupsField;
            }
            set {
                this.MicrophoneGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.OutputGroupsField;
            }
            set {
                this.OutputGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RecorderInfo[] Recorders {
            get {
                return this.RecordersField;
            }
            set {
                this.RecordersField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionSettingInfo RetentionSettings {
            get {
                return this.RetentionSettingsField;
            }
            set {
                this.RetentionSettingsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerDescription {
            get {
                return this.ServerDescriptionField;
            }
            set {
                this.ServerDescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServerId {
            get {
                return this.ServerIdField;
            }
            set {
                this.ServerIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerName {
            get {
                return this.ServerNameField;
            }
            set {
                this.ServerNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerOption[] ServerOptions {
            get {
                return this.ServerOptionsField;
            }
            set {
                this.ServerOptionsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.SpeakerGroupsField;
            }
            set {
                this.SpeakerGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SystemEventTypeInfo[] SystemEventTypes {
            get {
                return this.SystemEventTypesField;
            }
            set {
                this.SystemEventTypesField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IRetentionSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.RetentionSettings {
            get {
                return this.RetentionSettings;
            }
            set {
                this.RetentionSettings = (RetentionSettingInfo) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IServerOption[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.ServerOptions {
            get {
                VideoOS.Platform.SDK.Interface.IServerOption[] retVal = this.ServerOptions;
                return retVal;
            }
            set {
                if ((value == null)) {
                    throw new global::System.ArgumentNullException("ServerOptions");
                }
                this.ServerOptions = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<ServerOption>(value), i => ServerOptionUtility.IsValid(i)));
            }
        }
        
        VideoOS.Platform.SDK.Interface.IRecorderInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Recorders {
            get {
                VideoOS.Platform.SDK.Interface.IRecorderInfo[] retVal = this.Recorders;
                return retVal;
            }
            set {
                this.Recorders = (RecorderInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.ApplicationAccess {
            get {
                return this.ApplicationAccess;
            }
            set {
                this.ApplicationAccess = (ApplicationSecurityInfo) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ILicenseInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Licenses {
            get {
                VideoOS.Platform.SDK.Interface.ILicenseInfo[] retVal = this.Licenses;
                return retVal;
            }
            set {
                this.Licenses = (LicenseInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IDeviceMappingInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.DeviceMappings {
            get {
                VideoOS.Platform.SDK.Interface.IDeviceMappingInfo[] retVal = this.DeviceMappings;
                return retVal;
            }
            set {
                this.DeviceMappings = (DeviceMappingInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.CameraGroups {
            get {
                VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] retVal = this.CameraGroups;
                return retVal;
            }
            set {
                this.CameraGroups = (CameraGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.InputGroups {
            get {
                VideoOS.Platform.SDK.Interface.IInputGroupInfo[] retVal = this.InputGroups;
                return retVal;
            }
            set {
                this.InputGroups = (InputGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.OutputGroups {
            get {
                VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] retVal = this.OutputGroups;
                return retVal;
            }
            set {
                this.OutputGroups = (OutputGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MicrophoneGroups {
            get {
                VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] retVal = this.MicrophoneGroups;
                return retVal;
            }
            set {
                this.MicrophoneGroups = (MicrophoneGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SpeakerGroups {
            get {
                VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] retVal = this.SpeakerGroups;
                return retVal;
            }
            set {
                this.SpeakerGroups = (SpeakerGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypeGroups {
            get {
                VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] retVal = this.EventTypeGroups;
                return retVal;
            }
            set {
                this.EventTypeGroups = (EventTypeGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypes {
            get {
                VideoOS.Platform.SDK.Interface.IEventTypeInfo[] retVal = this.EventTypes;
                return retVal;
            }
            set {
                this.EventTypes = (EventTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SystemEventTypes {
            get {
                VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo[] retVal = this.SystemEventTypes;
                return retVal;
            }
            set {
                this.SystemEventTypes = (SystemEventTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypeGroups {
            get {
                VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] retVal = this.AlertTypeGroups;
                return retVal;
            }
            set {
                this.AlertTypeGroups = (AlertTypeGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IAlertTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypes {
            get {
                VideoOS.Platform.SDK.Interface.IAlertTypeInfo[] retVal = this.AlertTypes;
                return retVal;
            }
            set {
                this.AlertTypes = (AlertTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MatrixMonitors {
            get {
                VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo[] retVal = this.MatrixMonitors;
                return retVal;
            }
            set {
                this.MatrixMonitors = (MatrixMonitorInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MetadataDeviceGroups {
            get {
                VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] retVal = this.MetadataDeviceGroups;
                return retVal;
            }
            set {
                this.MetadataDeviceGroups = (MetadataDeviceGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IBookmarkSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.BookmarkSettings {
            get {
                return this.BookmarkSettings;
            }
            set {
                this.BookmarkSettings = (BookmarkSettingInfo) value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RetentionSettingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class RetentionSettingInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRetentionSettingInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private RetentionOption[] RetentionOptionsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOption[] RetentionOptions {
            get {
                return this.RetentionOptionsField;
            }
            set {
                this.RetentionOptionsField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IRetentionOption[] VideoOS.Platform.SDK.Interface.IRetentionSettingInfo.RetentionOptions {
            get {
                VideoOS.Platform.SDK.Interface.IRetentionOption[] retVal = this.RetentionOptions;
                return retVal;
            }
            set {
                this.RetentionOptions = (RetentionOption[]) value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlertTypeGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AlertTypeGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo {
        private AlertTypeGroupInfo[] AlertTypeGroupsField;

        private System.Guid[] AlertTypesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.AlertTypeGroupsField;
            }
            set {
                this.AlertTypeGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] AlertTypes {
            get {
                return this.AlertTypesField;
            }
            set {
                this.AlertTypesField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo.AlertTypeGroups {
            get {
                VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] retVal = this.AlertTypeGroups;
                return retVal;
            }
            set {
                this.AlertTypeGroups = (AlertTypeGroupInfo[]) value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class CameraGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.ICameraGroupInfo {
        
        private CameraGroupInfo[] CameraGroupsField;
        
        private System.Guid[] CamerasField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.CameraGroupsField;
            }
            set {
                this.CameraGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Cameras {
            get {
                return this.CamerasField;
            }
            set {
                this.CamerasField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.ICameraGroupInfo.CameraGroups {
            get {
                VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] retVal = this.CameraGroups;
                return retVal;
            }
            set {
                this.CameraGroups = (CameraGroupInfo[]) value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventTypeGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class EventTypeGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo {
        
        private EventTypeGroupInfo[] EventTypeGroupsField;
        
        private System.Guid[] EventTypesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.EventTypeGroupsField;
            }
            set {
                this.EventTypeGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] EventTypes {
            get {
                return this.EventTypesField;
            }
            set {
                this.EventTypesField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo.EventTypeGroups {
            get {
                VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] retVal = this.EventTypeGroups;
                return retVal;
            }
            set {
                this.EventTypeGroups = (EventTypeGroupInfo[]) value;
            }
        }
    }
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputGroupInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class InputGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IInputGroupInfo {
        
        private InputGroupInfo[] InputGroupsField;
        
        private System.Guid[] InputsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputGroupInfo[] InputGroups {
            get {
                return this.InputGroupsField;
            }
            set {
                this.InputGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Inputs {
            get {
                return this.InputsField;
            }
            set {
                this.InputsField = value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IInputGroupInfo.InputGroups {
            get {
                VideoOS.Platform.SDK.Interface.IInputGroupInfo[] retVal = this.InputGroups;
                return retVal;
            }
            set {
                this.InputGroups = (InputGroupInfo[]) value;
            }
        }
    }
}
