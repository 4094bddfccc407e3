using System.Runtime.Serialization;

namespace VideoOS.WebRTC.ServerCommandService;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[DataContractAttribute(Name="ConfigurationInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
public class ConfigurationInfo : object, System.Runtime.Serialization.IExtensibleDataObject
{
    
    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
    
    private AlertTypeGroupInfo[] AlertTypeGroupsField;
    
    private AlertTypeInfo[] AlertTypesField;
    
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
    
    [DataMemberAttribute()]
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
}
