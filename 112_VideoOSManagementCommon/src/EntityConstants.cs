using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// The numeric values are spaced apart, not sequential (5, 10, 30, 40, 45, 50, 100). This
    /// leaves room for new tiers between them and allows ordering by value. Changing a number
    /// alters any stored or compared product type.
    /// </summary>
    public enum CorporateProductType
    {
        /// <summary>
        /// Highest value in the set. Any check of the form "type &gt;= X" depends on these numbers
        /// keeping their relative order.
        /// </summary>
        Xpco = 100,
        Xpet = 50,
        XppPlus=45,
        Xpla=40,
        Xpll=30,
        XpexPlus=10,
        XpesPlus=5};


    /// <summary>
    /// Property keys supplied when a recording server is created, used to set up its default
    /// storage.
    /// </summary>
    public static class CreateRecordingServerPropertyName
    {
        public const string DefaultStorageName = @"DefaultStorageName";
        public const string DefaultStoragePath = @"DefaultStoragePath";
        /// <summary>
        /// The retention time is given in minutes, not hours or days.
        /// </summary>
        public const string DefaultStorageRetainMinutes = @"DefaultStorageRetainMinutes";
        /// <summary>
        /// The member name drops the unit, but the key value carries it: the size is in megabytes.
        /// </summary>
        public const string DefaultStorageMaxSize = @"DefaultStorageMaxSizeInMB";
    }

    /// <summary>
    /// Property keys for device groups. The values are matched as strings, so they must not change.
    /// </summary>
    public static class DeviceGroupPropertyName
    {
        public const string ParentGroupId = @"ParentGroupId";
        public const string BuiltIn = @"BuiltIn";
        /// <summary>
        /// The key asks for a group's members to be removed. The shown code does not say whether
        /// this happens on delete or on update.
        /// </summary>
        public const string RemoveMembers = @"RemoveMembers";
    }

    /// <summary>
    /// Property keys for per-device motion detection settings. DeviceId, HardwareId and
    /// RecordingServerId locate the owning device.
    /// </summary>
    public static class DeviceMotionDetectionPropertyName
    {
        public const string Enabled = @"Enabled";
        public const string ManualSensitivityEnabled = @"ManualSensitivityEnabled";
        public const string MotionPixThreshold = @"MotionPixThreshold";
        public const string MotionPixCountThreshold = @"MotionPixCountThreshold";
        public const string KeyframesOnly = @"KeyframesOnly";
        public const string ProcessTime = @"ProcessTime";
        public const string DetectionMethod = @"DetectionMethod";
        public const string GenerateMotionMetadata = @"GenerateMotionMetadata";
        public const string UseExcludeRegions = @"UseExcludeRegions";
        public const string GridSize = @"GridSize";
        public const string MotionDetectionExcludeRegions = @"MotionDetectionExcludeRegions";
        public const string DeviceId = @"DeviceId";
        public const string HardwareId = @"HardwareId";
        public const string RecordingServerId = @"RecordingServerId";
        public const string HardwareAccelerationMode = @"HardwareAccelerationMode";
    }

    /// <summary>
    /// Property keys for a device privacy mask. The mask is stored against GridSize, unlike
    /// DevicePrivacyProtection, which carries the mask as XML.
    /// </summary>
    public static class DevicePrivacyMaskPropertyName
    {
        public const string Enabled = @"Enabled";
        public const string CustomProperties = @"CustomProperties";
        public const string GridSize = @"GridSize";
        public const string Mask = @"Mask";
        public const string DeviceId = @"DeviceId";
        public const string HardwareId = @"HardwareId";
        public const string RecordingServerId = @"RecordingServerId";
    }

    /// <summary>
    /// Property keys for device privacy protection. The mask is held as an XML string under MaskXml
    /// rather than as a grid.
    /// </summary>
    public static class DevicePrivacyProtectionPropertyName
    {
        public const string Enabled = @"Enabled";
        public const string CustomProperties = @"CustomProperties";
        public const string MaskXml = @"MaskXml";
        public const string DeviceId = @"DeviceId";
        public const string HardwareId = @"HardwareId";
        public const string RecordingServerId = @"RecordingServerId";
    }

    /// <summary>
    /// Property keys common to all device entities. DeviceIndex and Channel position the device on
    /// its hardware.
    /// </summary>
    public static class DevicePropertyName
    {
        public const string DeviceType = @"DeviceType";
        public const string Enabled = @"Enabled";
        public const string DeviceIndex = @"DeviceIndex";
        public const string CustomProperties = @"CustomProperties";
        public const string HardwareId = @"HardwareId";
        public const string RecordingServerId = @"RecordingServerId";
        public const string Channel = @"Channel";
        public const string GisPoint = @"GisPoint";
        public const string ShortName = @"ShortName";
        public const string Shortcut = @"Shortcut";
        public const string Icon = @"Icon";
        public const string CoverageDirection = @"CoverageDirection";
        public const string CoverageDepth = @"CoverageDepth";
        public const string CoverageFieldOfView = @"CoverageFieldOfView";
    }

    /// <summary>
    /// Permission names for devices. The values are shared with the other *SecurityAction classes,
    /// so a single check string such as "GENERIC_READ" covers every kind of object.
    /// </summary>
    public static class DeviceSecurityAction
    {
        /// <summary>
        /// Read access to the device.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
    }

    /// <summary>
    /// Current device type codes. Unknown is -1, so 0 (Camera) is a real type and not a default
    /// "none". The values skip 5 to 7, and Metadata is 8. These values are distinct from the bit
    /// flags in DeviceTypesOld.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Unknown device
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Camera device
        /// </summary>
        Camera = 0,
        /// <summary>
        /// Microphone device
        /// </summary>
        Microphone = 1,
        /// <summary>
        /// Input device
        /// </summary>
        Input = 2,
        /// <summary>
        /// Output device
        /// </summary>
        Output = 3,
        /// <summary>
        /// Speaker device
        /// </summary>
        Speaker = 4,
        /// <summary>
        /// Metadata device
        /// </summary>
        Metadata = 8,
        /// <summary>
        /// Incidents, which bookmark searches of servers from version 7.0 on can ask for
        /// </summary>
        Incident = 9,
        /// <summary>
        /// No device type: a lookup that does not filter by type, or a device that is not found.
        /// Values the management server (082) uses.
        /// </summary>
        None = -2,
        /// <summary>
        /// Device types of other versions that the management server (082) names; no device of
        /// these types stands in this version. This build's own values.
        /// </summary>
        Event = 10,
        TriggerEvent = 11,
        ImageServer = 12,
        MediaDevice = 13
    }
    /// <summary>
    /// These are the old DeviceTypes, used only when performing missing restore on 5.x MCone
    /// </summary>
    [DataContract(Name = "DeviceTypes", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [Flags]
    public enum DeviceTypesOld
    {
        /// <summary>
        /// Unknown device type
        /// </summary>
        [EnumMember]
        Unknown = 0x0000,
        /// <summary>
        /// Camera device type
        /// </summary>
        [EnumMember]
        Camera = 0x0001,
        /// <summary>
        /// Input device type
        /// </summary>
        [EnumMember]
        Input = 0x0002,
        /// <summary>
        /// Output device type
        /// </summary>
        [EnumMember]
        Output = 0x0004,
        /// <summary>
        /// Microphone device type
        /// </summary>
        [EnumMember]
        Microphone = 0x0008,
        /// <summary>
        /// Speaker is bit 0x10. Together with Microphone (0x08) it makes AllAudio, 0x18.
        /// </summary>
        [EnumMember]
        Speaker = 0x0010,
        /// <summary>
        /// Combined flag: Microphone | Speaker = 0x08 | 0x10 = 0x18. It must be updated if either
        /// audio bit changes.
        /// </summary>
        [EnumMember]
        AllAudio = 0x0018,
        /// <summary>
        /// All device type
        /// </summary>
        [EnumMember]
        All = 0x007f,
    }

    /// <summary>
    /// Driver origin. Unknown is 0, so a default-initialized value reads as Unknown.
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Device pack type.
        /// </summary>
        DevicePack = 1,
        /// <summary>
        /// Interconnected product type.
        /// </summary>
        InterconnectedProduct = 2
    }

    /// <summary>
    /// Entity type names used as string keys for configuration items. Several have older spellings
    /// in EntityNameOld, so both sets may need to be recognized when reading stored data.
    /// </summary>
    public static class EntityName
    {
        /// <summary>
        /// The AudioMessage entity.
        /// </summary>
        public const string AudioMessage = @"AudioMessage";
        /// <summary>
        /// The BasicUser entity.
        /// </summary>
        public const string BasicUser = @"BasicUser";
        /// <summary>
        /// The Hardware entity.
        /// </summary>
        public const string Hardware = @"Hardware";
        /// <summary>
        /// The RecordingServer entity.
        /// </summary>
        public const string RecordingServer = @"RecordingServer";
        /// <summary>
        /// The RecordingServerInformation entity.
        /// </summary>
        public const string RecordingServerInformation = @"RecordingServerInformation";
        /// <summary>
        /// The Device entity.
        /// </summary>
        public const string Device = @"Device";
        /// <summary>
        /// The RecordingDevice entity.
        /// </summary>
        public const string RecordingDevice = @"RecordingDevice";
        /// <summary>
        /// The CameraDevice entity.
        /// </summary>
        public const string CameraDevice = @"CameraDevice";
        /// <summary>
        /// The MicrophoneDevice entity.
        /// </summary>
        public const string MicrophoneDevice = @"MicrophoneDevice";
        /// <summary>
        /// The SpeakerDevice entity.
        /// </summary>
        public const string SpeakerDevice = @"SpeakerDevice";
        /// <summary>
        /// The InputDevice entity.
        /// </summary>
        public const string InputDevice = @"InputDevice";
        /// <summary>
        /// The OutputDevice entity.
        /// </summary>
        public const string OutputDevice = @"OutputDevice";
        /// <summary>
        /// The MetadataDevice entity.
        /// </summary>
        public const string MetadataDevice = @"MetadataDevice";
        /// <summary>
        /// The RecordingStorage entity.
        /// </summary>
        public const string RecordingStorage = @"RecordingStorage";
        /// <summary>
        /// The ArchiveStorage entity.
        /// </summary>
        public const string ArchiveStorage = @"ArchiveStorage";
        /// <summary>
        /// The HardwareDriver entity.
        /// </summary>
        public const string HardwareDriver = @"HardwareDriver";
        /// <summary>
        /// The Bookmark entity.
        /// </summary>
        public const string Bookmark = @"Bookmark";
        /// <summary>
        /// The MarkedData entity.
        /// </summary>
        public const string MarkedData = @"MarkedData";
        /// <summary>
        /// The StorageInformation entity.
        /// </summary>
        public const string StorageInformation = @"StorageInformation";
        /// <summary>
        /// The PatrollingProfile entity.
        /// </summary>
        public const string PatrollingProfile = @"PatrollingProfile";
        /// <summary>
        /// The MotionDetection entity.
        /// </summary>
        public const string MotionDetection = @"MotionDetection";
        /// <summary>
        /// The DevicePrivacyMask entity.
        /// </summary>
        public const string DevicePrivacyMask = @"DevicePrivacyMask";
        /// <summary>
        /// The DevicePrivacyProtection entity.
        /// </summary>
        public const string DevicePrivacyProtection = @"DevicePrivacyProtection";
        /// <summary>
        /// The DeviceGroup entity.
        /// </summary>
        public const string DeviceGroup = @"DeviceGroup";
        /// <summary>
        /// The CameraDeviceGroup entity.
        /// </summary>
        public const string CameraDeviceGroup = @"CameraDeviceGroup";
        /// <summary>
        /// The MicrophoneDeviceGroup entity.
        /// </summary>
        public const string MicrophoneDeviceGroup = @"MicrophoneDeviceGroup";
        /// <summary>
        /// The SpeakerDeviceGroup entity.
        /// </summary>
        public const string SpeakerDeviceGroup = @"SpeakerDeviceGroup";
        /// <summary>
        /// The InputDeviceGroup entity.
        /// </summary>
        public const string InputDeviceGroup = @"InputDeviceGroup";
        /// <summary>
        /// The OutputDeviceGroup entity.
        /// </summary>
        public const string OutputDeviceGroup = @"OutputDeviceGroup";
        /// <summary>
        /// The MetadataDeviceGroup entity.
        /// </summary>
        public const string MetadataDeviceGroup = @"MetadataDeviceGroup";
        /// <summary>
        /// The ManagementServer entity.
        /// </summary>
        public const string ManagementServer = @"ManagementServer";
        /// <summary>
        /// The FailoverServer entity.
        /// </summary>
        public const string FailoverServer = @"FailoverServer";
        /// <summary>
        /// The UserDefinedEvent entity.
        /// </summary>
        public const string UserDefinedEvent = @"UserDefinedEvent";
        /// <summary>
        /// The PluginEvent entity.
        /// </summary>
        public const string PluginEvent = @"PluginEvent";
        /// <summary>
        /// The DRARIVELEvent entity.
        /// </summary>
        public const string DRARIVELEvent = @"DRARIVELEvent";

        /// <summary>
        /// The DRARIVELDeviceEvent entity.
        /// </summary>
        public const string DRARIVELDeviceEvent = @"DRARIVELDeviceEvent";
        /// <summary>
        /// The DRARIVELObject entity.
        /// </summary>
        public const string DRARIVELObject = @"DRARIVELObject";
        /// <summary>
        /// The DRARIVELObjectGroup entity.
        /// </summary>
        public const string DRARIVELObjectGroup = @"DRARIVELObjectGroup";

        /// <summary>
        /// Represents a DRARIVEL Action
        /// </summary>
        public const string DRARIVELAction = @"DRARIVELAction";

        /// <summary>
        /// The Task entity.
        /// </summary>
        public const string Task = @"Task";
        /// <summary>
        /// The Role entity.
        /// </summary>
        public const string Role = @"Role";
        /// <summary>
        /// The VideoWall entity.
        /// </summary>
        public const string VideoWall = @"VideoWall";
        /// <summary>
        /// The Monitor entity.
        /// </summary>
        public const string Monitor = @"Monitor";
        /// <summary>
        /// The VideoWallPreset entity.
        /// </summary>
        public const string VideoWallPreset = @"VideoWallPreset";
        /// <summary>
        /// The MonitorPreset entity.
        /// </summary>
        public const string MonitorPreset = @"MonitorPreset";
        /// <summary>
        /// The ViewLayout entity.
        /// </summary>
        public const string ViewLayout = @"ViewLayout";
        /// <summary>
        /// The View entity.
        /// </summary>
        public const string View = @"View";
        /// <summary>
        /// The ViewItem entity.
        /// </summary>
        public const string ViewItem = @"ViewItem";
        /// <summary>
        /// The CustomProperties entity.
        /// </summary>
        public const string CustomProperties = @"CustomProperties";
        /// <summary>
        /// The TimeProfile entity.
        /// </summary>
        public const string TimeProfile = @"TimeProfile";
        /// <summary>
        /// The SunClockTimeProfile entity.
        /// </summary>
        public const string SunClockTimeProfile = @"SunClockTimeProfile";
        /// <summary>
        /// The CalendarTimeProfile entity.
        /// </summary>
        public const string CalendarTimeProfile = @"CalendarTimeProfile";
        /// <summary>
        /// The ClientProfile entity.
        /// </summary>
        public const string ClientProfile = @"ClientProfile";
        /// <summary>
        /// The SmartClientProfile entity.
        /// </summary>
        public const string SmartClientProfile = @"SmartClientProfile";
        /// <summary>
        /// The ManagementClientProfile entity.
        /// </summary>
        public const string ManagementClientProfile = @"ManagementClientProfile";
        /// <summary>
        /// The Report entity.
        /// </summary>
        public const string Report = @"Report";
        /// <summary>
        /// The ServerGroup entity.
        /// </summary>
        public const string ServerGroup = @"ServerGroup";
        /// <summary>
        /// The ViewGroup entity.
        /// </summary>
        public const string ViewGroup = @"ViewGroup";
        /// <summary>
        /// The PublicViewGroup entity.
        /// </summary>
        public const string PublicViewGroup = @"PublicViewGroup";
        /// <summary>
        /// The PrivateViewGroup entity.
        /// </summary>
        public const string PrivateViewGroup = @"PrivateViewGroup";
        /// <summary>
        /// The ViewLayoutGroup entity.
        /// </summary>
        public const string ViewLayoutGroup = @"ViewLayoutGroup";
        /// <summary>
        /// The FailoverServerGroup entity.
        /// </summary>
        public const string FailoverServerGroup = @"FailoverServerGroup";
        /// <summary>
        /// The ReportGroup entity.
        /// </summary>
        public const string ReportGroup = @"ReportGroup";
        /// <summary>
        /// The RecordingServerGroup entity.
        /// </summary>
        public const string RecordingServerGroup = @"RecordingServerGroup";
        /// <summary>
        /// The Site entity.
        /// </summary>
        public const string Site = @"Site";
        /// <summary>
        /// The ChildSite entity.
        /// </summary>
        public const string ChildSite = @"ChildSite";
        /// <summary>
        /// The MasterSite entity.
        /// </summary>
        public const string MasterSite = @"MasterSite";
        /// <summary>
        /// The HomeSite entity.
        /// </summary>
        public const string HomeSite = @"HomeSite";
        /// <summary>
        /// The AxisOneClickCamera entity.
        /// </summary>
        public const string AxisOneClickCamera = @"AxisOneClickCamera";
        /// <summary>
        /// The HostedHardware entity.
        /// </summary>
        public const string HostedHardware = @"HostedHardware";
        /// <summary>
        /// The AxisTunnelServer entity.
        /// </summary>
        public const string AxisTunnelServer = @"AxisTunnelServer";

        /// <summary>
        /// The HostingServer entity.
        /// </summary>
        public const string HostingServer = @"HostingServer";

        /// <summary>
        /// The TaskAddHardware entity.
        /// </summary>
        public const string TaskAddHardware = @"TaskAddHardware";
        /// <summary>
        /// The TaskDeleteHardware entity.
        /// </summary>
        public const string TaskDeleteHardware = @"TaskDeleteHardware";

        /// <summary>
        /// The TaskUpdateHardware entity.
        /// </summary>
        public const string TaskUpdateHardware = @"TaskUpdateHardware";
        /// <summary>
        /// The TaskMoveHardware entity.
        /// </summary>
        public const string TaskMoveHardware = @"TaskMoveHardware";
        /// <summary>
        /// The TaskChangeHardwarePassword entity.
        /// </summary>
        public const string TaskChangeHardwarePassword = @"TaskChangeHardwarePassword";
        /// <summary>
        /// The TaskHardwareScan entity.
        /// </summary>
        public const string TaskHardwareScan = @"TaskHardwareScan";
        /// <summary>
        /// The TaskHardwareScanExpress entity.
        /// </summary>
        public const string TaskHardwareScanExpress = @"TaskHardwareScanExpress";
        /// <summary>
        /// The TaskTruncateDeviceStorage entity.
        /// </summary>
        public const string TaskTruncateDeviceStorage = @"TaskTruncateDeviceStorage";
        /// <summary>
        /// The TaskMoveRecordingStorage entity.
        /// </summary>
        public const string TaskMoveRecordingStorage = @"TaskMoveRecordingStorage";
        /// <summary>
        /// The TaskMoveArchiveStorage entity.
        /// </summary>
        public const string TaskMoveArchiveStorage = @"TaskMoveArchiveStorage";
        /// <summary>
        /// The TaskDeleteArchive entity.
        /// </summary>
        public const string TaskDeleteArchive = @"TaskDeleteArchive";
        /// <summary>
        /// The TaskDeleteStorage entity.
        /// </summary>
        public const string TaskDeleteStorage = @"TaskDeleteStorage";
        /// <summary>
        /// The TaskRequestEdgeStorage entity
        /// </summary>
        public const string TaskRequestEdgeStorage = @"TaskRequestEdgeStorage";
        /// <summary>
        /// The TaskMoveDevice entity.
        /// </summary>
        public const string TaskMoveDevice = @"TaskMoveDevice";
        /// <summary>
        /// The TaskSetEncryptionMethod entity.
        /// </summary>
        public const string TaskSetEncryptionMethod = @"TaskSetEncryptionMethod";

        /// <summary>
        /// The TaskSetEncryptionPassword entity.
        /// </summary>
        public const string TaskSetEncryptionPassword = @"TaskSetEncryptionPassword";

        /// <summary>
        /// The TaskArchiving entity.
        /// </summary>
        public const string TaskArchiving = @"TaskArchiving";
        /// <summary>
        /// The TaskRepairing entity.
        /// </summary>
        public const string TaskRepairing = @"TaskRepairing";
        /// <summary>
        /// The TaskActivateLicense entity.
        /// </summary>
        public const string TaskActivateLicense = @"TaskActivateLicense";
        /// <summary>
        /// The Rule entity.
        /// </summary>
        public const string Rule = @"Rule";

        /// <summary>
        /// The BasicOwnerInfo entity.
        /// </summary>
        public const string BasicOwnerInfo = @"BasicOwnerInfo";

        /// <summary>
        /// The RetentionOptionRoleRelation entity.
        /// </summary>
        public const string RetentionOptionRoleRelation = @"RetentionOptionRoleRelation";

        /// <summary>
        /// The PerformanceStateRuleConfiguration entity.
        /// </summary>
        public const string PerformanceStateRuleConfiguration = @"PerformanceStateRuleConfiguration";

        /// <summary>
        /// The RuleSource entity.
        /// </summary>
        public const string RuleSource = @"RuleSource";

        /// <summary>
        /// The SystemMonitorStateSource entity.
        /// </summary>
        public const string SystemMonitorStateSource = @"SystemMonitorStateSource";

        /// <summary>
        /// The SystemDashboardConfiguration entity.
        /// </summary>
        public const string SystemDashboardConfiguration = @"SystemDashboardConfiguration";

        /// <summary>
        /// The MetadataCategory entity.
        /// </summary>
        public const string MetadataCategory = @"MetadataCategory";

        /// <summary>
        /// The MetadataClassCandidate entity.
        /// </summary>
        public const string MetadataClassCandidate = @"MetadataClassCandidate";

        /// <summary>
        /// The MetadataFilter entity.
        /// </summary>
        public const string MetadataFilter = @"MetadataFilter";

        /// <summary>
        /// The MetadataObjectDefinition entity.
        /// </summary>
        public const string MetadataObjectDefinition = @"MetadataObjectDefinition";

        /// <summary>
        /// The MetadataSearchPath entity.
        /// </summary>
        public const string MetadataSearchPath = @"MetadataSearchPath";

        /// <summary>
        /// The MetadataSearchNamespace entity.
        /// </summary>
        public const string MetadataSearchNamespace = @"MetadataSearchNamespace";

        /// <summary>
        /// The MetadataProperty entity.
        /// </summary>
        public const string MetadataProperty = @"MetadataProperty";
    }

    /// <summary>
    /// Permission names for failover servers; the values are identical to the generic ones.
    /// </summary>
    public static class FailoverSecurityAction
    {
        /// <summary>
        /// Read access to the failover server.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
    }

    /// <summary>
    /// Property keys for a failover server. "x64" keeps its lower-case spelling as a key value, so
    /// it must stay as written.
    /// </summary>
    public static class FailoverServerPropertyName
    {
        /// <summary>
        /// Holds the ID of the recorder this failover server stands by for, when it is used as a
        /// hot standby.
        /// </summary>
        public const string HotStandbyRecorderId = @"HotStandbyRecorderId";
        public const string Position = @"Position";
        public const string Status = @"Status";
        public const string Enabled = @"Enabled";
        public const string HostName = @"HostName";
        public const string UdpPort = @"UdpPort";
        public const string DatabasePath = @"DatabasePath";
        public const string WebServerUri = @"WebServerUri";
        /// <summary>
        /// Separate from WebServerUri. Both keys exist, and the code does not show which one takes
        /// precedence.
        /// </summary>
        public const string WebServerUriConfiguration = @"WebServerUriConfiguration";
        public const string PublicAccessEnabled = @"PublicAccessEnabled";
        public const string PublicWebServerHostName = @"PublicWebServerHostName";
        public const string PublicWebServerPort = @"PublicWebServerPort";
        public const string ServiceId = @"ServiceId";
        public const string x64 = @"x64";
        public const string ClientEncryptionEnabled = @"ClientEncryptionEnabled";
        public const string WebServerHostName = @"WebServerHostName";
        public const string WebServerPort = @"WebServerPort";
        public const string Version = @"Version";
        public const string TimeZone = @"TimeZone";
    }

    /// <summary>
    /// Which week in the month a MonthlyRelative schedule uses. Last is ordinal 4, so it is not the
    /// same as Fourth in months that have five weeks.
    /// </summary>
    public enum FrequencyRelativeInterval
    {
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    /// <summary>
    /// How often a schedule fires within a day. Unknown is 0 and acts as the default.
    /// </summary>
    public enum FrequencySubDayType
    {
        Unknown,
        Once,
        Hour
    }

    /// <summary>
    /// Schedule recurrence kind. Unknown is 0 and acts as the default. MonthlyRelative is used
    /// together with FrequencyRelativeInterval.
    /// </summary>
    public enum FrequencyType
    {
        Unknown,
        Daily,
        Weekly,
        Monthly,
        MonthlyRelative
    }
    /// <summary>
    /// Names of server-side functions called by string. A typo in a value fails only at run time.
    /// </summary>
    public static class FunctionName
    {
        /// <summary>
        /// This fuction will check all other recording servers that have the same media database or all devices on a given recording server that share the same db
        /// </summary>
        public const string QueryOtherRecordingServersWithMedia = @"QueryOtherRecordingServersWithMedia";

        /// <summary>
        /// This fuction will check all devices on other Recording Servers that have the media on the same recording server as the asking device
        /// </summary>
        public const string QueryOtherDevicesWithMediaOnRecorder = @"QueryOtherDevicesWithMediaOnRecorder";
        /// <summary>
        /// The ChangeHardwarePassword function.
        /// </summary>
        public const string ChangeHardwarePassword = @"ChangeHardwarePassword";
        /// <summary>
        /// The ReadHardwarePassword function.
        /// </summary>
        public const string ReadHardwarePassword = @"ReadHardwarePassword";
        /// <summary>
        /// The ClientLogOnAllowed function.
        /// </summary>
        public const string ClientLogOnAllowed = @"ClientLogOnAllowed";
        /// <summary>
        /// The SetAudioMessageContent function.
        /// </summary>
        public const string SetAudioMessageContent = @"SetAudioMessageContent";
        /// <summary>
        /// The GetAudioMessageContent function.
        /// </summary>
        public const string GetAudioMessageContent = @"GetAudioMessageContent";
        /// <summary>
        /// The SetFailoverRecorderInformation function.
        /// </summary>
        public const string SetFailoverRecorderInformation = @"SetFailoverRecorderInformation";
        /// <summary>
        /// The UpdateHardware function.
        /// </summary>
        public const string UpdateHardware = @"UpdateHardware";
        /// <summary>
        /// The QueryRecordingServerMarkedData function.
        /// </summary>
        public const string QueryRecordingServerMarkedData = @"QueryRecordingServerMarkedData";
        /// <summary>
        /// Function key with no description here; the name is matched exactly by the server.
        /// </summary>
        public const string QueryRecorderHasMediaForMovedDevicesWithEvidenceLocks = @"QueryRecorderHasMediaForMovedDevicesWithEvidenceLocks";
    }

    /// <summary>
    /// Argument names passed to the function calls; ClientLogOnAllowed appears both as a function
    /// and as a property.
    /// </summary>
    public static class FunctionPropertyName
    {
        public const string ClientApplicationType = @"ClientApplicationType";
        public const string ClientLogOnAllowed = @"ClientLogOnAllowed";
    }
    /// <summary>
    /// Internal source kinds; the numbers are sequential from 0 (Unknown), and inserting a value
    /// would shift any stored codes only if it were renumbered.
    /// </summary>
    internal enum GeneratorType
    {
        Unknown = 0,
        System = 1,
        RecorderPlugin = 2,
        Device = 3,
        Recorder = 4,
        Server = 5,
        Timer = 6,
        External = 7,
        DriverDevice = 8,
        DriverHardware = 9,
        Hardware = 10,
        DRARIVEL = 11,
        DRARIVELDevice = 12,
        // The system dashboard's events (the management server's (082) rules name this generator).
        SystemDashboard = 13,
    }

    /// <summary>
    /// Shared permission names. Per-type classes reuse these strings, so changing one here does not
    /// update them.
    /// </summary>
    public static class GenericSecurityAction
    {
        /// <summary>
        /// Ability to view the object.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Ability to change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
    }

    /// <summary>
    /// Internal names for group hierarchies; the upper-case values are matched as strings.
    /// </summary>
    internal static class GroupStructureType
    {
        /// <summary>
        /// Management server structure.
        /// </summary>
        public const string ManagementServer = @"MANAGEMENT_SERVER";
        /// <summary>
        /// Recording server structure.
        /// </summary>
        public const string RecordingServer = @"RECORDING_SERVER";
        /// <summary>
        /// View group structure.
        /// </summary>
        public const string ViewGroup = @"VIEW_GROUP";
        /// <summary>
        /// ViewLayout group structure.
        /// </summary>
        public const string ViewLayoutGroup = @"VIEWLAYOUT_GROUP";
        /// <summary>
        /// Failover group structure.
        /// </summary>
        public const string FailoverGroup = @"FAILOVER_GROUP";
        /// <summary>
        /// DRARIVELObject group structure.
        /// </summary>
        public const string DRARIVELObjectGroup = @"MIPOBJECT_GROUP";
        /// <summary>
        /// SmartClient group structure.
        /// </summary>
        public const string SmartClientGroup = @"SMARTCLIENT_GROUP";
    }

    /// <summary>
    /// Serialized by WCF by member name. Renaming a member breaks clients even if the number stays
    /// the same.
    /// </summary>
    [DataContract]
    public enum GroupType
    {
        /// <summary>
        /// System default one group only.
        /// </summary>
        [EnumMember]
        FailoverGroupDefault = 0,
        /// <summary>
        /// User defined groups.
        /// </summary>
        [EnumMember]
        FailoverGroupUserDefined = 1
    }

    /// <summary>
    /// Order of preference for hardware acceleration. The values are implicit (0, 1, 2), so
    /// reordering them changes any stored setting.
    /// </summary>
    public enum HardwareAccelerationPriority
    {
        /// <summary>
        /// Restricts acceleration to Intel hardware only.
        /// </summary>
        OnlyIntel,
        OnlyNvidia,
        AutoNvidia // Auto, but with Nvidia hardware higher in the list
    }

    /// <summary>
    /// Property keys for hardware drivers. UseCount is the number of hardware items using the
    /// driver.
    /// </summary>
    public static class HardwareDriverPropertyName
    {
        /// <summary>
        /// Number property.
        /// </summary>
        public const string Number = @"Number";
        /// <summary>
        /// GroupName property.
        /// </summary>
        public const string GroupName = @"GroupName";
        /// <summary>
        /// Use count property.
        /// </summary>
        public const string UseCount = @"UseCount";
        /// <summary>
        /// DriverVersion property.
        /// </summary>
        public const string DriverVersion = @"DriverVersion";
        /// <summary>
        /// DriverRevision property.
        /// </summary>
        public const string DriverRevision = @"DriverRevision";
        /// <summary>
        /// DriverType property.
        /// </summary>
        public const string DriverType = @"DriverType";
    }
    /// <summary>
    /// Property keys for hardware. Password is included, so its values should be handled with care
    /// when logging item properties.
    /// </summary>
    public static class HardwarePropertyName
    {
        /// <summary>
        /// The Address property.
        /// </summary>
        public const string Address = @"Address";
        /// <summary>
        /// The Enabled property.
        /// </summary>
        public const string Enabled = @"Enabled";
        /// <summary>
        /// The UserName property.
        /// </summary>
        public const string UserName = @"UserName";
        /// <summary>
        /// The ProductId property.
        /// </summary>
        public const string ProductId = @"ProductId";
        /// <summary>
        /// The DriverNumber property.
        /// </summary>
        public const string DriverNumber = @"DriverNumber";
        /// <summary>
        /// The HardwareDriverId property.
        /// </summary>
        public const string HardwareDriverId = @"HardwareDriverId";
        /// <summary>
        /// The HardwareDriverPath property.
        /// </summary>
        public const string HardwareDriverPath = @"HardwareDriverPath";
        /// <summary>
        /// The RecordingServerId property.
        /// </summary>
        public const string RecordingServerId = @"RecordingServerId";
        /// <summary>
        /// The Password property.
        /// </summary>
        public const string Password = @"Password";
        /// <summary>
        /// The Model property.
        /// </summary>
        public const string Model = @"Model";
    }

    /// <summary>
    /// Permission names for hardware. Beyond the generic set it adds Delete, Command and viewing of
    /// passwords.
    /// </summary>
    public static class HardwareSecurityAction
    {
        /// <summary>
        /// Read access to the hardware.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Delete the hardware.
        /// </summary>
        public const string Delete = @"DELETE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
        /// <summary>
        /// Ability to command hardware. By ex. move PTZ camera to given position.
        /// </summary>
        public const string Command = @"HARDWARECOMMAND";
        /// <summary>
        /// Ability to view hardware passwords.
        /// </summary>
        public const string ViewHardwarePasswords = @"VIEW_HARDWARE_PASSWORDS";
    }

    /// <summary>
    /// Property keys describing one change in a hardware update, as used by the UpdateHardware
    /// function.
    /// </summary>
    public static class HardwareUpdatePropertyName
    {

        public const string ChangeType = @"ChangeType";
        public const string DeviceType = @"DeviceType";
        public const string DeviceName = @"DeviceName";
        public const string DevicePath = @"DevicePath";
    }
    /// <summary>
    /// Current property keys for hosted hardware. The base fields Id, Name and so on appear only in
    /// the Old variant.
    /// </summary>
    public static class HostedHardwarePropertyName
    {
        /// <summary>
        /// The AxisTunnelServer type property.
        /// </summary>
        public const string Type = @"Type";
        /// <summary>
        /// The UserName property.
        /// </summary>
        public const string UserName = @"UserName";
        /// <summary>
        /// The Password property.
        /// </summary>
        public const string Password = @"Password";
        /// <summary>
        /// The HostingInfo property.
        /// </summary>
        public const string HostingInfo = @"HostingInfo";
        /// <summary>
        /// The ManufacturerId property.
        /// </summary>
        public const string ManufacturerId = @"ManufacturerId";
        /// <summary>
        /// The CustomData property.
        /// </summary>
        public const string CustomData = @"CustomData";
        /// <summary>
        /// The HostingServerId property.
        /// </summary>
        public const string HostingServerId = @"HostingServerId";
    }
    /// <summary>
    /// Older key set that also lists the base fields (Id, Name, Description, dates). Keep it for
    /// reading data in that format.
    /// </summary>
    public static class HostedHardwarePropertyNameOld
    {
        /// <summary>
        /// The Id property.
        /// </summary>
        public const string Id = @"Id";
        /// <summary>
        /// The Name property.
        /// </summary>
        public const string Name = @"Name";
        /// <summary>
        /// The Description property.
        /// </summary>
        public const string Description = @"Description";
        /// <summary>
        /// The CreatedDate property.
        /// </summary>
        public const string CreatedDate = @"CreatedDate";
        /// <summary>
        /// The LastModified property.
        /// </summary>
        public const string LastModified = @"LastModified";
        /// <summary>
        /// The AxisTunnelServer type property.
        /// </summary>
        public const string Type = @"Type";
        /// <summary>
        /// The UserName property.
        /// </summary>
        public const string UserName = @"UserName";
        /// <summary>
        /// The Password property.
        /// </summary>
        public const string Password = @"Password";
        /// <summary>
        /// The HostingInfo property.
        /// </summary>
        public const string HostingInfo = @"HostingInfo";
        /// <summary>
        /// The ManufacturerId property.
        /// </summary>
        public const string ManufacturerId = @"ManufacturerId";
        /// <summary>
        /// The CustomData property.
        /// </summary>
        public const string CustomData = @"CustomData";
        /// <summary>
        /// The HostingServerId property.
        /// </summary>
        public const string HostingServerId = @"HostingServerId";
    }

    /// <summary>
    /// Current property keys for hosting servers. The base fields appear only in
    /// HostingServerPropertyName50.
    /// </summary>
    public static class HostingServerPropertyName
    {
        /// <summary>
        /// The Type property.
        /// </summary>
        public const string Type = @"Type";
        /// <summary>
        /// The UserName property.
        /// </summary>
        public const string UserName = @"UserName";
        /// <summary>
        /// The Password property.
        /// </summary>
        public const string Password = @"Password";
        /// <summary>
        /// The InternalAddress property.
        /// </summary>
        public const string InternalAddress = @"InternalAddress";
        /// <summary>
        /// The ExternalAddress property.
        /// </summary>
        public const string ExternalAddress = @"ExternalAddress";
    }

    /// <summary>
    /// Key set that also lists the base fields. The 50 suffix stands as named.
    /// </summary>
    public static class HostingServerPropertyName50
    {
        /// <summary>
        /// The Id property.
        /// </summary>
        public const string Id = @"Id";
        /// <summary>
        /// The Name property.
        /// </summary>
        public const string Name = @"Name";
        /// <summary>
        /// The Description property.
        /// </summary>
        public const string Description = @"Description";
        /// <summary>
        /// The CreatedDate property.
        /// </summary>
        public const string CreatedDate = @"CreatedDate";
        /// <summary>
        /// The LastModified property.
        /// </summary>
        public const string LastModified = @"LastModified";
        /// <summary>
        /// The Type property.
        /// </summary>
        public const string Type = @"Type";
        /// <summary>
        /// The UserName property.
        /// </summary>
        public const string UserName = @"UserName";
        /// <summary>
        /// The Password property.
        /// </summary>
        public const string Password = @"Password";
        /// <summary>
        /// The InternalAddress property.
        /// </summary>
        public const string InternalAddress = @"InternalAddress";
        /// <summary>
        /// The ExternalAddress property.
        /// </summary>
        public const string ExternalAddress = @"ExternalAddress";
    }

    //The identity type 
    [Serializable]
    [DataContract]
    [XmlType(Namespace = "http://vendor.example/2/MeltaLioCSAuthorization")]
    public enum IdentityType
    {
        /// <summary>
        /// Invalid identity type. Only used for program flow purposes.
        /// </summary>
        [EnumMember]
        InvalidIdentity,
        /// <summary>
        /// The unknown identity type.
        /// </summary>
        [EnumMember]
        UnknownIdentityType,
        /// <summary>
        /// Windows user type.
        /// </summary>
        [EnumMember]
        WindowsUser,
        /// <summary>
        /// Windows group type.
        /// </summary>
        [EnumMember]
        WindowsGroup,
        /// <summary>
        /// Role type.
        /// </summary>
        [EnumMember]
        Role,
        /// <summary>
        /// Basic user type.
        /// </summary>
        [EnumMember]
        BasicUser,
        /// <summary>
        /// A Windows identity at server level (the identity DTOs send it as unknown).
        /// </summary>
        [EnumMember]
        WindowsServerLevel,
        /// <summary>
        /// An internal (system) identity.
        /// </summary>
        [EnumMember]
        Internal,
        /// <summary>
        /// A user of an external identity provider.
        /// </summary>
        [EnumMember]
        IdentityProviderUser,
        /// <summary>
        /// A group of an external identity provider.
        /// </summary>
        [EnumMember]
        IdentityProviderGroup
    }

    /// <summary>
    /// Its value is the inverted "Prevent..." key. A license that sets it turns the feature off,
    /// while CorporateFeature.AddToFederatedHierarchy holds the positive key.
    /// </summary>
    public static class LegacyCorporateFeature
    {
        /// <summary>
        /// Not used anymore, since Add to federated hierarchy feature is default on.
        /// </summary>
        public const string AddToFederatedHierarchy = @"PreventAddToFederatedHierarchy";
    }

    /// <summary>
    /// Permission names for Matrix. Create is the right to send video, not to create an object.
    /// </summary>
    public static class MatrixSecurityAction
    {
        /// <summary>
        /// Read access to Matrix.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Delete Matrix content.
        /// </summary>
        public const string Delete = @"DELETE";
        /// <summary>
        /// Send video to Matrix.
        /// </summary>
        public const string Create = @"CREATE_MATRIX";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
    }
}
#pragma warning restore
