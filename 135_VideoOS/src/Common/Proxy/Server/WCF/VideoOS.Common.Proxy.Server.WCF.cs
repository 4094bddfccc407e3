namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ConfigurationInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ConfigurationInfo : System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        private ApplicationSecurityInfo ApplicationAccessField;
        private AudioMessageInfo[] AudioMessagesField;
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
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ApplicationSecurityInfo ApplicationAccess
        {
            get
            {
                return this.ApplicationAccessField;
            }
            set
            {
                this.ApplicationAccessField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AudioMessageInfo[] AudioMessages
        {
            get
            {
                return this.AudioMessagesField;
            }
            set
            {
                this.AudioMessagesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BookmarkSettingInfo BookmarkSettings
        {
            get
            {
                return this.BookmarkSettingsField;
            }
            set
            {
                this.BookmarkSettingsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups
        {
            get
            {
                return this.CameraGroupsField;
            }
            set
            {
                this.CameraGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceMappingInfo[] DeviceMappings
        {
            get
            {
                return this.DeviceMappingsField;
            }
            set
            {
                this.DeviceMappingsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeInfo[] AlertTypes { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups
        {
            get
            {
                return this.EventTypeGroupsField;
            }
            set
            {
                this.EventTypeGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeInfo[] EventTypes
        {
            get
            {
                return this.EventTypesField;
            }
            set
            {
                this.EventTypesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FailoverCheckInterval
        {
            get
            {
                return this.FailoverCheckIntervalField;
            }
            set
            {
                this.FailoverCheckIntervalField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputGroupInfo[] InputGroups
        {
            get
            {
                return this.InputGroupsField;
            }
            set
            {
                this.InputGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseInfo[] Licenses
        {
            get
            {
                return this.LicensesField;
            }
            set
            {
                this.LicensesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MatrixMonitorInfo[] MatrixMonitors
        {
            get
            {
                return this.MatrixMonitorsField;
            }
            set
            {
                this.MatrixMonitorsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups
        {
            get
            {
                return this.MetadataDeviceGroupsField;
            }
            set
            {
                this.MetadataDeviceGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneGroupInfo[] MicrophoneGroups
        {
            get
            {
                return this.MicrophoneGroupsField;
            }
            set
            {
                this.MicrophoneGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputGroupInfo[] OutputGroups
        {
            get
            {
                return this.OutputGroupsField;
            }
            set
            {
                this.OutputGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RecorderInfo[] Recorders
        {
            get
            {
                return this.RecordersField;
            }
            set
            {
                this.RecordersField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionSettingInfo RetentionSettings
        {
            get
            {
                return this.RetentionSettingsField;
            }
            set
            {
                this.RetentionSettingsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerDescription
        {
            get
            {
                return this.ServerDescriptionField;
            }
            set
            {
                this.ServerDescriptionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ServerId
        {
            get
            {
                return this.ServerIdField;
            }
            set
            {
                this.ServerIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerName
        {
            get
            {
                return this.ServerNameField;
            }
            set
            {
                this.ServerNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServerOption[] ServerOptions
        {
            get
            {
                return this.ServerOptionsField;
            }
            set
            {
                this.ServerOptionsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerGroupInfo[] SpeakerGroups
        {
            get
            {
                return this.SpeakerGroupsField;
            }
            set
            {
                this.SpeakerGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SystemEventTypeInfo[] SystemEventTypes
        {
            get
            {
                return this.SystemEventTypesField;
            }
            set
            {
                this.SystemEventTypesField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionSettingInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.RetentionSettings
        {
            get
            {
                return this.RetentionSettings;
            }
            set
            {
                this.RetentionSettings = (global::VideoOS.Common.Proxy.Server.WCF.RetentionSettingInfo)(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServerOption[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.ServerOptions
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServerOption[])(this.ServerOptions));
            }
            set
            {
                if ((value == null))
                {
                    throw new System.ArgumentNullException("ServerOptions");
                }
                this.ServerOptions = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<ServerOption>(value), i => VideoOS.Shared.ServerAPI.Interface.ServerAPI.ServerOptionExtension.IsValid(i)));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.Recorders
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[])(this.Recorders));
            }
            set
            {
                this.Recorders = (global::VideoOS.Common.Proxy.Server.WCF.RecorderInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IApplicationSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.ApplicationAccess
        {
            get
            {
                return this.ApplicationAccess;
            }
            set
            {
                this.ApplicationAccess = (global::VideoOS.Common.Proxy.Server.WCF.ApplicationSecurityInfo)(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.Licenses
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo[])(this.Licenses));
            }
            set
            {
                this.Licenses = (global::VideoOS.Common.Proxy.Server.WCF.LicenseInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.DeviceMappings
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[])(this.DeviceMappings));
            }
            set
            {
                this.DeviceMappings = (global::VideoOS.Common.Proxy.Server.WCF.DeviceMappingInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.CameraGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[])(this.CameraGroups));
            }
            set
            {
                this.CameraGroups = (global::VideoOS.Common.Proxy.Server.WCF.CameraGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.InputGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[])(this.InputGroups));
            }
            set
            {
                this.InputGroups = (global::VideoOS.Common.Proxy.Server.WCF.InputGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.OutputGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputGroupInfo[])(this.OutputGroups));
            }
            set
            {
                this.OutputGroups = (global::VideoOS.Common.Proxy.Server.WCF.OutputGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.MicrophoneGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[])(this.MicrophoneGroups));
            }
            set
            {
                this.MicrophoneGroups = (global::VideoOS.Common.Proxy.Server.WCF.MicrophoneGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.SpeakerGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[])(this.SpeakerGroups));
            }
            set
            {
                this.SpeakerGroups = (global::VideoOS.Common.Proxy.Server.WCF.SpeakerGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.EventTypeGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[])(this.EventTypeGroups));
            }
            set
            {
                this.EventTypeGroups = (global::VideoOS.Common.Proxy.Server.WCF.EventTypeGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.EventTypes
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeInfo[])(this.EventTypes));
            }
            set
            {
                this.EventTypes = (global::VideoOS.Common.Proxy.Server.WCF.EventTypeInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISystemEventTypeInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.SystemEventTypes
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISystemEventTypeInfo[])(this.SystemEventTypes));
            }
            set
            {
                this.SystemEventTypes = (global::VideoOS.Common.Proxy.Server.WCF.SystemEventTypeInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMatrixMonitorInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.MatrixMonitors
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMatrixMonitorInfo[])(this.MatrixMonitors));
            }
            set
            {
                this.MatrixMonitors = (global::VideoOS.Common.Proxy.Server.WCF.MatrixMonitorInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.MetadataDeviceGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[])(this.MetadataDeviceGroups));
            }
            set
            {
                this.MetadataDeviceGroups = (global::VideoOS.Common.Proxy.Server.WCF.MetadataDeviceGroupInfo[])(value);
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkSettingInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo.BookmarkSettings
        {
            get
            {
                return this.BookmarkSettings;
            }
            set
            {
                this.BookmarkSettings = (global::VideoOS.Common.Proxy.Server.WCF.BookmarkSettingInfo)(value);
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CameraGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CameraGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo
    {
        private CameraGroupInfo[] CameraGroupsField;
        private System.Guid[] CamerasField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups
        {
            get
            {
                return this.CameraGroupsField;
            }
            set
            {
                this.CameraGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Cameras
        {
            get
            {
                return this.CamerasField;
            }
            set
            {
                this.CamerasField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo.CameraGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[])(this.CameraGroups));
            }
            set
            {
                this.CameraGroups = (global::VideoOS.Common.Proxy.Server.WCF.CameraGroupInfo[])(value);
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "EventTypeGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class EventTypeGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo
    {
        private EventTypeGroupInfo[] EventTypeGroupsField;
        private System.Guid[] EventTypesField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventTypeGroupInfo[] EventTypeGroups
        {
            get
            {
                return this.EventTypeGroupsField;
            }
            set
            {
                this.EventTypeGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] EventTypes
        {
            get
            {
                return this.EventTypesField;
            }
            set
            {
                this.EventTypesField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo.EventTypeGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeGroupInfo[])(this.EventTypeGroups));
            }
            set
            {
                this.EventTypeGroups = (global::VideoOS.Common.Proxy.Server.WCF.EventTypeGroupInfo[])(value);
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "InputGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputGroupInfo : GroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IGroupInfo
    {
        private InputGroupInfo[] InputGroupsField;
        private System.Guid[] InputsField;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputGroupInfo[] InputGroups
        {
            get
            {
                return this.InputGroupsField;
            }
            set
            {
                this.InputGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] Inputs
        {
            get
            {
                return this.InputsField;
            }
            set
            {
                this.InputsField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo.InputGroups
        {
            get
            {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputGroupInfo[])(this.InputGroups));
            }
            set
            {
                this.InputGroups = (global::VideoOS.Common.Proxy.Server.WCF.InputGroupInfo[])(value);
            }
        }
    }
}
