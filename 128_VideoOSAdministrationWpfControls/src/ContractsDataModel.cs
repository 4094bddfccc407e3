namespace VideoOS.Administration.WpfControls;

/// <summary>
/// Identifies an icon that must be added to the <see cref="IIconSource"/> provided by
/// that interface.
/// </summary>
public enum IconDefinition
{
    /// <summary>
    /// Values are explicit and have gaps, and they index icons in an icon source, so never
    /// renumber; add new entries with unused numbers.
    /// </summary>
    Sites,
    Recorders = 4,
    Recorder = 5,
    Devices = 6,
    Camera = 7,
    Input = 8,
    Output = 9,
    Rule = 11,
    TimeProfile = 12,
    NotificationProfile = 13,
    Alert = 14,
    User = 16,
    UserGroup = 17,
    Roles = 18,
    EnterpriseServer = 28,
    Hardware = 29,
    ActivateOverlay = 30,
    ErrorOverlay = 31,
    CommunicatingOverlay = 32,
    DisabledOverlay = 33,
    Lock = 34,
    RecordingOverlay = 35,
    StartedOverlay = 36,
    StoppedOverlay = 37,
    RepairDbOverlay = 38,
    FolderClosed = 39,
    FolderOpen = 40,
    Event = 41,
    Plugin = 42,
    Patrolling = 43,
    Preset = 44,
    Transition = 45,
    NetworkConnected1 = 47,
    NetworkDisconnected1 = 48,
    NetworkReceiveData1 = 49,
    ViewGroupVisible = 50,
    ViewGroupNotVisible = 51,
    LogInfo = 52,
    LogWarning = 53,
    LogError = 54,
    EventExternal = 56,
    BuiltIn = 57,
    MatrixVisible = 58,
    MatrixNotVisible = 59,
    NetworkConnected2 = 60,
    NetworkDisconnected2 = 61,
    NetworkReceiveData2 = 62,
    Microphone = 63,
    Speaker = 64,
    FailoverServer = 65,
    FailoverServersGroup = 66,
    FailoverServersGroupAdd = 67,
    FailoverServersGroupEdit = 68,
    FailoverServersGroupRemove = 69,
    EnterpriseServerSecurity = 70,
    Servers = 72,
    ViewerClientApplication = 75,
    VideoWall = 76,
    Monitor = 77,
    ViewLayout1Plus3Wide = 79,
    SmartWallPreset = 102,
    Computer = 103,
    RuleVariable = 104,
    SystemDashboard = 105,
    StorageOverview = 106,
    RecordingStorage = 107,
    RecorderCurrentTasks = 108,
    ArchiveStorage = 109,
    SitesAdd = 110,
    SitesAuthorize = 111,
    SitesAuthorizedNotReady = 112,
    SitesRemove = 113,
    Application = 114,
    ClientProfile = 115,
    SitesTopSite = 116,
    DeviceGroupAdded = 117,
    SitesUnavailable = 118,
    GenericEvents = 119,
    HostingNavigation = 120,
    AxisOneClickNavigation = 121,
    AxisHostingTopNode = 122,
    AxisHostingServer = 123,
    AxisHostedHardware = 124,
    RedOverlay = 125,
    YellowOverlay = 126,
    GreenOverlay = 127,
    CommonAdd = 136,
    CommonEdit = 137,
    CommonRemove = 138,
    BasicUser = 139,
    InterconnectedHardware = 140,
    RefreshHardware = 141,
    FailoverStatusOk = 142,
    FailoverStatusAttention = 143,
    ConfigurableEvent = 144,
    PredefinedExternalEvent = 145,
    PredefinedEvent = 146,
    Metadata = 147,
    TabInfo = 148,
    TabDeviceSettings = 149,
    TabDeviceStreams = 150,
    TabRecord = 151,
    TabCameraPatrolling = 152,
    TabCamera360Lens = 153,
    TabCameraPrivacyMask = 154,
    TabCameraMotionDetection = 155,
    ManagementClientProfile = 156,
    PresetLocked = 157,
    PresetDefault = 158,
    PresetDefaultLocked = 159,
    OtherEvents = 160,
    SystemMonitorThreshold = 161,
    Sound = 162,
    PadlockLocked = 163,
    MetadataSearch = 165,
    BasicUserExternal = 168,
    // The admin client's main window (025) starts its status icon at this one.
    StatusOk = 169,
}

/// <summary>
/// Members are not in size order (KB comes after TB), so do not compare them with &lt; or &gt;.
/// </summary>
public enum UnitType
{
    Bytes,
    MB,
    GB,
    TB,
    KB,
    Fps,
    Percent,
    Second,
    Day,
    Undefined,
}

/// <summary>
/// Undefined is first and is the default value.
/// </summary>
public enum PermissionType
{
    Undefined,
    Read,
    Edit,
    Delete,
}

/// <summary>
/// Defines the types which are rule sources. This is mirrored by the
/// VMS.Management.SAF.RuleSyste.SourceObjectType enum which defines the
/// numerical value of each of these names.
/// </summary>
public enum SourceType
{
    /// <summary>
    /// Recording Server
    /// </summary>
    Server,

    /// <summary>
    /// Camera
    /// </summary>
    Camera,

    /// <summary>
    /// Archive
    /// </summary>
    Storage,

    /// <summary>
    /// Recording server's drive
    /// </summary>
    Disk,
    /// <summary>
    /// Mirrors another enum by name, so names must stay in step with it; Undefined has no
    /// counterpart among the listed sources.
    /// </summary>
    Undefined,
}

/// <summary>
/// Define the threshold levels' name.
/// </summary>
public enum ThresholdLevel
{
    /// <summary>
    /// Critical is zero, so a default ThresholdLevel value is Critical.
    /// </summary>
    Critical,
    Warning,
}
