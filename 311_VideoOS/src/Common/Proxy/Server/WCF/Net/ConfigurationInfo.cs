namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    using System.Runtime.Serialization;
	using System;
    using System.Linq;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class ConfigurationInfo : object, VideoOS.Platform.SDK.Interface.IConfigurationInfo
    {
        
        public AlertTypeGroupInfo[] AlertTypeGroupsField;
        
        public AlertTypeInfo[] AlertTypesField;
        
        public ApplicationSecurityInfo ApplicationAccessField;
        
        public AudioMessageInfo[] AudioMessagesField;
        
        public BookmarkSettingInfo BookmarkSettingsField;
        
        public CameraGroupInfo[] CameraGroupsField;
        
        public DeviceMappingInfo[] DeviceMappingsField;
        
        public EventTypeGroupInfo[] EventTypeGroupsField;
        
        public EventTypeInfo[] EventTypesField;
        
        public int FailoverCheckIntervalField;
        
        public InputGroupInfo[] InputGroupsField;
        
        public LicenseInfo[] LicensesField;
        
        public MatrixMonitorInfo[] MatrixMonitorsField;
        
        public MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;
        
        public MicrophoneGroupInfo[] MicrophoneGroupsField;
        
        public OutputGroupInfo[] OutputGroupsField;
        
        public RecorderInfo[] RecordersField;
        
        public RetentionSettingInfo RetentionSettingsField;
        
        public string ServerDescriptionField;
        
        public System.Guid ServerIdField;
        
        public string ServerNameField;
        
        public ServerOption[] ServerOptionsField;
        
        public SpeakerGroupInfo[] SpeakerGroupsField;
        
        public SystemEventTypeInfo[] SystemEventTypesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeGroupInfo[] AlertTypeGroups
        {
            get
            {
                return this.AlertTypeGroupsField;
            }
            set
            {
                this.AlertTypeGroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlertTypeInfo[] AlertTypes
        {
            get
            {
                return this.AlertTypesField;
            }
            set
            {
                this.AlertTypesField = value;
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

        VideoOS.Platform.SDK.Interface.IRetentionSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.RetentionSettings 
        {
            get
            {
                return this.RetentionSettings;
            }
            set
            {
                this.RetentionSettings = (RetentionSettingInfo)value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IServerOption[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.ServerOptions 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IServerOption[] ret = this.ServerOptions;
                return ret;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("ServerOptions");

                ServerOptions = value.OfType<ServerOption>().Where(i => VideoOS.Platform.SDK.Interface.ServerOptionUtility.IsValid(i)).ToArray();
            }
        }
        
        VideoOS.Platform.SDK.Interface.IRecorderInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Recorders 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IRecorderInfo[] ret = this.Recorders;
                return ret;
            }
            set
            {
                this.Recorders = (RecorderInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.ApplicationAccess 
        {
            get
            {
                return this.ApplicationAccess;
            }
            set
            {
                this.ApplicationAccess = (ApplicationSecurityInfo)value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ILicenseInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.Licenses 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ILicenseInfo[] ret = this.Licenses;
                return ret;
            }
            set
            {
                this.Licenses = (LicenseInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IDeviceMappingInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.DeviceMappings 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IDeviceMappingInfo[] ret = this.DeviceMappings;
                return ret;
            }
            set
            {
                this.DeviceMappings = (DeviceMappingInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.CameraGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] ret = this.CameraGroups;
                return ret;
            }
            set
            {
                this.CameraGroups = (CameraGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.InputGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IInputGroupInfo[] ret = this.InputGroups;
                return ret;
            }
            set
            {
                this.InputGroups = (InputGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.OutputGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IOutputGroupInfo[] ret = this.OutputGroups;
                return ret;
            }
            set
            {
                this.OutputGroups = (OutputGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MicrophoneGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMicrophoneGroupInfo[] ret = this.MicrophoneGroups;
                return ret;
            }
            set
            {
                this.MicrophoneGroups = (MicrophoneGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SpeakerGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISpeakerGroupInfo[] ret = this.SpeakerGroups;
                return ret;
            }
            set
            {
                this.SpeakerGroups = (SpeakerGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypeGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IEventTypeGroupInfo[] ret = this.EventTypeGroups;
                return ret;
            }
            set
            {
                this.EventTypeGroups = (EventTypeGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.EventTypes 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IEventTypeInfo[] ret = this.EventTypes;
                return ret;
            }
            set
            {
                this.EventTypes = (EventTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.SystemEventTypes 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISystemEventTypeInfo[] ret = this.SystemEventTypes;
                return ret;
            }
            set
            {
                this.SystemEventTypes = (SystemEventTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypeGroups 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IAlertTypeGroupInfo[] ret = this.AlertTypeGroups;
                return ret;
            }
            set
            {
                this.AlertTypeGroups = (AlertTypeGroupInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IAlertTypeInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.AlertTypes 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IAlertTypeInfo[] ret = this.AlertTypes;
                return ret;
            }
            set
            {
                this.AlertTypes = (AlertTypeInfo[]) value;
            }
        }
        
        VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MatrixMonitors 
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo[] ret = this.MatrixMonitors;
                return ret;
            }
            set
            {
                this.MatrixMonitors = (MatrixMonitorInfo[]) value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] VideoOS.Platform.SDK.Interface.IConfigurationInfo.MetadataDeviceGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] ret = this.MetadataDeviceGroups;
                return ret;
            }
            set
            {
                this.MetadataDeviceGroups = (MetadataDeviceGroupInfo[]) value;
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmarkSettingInfo VideoOS.Platform.SDK.Interface.IConfigurationInfo.BookmarkSettings 
        {
            get
            {
                return this.BookmarkSettings;
            }
            set
            {
                this.BookmarkSettings = (BookmarkSettingInfo)value;
            }
        }
    }
}
