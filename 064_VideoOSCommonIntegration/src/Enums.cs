using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Condition used when filtering log entries
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum LogFilterCondition
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Equal = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThanOrEqual = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThanOrEqual = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotEqual = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Like = 6,
    }

    /// <summary>
    /// Log entry field used when filtering
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum LogFilterEntry
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Level = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SourceName = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResourceName = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResourceType = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResourceHost = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventName = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceName = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserName = 7,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditCategory = 8,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditId = 9,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Permission = 10,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Location = 11,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RuleName = 12,
        // The entries whose values the admin client's log filter lists (080) show in their own way;
        // this build's own values (no filter of this version asks for them).
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogEntryId = 13,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventTypeGroup = 14,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeviceType = 15,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        License = 16,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 17,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CollectionArea = 18,
    }

    /// <summary>
    /// Log level
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum LogLevel
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 3,
    }

    /// <summary>
    /// Log query format
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum LogQueryFormat
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PageSize = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DateInterval = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DateEnd = 2,
    }

    /// <summary>
    /// Log type
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum LogType
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuditLog = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemLog = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RuleLog = 2,
    }

    // MailMediaError (the errors when mailing media) stands in MailGenerator.cs.

    /// <summary>
    /// Move direction
    /// </summary>
    public enum MoveDirection
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 3,
        Down = 4,
        LeftUp = 5,
        LeftDown = 6,
        RightUp = 7,
        RightDown = 8,
        ZoomIn = 9,
        ZoomOut = 10,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        Home = 11,
    }

    /// <summary>
    /// Culture lookup option for resources
    /// </summary>
    public enum OemResourceCultureLookupOption
    {
        Exact = 0,
        ExactThenParent = 1,
    }

    /// <summary>
    /// Option type
    /// </summary>
    public enum OptionType
    {
        Unspecified = 0,
        Days = 1,
        Weeks = 2,
        Month = 3,
        Years = 4,
        UserDefined = 5,
        Indefinite = 6,
        // A value the management server (082) reads in a retention option's list: any type and count; this build's own value.
        System = 7,
    }

    /// <summary>
    /// Result of password validation
    /// </summary>
    public enum PasswordValidationResult
    {
        Success = 0,
        NeedsDigits = 1,
        NeedsLowercase = 2,
        NeedsUppercase = 3,
        MissingRequiredCharacter = 4,
        UsesForbiddenCharacter = 5,
    }

    /// <summary>
    /// Requested media data type
    /// </summary>
    public enum RequestMediaDataType
    {
        Media = 0,
        Recording = 1,
        Motion = 2,
        Signature = 3,
        /// <summary>
        /// The older name of Media.
        /// </summary>
        Data = Media,
        /// <summary>
        /// The time stamps (and sequence numbers) of the media.
        /// </summary>
        TimeStamp = 4,
        /// <summary>
        /// The older driver's name of TimeStamp (the recording's sequence numbers).
        /// </summary>
        Sequence = TimeStamp,
        /// <summary>
        /// The older driver's name of Motion.
        /// </summary>
        HasMotion = Motion,
        /// <summary>
        /// The media with its signature (the older driver's request).
        /// </summary>
        DataAndSignature = 5,
        /// <summary>
        /// The NorsaTix driver's name of Signature.
        /// </summary>
        Signatures = Signature,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        Video = 6,
        Metadata = 7,
        Event = 8,
        MotionLevel = 9,
        RecordSeqNo = 10,
        VideoGops = 11,
    }

    /// <summary>
    /// Search criteria for requested media
    /// </summary>
    public enum RequestMediaSearchCriteria
    {
        Nearest = 0,
        Before = 1,
        AtOrBefore = 2,
        After = 3,
        AtOrAfter = 4,
        All = 5,
        PreMotion = 6,
        Motion = 7,
        MotionSpecific = 8,
        MotionLevel = 9,
        /// <summary>
        /// The older name of AtOrAfter (the ICP driver's browser).
        /// </summary>
        DateTimeFallForward = AtOrAfter,
        /// <summary>
        /// The older name of AtOrBefore.
        /// </summary>
        DateTimeFallBackwards = AtOrBefore,
        /// <summary>
        /// The next backup mark of the remote system's recordings.
        /// </summary>
        BackupMark = 10,
        /// <summary>
        /// The start of the next recorded sequence.
        /// </summary>
        Sequence = 11,
        /// <summary>
        /// The next event mark of the remote system's recordings.
        /// </summary>
        EventMark = 12,
        /// <summary>
        /// The older driver's exact time search.
        /// </summary>
        Equal = 13,
        /// <summary>
        /// The older driver's name of AtOrBefore.
        /// </summary>
        LessEqualThan = AtOrBefore,
        /// <summary>
        /// The older driver's name of AtOrAfter.
        /// </summary>
        LargerEqualThan = AtOrAfter,
        /// <summary>
        /// The older driver's name of Nearest.
        /// </summary>
        ClosestTo = Nearest,
        /// <summary>
        /// The toolkit's criteria that the NorsaTix driver passes on: the start or end of the
        /// recorded sequence at the time, a close match, another criterion.
        /// </summary>
        SequenceStart = 14,
        SequenceEnd = 15,
        Close = 16,
        Other = 17,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        ExactMatch = 18,
        ExactOrNearestMatch = 19,
        NearestEarlier = 20,
        NearestLater = 21,
        NearestMatch = 22,
        FirstMediaSampleBefore = 23,
        FirstMediaSampleAfter = 24,
        MediaSample = 25,
        MediaSampleAfter = 26,
        MovedTimeBackward = 27,
        MovedTimeForward = 28,
        Next = 29,
        Previous = 30,
        Last = 31,
        BeginningBefore = 32,
        BeginningBeforeEqual = 33,
        BeginningAfter = 34,
        EndEqualAfter = 35,
        DataBeforeSequenceGeTime = 36,
        DataAfterSequenceGeTime = 37,
        MatchCurrent = 38,
        MatchCurrentOrPrevious = 39,
        MatchCurrentOrNext = 40,
        Undefined = 41,
    }

    /// <summary>
    /// Resource type
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("CalbeviaLogUtil", "1.0.0.0")]
    public enum ResourceType
    {
        Unknown = 0,
        ManagementServer = 1,
        Hardware = 2,
        Camera = 3,
        Microphone = 4,
        Speaker = 5,
        Output = 6,
        Input = 7,
        Rules = 8,
        TimeProfile = 9,
        Roles = 10,
        RecordingServers = 11,
        SmartWall = 12,
        SmartWallMonitor = 13,
        Map = 14,
        Alert = 15,
        UserDefinedEvents = 16,
        Server = 17,
        TimeProfiles = 18,
        SmartWallPreset = 19,
        ClientProfiles = 20,
        FederatedArchitecture = 21,
        Storage = 22,
        GenericEvents = 23,
        RemoteConnectServer = 24,
        RemoteConnectHardware = 25,
        BasicUser = 26,
        SiteInfo = 27,
        Metadata = 28,
        RetentionOptionRoleRelation = 29,
        MarkedData = 30,
        PerformanceCounterRule = 31,
        SystemDashboardConfiguration = 32,
        AudioMessage = 35,
        SaveSearches = 36,
        MetadataSearch = 37,
        IdentityProvider = 38,
        ServiceRegistration = 39,
        MediaRestriction = 40,
        System = 41,
        // Values the management server (059) uses; appended so that the numbers above stay.
        WindowsUser = 42,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        Device = 43,
    }

    /// <summary>
    /// Reason for broken server communication
    /// </summary>
    public enum ServerCommunicationBrokenReason
    {
        ServiceAuthentication = 0,
        LimitedLicense = 1,
        InvalidCertificate = 2,
        EndpointNotFound = 3,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        IdpAuthenticationBroken = 4,
        RecorderAlreadyRegistered = 5,
        RecorderInvalidTokens = 6,
        RecorderNotLicensed = 7,
    }

    /// <summary>
    /// Action performed on a setting
    /// </summary>
    public enum SettingChangedAction
    {
        Added = 1,
        Modified = 2,
        Deleted = 3,
    }

    /// <summary>
    /// How settings are loaded
    /// </summary>
    public enum SettingsLoadMethod
    {
        Reload = 0,
        Update = 1,
        MergeSetting = 2,
        ClearExisting = 3,
        Initial = 4,
        Merge = 5,
        OverwriteAll = 6,
        UpdateOrDelete = 7,
        // Values the management server (059) uses; appended so that the numbers above stay.
        None = 8,
        // Value the administration add-in (080) uses: only the settings already held are updated.
        OnlyExisting = 9,
    }

    /// <summary>
    /// Source type
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCode("CalbeviaLogUtil", "1.0.0.0")]
    public enum SourceType
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        External = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Recorder = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Database = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hardware = 7,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failover = 8,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IdentityProvider = 9,
        // Numbered after the values appended below, as IdentityProvider already has 9.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Role = 19,
        // Values the management server (059) uses; appended so that the numbers above stay.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimeProfile = 10,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Layout = 11,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ArchiveStorage = 12,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ImageServer = 13,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ImageServerPlugin = 14,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MobileServer = 15,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Service = 16,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        User = 17,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DRARIVEL = 18,
    }

    /// <summary>
    /// Subtype
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum Subtype
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disk = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Storage = 4,
        // Values the management server (059) uses; appended so that the numbers above stay.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ViewItem = 5,
    }

    /// <summary>
    /// Days of the week
    /// </summary>
    [Flags]
    public enum WeekDays
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
        WeekDays = 31,
        WeekEnds = 96,
        EveryDay = 127,
    }
}
