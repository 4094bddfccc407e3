namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Values are the keys the settings are stored and exchanged under, so existing numbers must
    /// never be renumbered or reused; new settings take the next free number.
    /// </summary>
    public enum SettingList
    {
        /// <summary>
        /// Entries 0 to 4 together hold what is needed to send mail through an SMTP server;
        /// SMTPLogon sits beside the username and password it goes with.
        /// </summary>
        SMTPSender = 0,
        SMTPServer = 1,
        SMTPLogon = 2,
        SMTPUsername = 3,
        SMTPPassword = 4,
        AVICodec = 5,
        /// <summary>
        /// Settings prefixed Administration or Administrator apply to the administration side
        /// rather than to clients.
        /// </summary>
        AdministrationLogPageSize = 6,
        AdministratorPreviewFramerate = 7,
        AdministratorPreviewMaxCount = 8,
        AdministratorMotionDetection = 9,
        AdministratorGenerateSearchData = 10,
        AdministratorLiveMulticast = 11,
        DatabaseType = 12,
        /// <summary>
        /// Suffix Sec marks a value in seconds; callers must convert before using it as a TimeSpan
        /// or milliseconds.
        /// </summary>
        PtzManualSessionTimeoutSec = 13,
        PausePatrollingTimeoutSec = 14,
        PtzReservedSessionTimeoutSec = 15,
        DeviceErrorTimeoutSec = 16,
        /// <summary>
        /// The System, Audit and Rule logs each use the same group of settings: enabled, maximum
        /// entries, time to keep, whether levels can be used, and level.
        /// </summary>
        LogSystemTimeToKeepLogEntries = 17,
        LogSystemMaxLogEntries = 18,
        LogSystemCanUseLevels = 19,
        LogSystemLevel = 20,
        LogAuditEnabled = 21,
        LogAuditMaxLogEntries = 22,
        LogAuditTimeToKeepLogEntries = 23,
        LogAuditCanUseLevels = 24,
        LogAuditLevel = 25,
        LogRuleEnabled = 26,
        LogRuleMaxLogEntries = 27,
        LogRuleTimeToKeepLogEntries = 28,
        LogRuleCanUseLevels = 29,
        LogRuleLevel = 30,
        RecentOnlineActivationUserName = 31,
        ServerLanAddress = 32,
        ServerWanAddress = 33,
        LocalIPRanges = 34,
        /// <summary>
        /// Only expresses a preference for IPv6 between Management Server and Recorder; the
        /// existing comment on this line says nothing of any fallback.
        /// </summary>
        ServerRecorderIPv6Comm = 35, //Communication Management<->Recorder prefers IPv6.
        MacAddress = 36,
        /// <summary>
        /// Audit playback settings 37 to 39 continue the LogAudit group, but they were given
        /// numbers after the other audit entries.
        /// </summary>
        LogAuditPlaybackFramesBeforeLogging = 37,
        LogAuditPlaybackWindowSizeInSec = 38,
        LogAuditEnableUserAccessLogging = 39,

        /// <summary>
        /// Bookmark ID prefix
        /// </summary>
        BookmarkIdPrefix = 40,

        /// <summary>
        /// The timespan (in seconds) of a bookmark starts from
        /// </summary>
        BookmarkPreTime = 41,

        /// <summary>
        /// The timespan (in seconds) of a bookmark ends at
        /// </summary>
        BookmarkPostTime = 42,

        /// <summary>
        /// Retention options for individual Client Bookmarks
        /// </summary>
        RetentionOptions = 43,

        /// <summary>
        /// Certificate data for secure connection to mobile server
        /// </summary>
        MediaDBCertificate = 44,

        /// <summary>
        /// UserName for Axis component MediaDB connection to VideoOS.AVHS.Media.exe/AXIS Video Hosting System (if the VMS is used)
        /// </summary>
        AVHSUser = 45,

        /// <summary>
        /// Password for Axis component MediaDB connection to VideoOS.AVHS.Media.exe/AXIS Video Hosting System (if the VMS is used)
        /// </summary>
        AVHSPass = 46,

        /// <summary>
        /// Server addon endpoint definitions for smart clients. Only usable for general purpose information
        /// where the client knows how to interprete the information (i.e not actual access to the addon services)
        /// </summary>
        ServerEndpointDefinitions = 47,

        /// <summary>
        /// Original Management Server Host name configured at install time ( used to determine currect network address based on host name)
        /// </summary>
        ManagementServerHostName = 48,

        /// <summary>
        /// Credentials of Recent Online Activation Request
        /// </summary>
        ActivationCredentials = 49,

        /// <summary>
        /// Enable Or Disable Automatic License Activation
        /// </summary>
        EnableAutomaticActivation = 50,

        /// <summary>
        /// Smart Client Application specific settings
        /// </summary>
        SmartClientSettings = 51,

		/// <summary>
		/// Defines how long a task is kept in server, in minutes
		/// </summary>
		TaskRetentionMinutes = 52,

		/// <summary>
		/// If enabled, we will collect the dashboard history data for the MeltaLio Monitor app.  Disabled by default.
		/// </summary>
		DashboardHistoryEnabled = 53,

		/// <summary>
		/// Defines how often to collect the dashboard history data.  Default 5 seconds.
		/// </summary>
		DashboardHistorySamplingIntervalSeconds = 54,
    }
}
