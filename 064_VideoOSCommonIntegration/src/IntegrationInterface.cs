using System.CodeDom.Compiler;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Access granted state
    /// </summary>
    [GeneratedCode("ExampleLogUtil", "1.0.0.0")]
    public enum AccessGranted
    {
        /// <summary>
        /// Default access state
        /// </summary>
        Default = 0,
        /// <summary>
        /// Access granted
        /// </summary>
        Granted = 1,
        /// <summary>
        /// Access denied
        /// </summary>
        Denied = 2
    }

    /// <summary>
    /// Audit type
    /// </summary>
    [GeneratedCode("ExampleLogUtil", "1.0.0.0")]
    public enum AuditType
    {
        /// <summary>
        /// Unknown audit type
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Login audit type
        /// </summary>
        Login = 1,
        /// <summary>
        /// Logout audit type
        /// </summary>
        Logout = 2,
        /// <summary>
        /// Resource access audit type
        /// </summary>
        ResourceAccess = 3,
        /// <summary>
        /// Database access audit type
        /// </summary>
        DatabaseAccess = 4,
        /// <summary>
        /// Security audit type
        /// </summary>
        Security = 5,
        /// <summary>
        /// Management audit type
        /// </summary>
        Management = 6,
        /// <summary>
        /// Live video audit type
        /// </summary>
        LiveVideo = 7,
        /// <summary>
        /// Live audio audit type
        /// </summary>
        LiveAudio = 8,
        /// <summary>
        /// PTZ audit type
        /// </summary>
        Ptz = 9,
        /// <summary>
        /// IO and events audit type
        /// </summary>
        IOAndEvents = 10,
        /// <summary>
        /// Export audit type
        /// </summary>
        Export = 11,
        /// <summary>
        /// Alerts audit type
        /// </summary>
        Alerts = 12,
        /// <summary>
        /// Recording sequences audit type
        /// </summary>
        RecordingSequences = 13,
        /// <summary>
        /// Playback video audit type
        /// </summary>
        PlaybackVideo = 14,
        /// <summary>
        /// Smart wall control audit type
        /// </summary>
        SmartWallControl = 15,
        /// <summary>
        /// Map viewing audit type
        /// </summary>
        MapViewing = 16,
        /// <summary>
        /// Playback audio audit type
        /// </summary>
        PlaybackAudio = 17,
        /// <summary>
        /// Bookmark audit type
        /// </summary>
        Bookmark = 18,
        /// <summary>
        /// Live metadata audit type
        /// </summary>
        LiveMetadata = 19,
        /// <summary>
        /// Playback metadata audit type
        /// </summary>
        PlaybackMetadata = 20,
        /// <summary>
        /// Manual recording audit type
        /// </summary>
        ManualRecording = 21,
        /// <summary>
        /// Save searches audit type
        /// </summary>
        SaveSearches = 22,
        /// <summary>
        /// Metadata search audit type
        /// </summary>
        MetadataSearch = 23,
        // Values the management server (059) uses; appended so that the numbers above stay.
        Changed = 24,
        ContinuesOperation = 25,
        GeneralUse = 26,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        AccessedCameraRecordings = 27,
        Browsing = 28,
        DataAccessed = 29,
        DeviceOutput = 30,
        EventBased = 31,
        ListenToLive = 32,
        LiveViewCamera = 33,
        LiveViewMetadata = 34,
        LiveViewMicrophone = 35,
        MoveDeviceOperation = 36,
        PlaybackMetadataRecordings = 37,
        PlaybackMicrophoneRecordings = 38,
        RelatedTo = 39,
        RetrievedFrom = 40,
        StreamAccess = 41,
        Switch = 42,
        User = 43,
        UserControl = 44,
        UserInitiated = 45,
        ViewedLive = 46,
    }

    /// <summary>
    /// Log category
    /// </summary>
    [GeneratedCode("ExampleLogUtil", "1.0.0.0")]
    public enum Category
    {
        /// <summary>
        /// Unknown category
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Security category
        /// </summary>
        Security = 1,
        /// <summary>
        /// Management category
        /// </summary>
        Management = 2,
        /// <summary>
        /// Live category
        /// </summary>
        Live = 3,
        /// <summary>
        /// Playback category
        /// </summary>
        Playback = 4,
        /// <summary>
        /// PTZ category
        /// </summary>
        Ptz = 5,
        /// <summary>
        /// IO and events category
        /// </summary>
        IOAndEvents = 6,
        /// <summary>
        /// Export category
        /// </summary>
        Export = 7,
        /// <summary>
        /// Smart wall control category
        /// </summary>
        SmartWallControl = 8,
        /// <summary>
        /// Map viewing category
        /// </summary>
        MapViewing = 9,
        /// <summary>
        /// Bookmark category
        /// </summary>
        Bookmark = 10,
        /// <summary>
        /// Manual recording category
        /// </summary>
        ManualRecording = 11,
        /// <summary>
        /// Startup category
        /// </summary>
        Startup = 12,
        /// <summary>
        /// Shutdown category
        /// </summary>
        Shutdown = 13,
        /// <summary>
        /// License category
        /// </summary>
        License = 14,
        /// <summary>
        /// Notification category
        /// </summary>
        Notification = 15,
        /// <summary>
        /// SQL server connectivity category
        /// </summary>
        SqlServerConnectivity = 16,
        /// <summary>
        /// Media storage category
        /// </summary>
        MediaStorage = 17,
        /// <summary>
        /// Edge storage category
        /// </summary>
        EdgeStorage = 18,
        /// <summary>
        /// Failover category
        /// </summary>
        Failover = 19,
        /// <summary>
        /// Recorder communication and management category
        /// </summary>
        RecorderCommunicationAndManagement = 20,
        /// <summary>
        /// Hardware and devices category
        /// </summary>
        HardwareAndDevices = 21,
        /// <summary>
        /// External components category
        /// </summary>
        ExternalComponents = 22,
        /// <summary>
        /// Plugins category
        /// </summary>
        Plugins = 23,
        /// <summary>
        /// Webserver category
        /// </summary>
        Webserver = 24,
        /// <summary>
        /// Save searches category
        /// </summary>
        SaveSearches = 25,
        /// <summary>
        /// Metadata search category
        /// </summary>
        MetadataSearch = 26,
        /// <summary>
        /// External identity provider category
        /// </summary>
        ExternalIDP = 27
    }

    /// <summary>
    /// Enhanced key usage of a certificate
    /// </summary>
    public enum EnhancedKeyUsage
    {
        /// <summary>
        /// Client authentication
        /// </summary>
        ClientAuthentication = 0,
        /// <summary>
        /// Server authentication
        /// </summary>
        ServerAuthentication = 1
    }

    /// <summary>
    /// Function checking whether a file exists
    /// </summary>
    public delegate bool FileExistsFunction();

    /// <summary>
    /// Function uploading a file
    /// </summary>
    public delegate bool FileUploadFunction();

    /// <summary>
    /// Relative interval of a frequency
    /// </summary>
    public enum FrequencyRelativeInterval
    {
        /// <summary>
        /// Unknown interval
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// First interval
        /// </summary>
        First = 1,
        /// <summary>
        /// Second interval
        /// </summary>
        Second = 2,
        /// <summary>
        /// Third interval
        /// </summary>
        Third = 3,
        /// <summary>
        /// Fourth interval
        /// </summary>
        Fourth = 4,
        /// <summary>
        /// Last interval
        /// </summary>
        Last = 5
    }

    /// <summary>
    /// Sub day type of a frequency
    /// </summary>
    public enum FrequencySubDayType
    {
        /// <summary>
        /// Unknown sub day type
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Once a day
        /// </summary>
        Once = 1,
        /// <summary>
        /// Every hour
        /// </summary>
        Hour = 2
    }

    /// <summary>
    /// Frequency type
    /// </summary>
    public enum FrequencyType
    {
        /// <summary>
        /// Unknown frequency
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Daily frequency
        /// </summary>
        Daily = 1,
        /// <summary>
        /// Weekly frequency
        /// </summary>
        Weekly = 2,
        /// <summary>
        /// Monthly frequency
        /// </summary>
        Monthly = 3,
        /// <summary>
        /// Monthly relative frequency
        /// </summary>
        MonthlyRelative = 4
    }

    /// <summary>
    /// Global constants
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// Secure port
        /// </summary>
        public const int PortSecure = 443;

        /// <summary>
        /// Unsecure port
        /// </summary>
        public const int PortUnsecure = 80;
    }
}
