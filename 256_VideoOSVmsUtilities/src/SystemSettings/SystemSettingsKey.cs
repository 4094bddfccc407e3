/*
 * Collects the string keys under which the system settings are stored, as compile-time constants.
 */
namespace VideoOS.Vms.Utilities.SystemSettings
{
    /// <summary>
    /// The names under which the system settings are stored (the names of <see cref="SettingList"/>; the
    /// management server (082) reads and writes them by these names, LogSystemEnabled among its own settings).
    /// </summary>
    public static class SystemSettingsKey
    {
        /// <summary>
        /// Each value equals its constant's name, so renaming a constant without changing its
        /// string keeps the stored key. Because const values are copied into calling assemblies
        /// when they compile, changing a string needs those assemblies rebuilt.
        /// </summary>
        public const string AVICodec = "AVICodec";
        public const string BookmarkIdPrefix = "BookmarkIdPrefix";
        public const string BookmarkPostTime = "BookmarkPostTime";
        public const string BookmarkPreTime = "BookmarkPreTime";
        public const string CollectTelemetryEnabled = "CollectTelemetryEnabled";
        public const string CollectUsageDataEnabled = "CollectUsageDataEnabled";
        public const string DeviceErrorTimeoutSec = "DeviceErrorTimeoutSec";
        public const string LocalIPRanges = "LocalIPRanges";
        public const string LogAuditEnableUserAccessLogging = "LogAuditEnableUserAccessLogging";
        public const string LogAuditEnabled = "LogAuditEnabled";
        public const string LogAuditPlaybackFramesBeforeLogging = "LogAuditPlaybackFramesBeforeLogging";
        public const string LogAuditPlaybackWindowSizeInSec = "LogAuditPlaybackWindowSizeInSec";
        public const string LogRuleEnabled = "LogRuleEnabled";
        public const string LogSystemEnabled = "LogSystemEnabled";
        public const string LogSystemLevel = "LogSystemLevel";
        public const string PausePatrollingTimeoutSec = "PausePatrollingTimeoutSec";
        public const string PtzManualSessionTimeoutSec = "PtzManualSessionTimeoutSec";
        public const string PtzReservedSessionTimeoutSec = "PtzReservedSessionTimeoutSec";
        public const string PtzUseDefaultPresetAsPtzHome = "PtzUseDefaultPresetAsPtzHome";
        public const string ServerRecorderIPv6Comm = "ServerRecorderIPv6Comm";
        public const string SmtpLogOn = "SmtpLogOn";
        /// <summary>
        /// Like every other entry here, this constant holds only the setting's name, never its
        /// value.
        /// </summary>
        public const string SmtpPassword = "SmtpPassword";
        public const string SmtpPort = "SmtpPort";
        public const string SmtpSender = "SmtpSender";
        public const string SmtpServer = "SmtpServer";
        public const string SmtpUseSsl = "SmtpUseSsl";
        public const string SmtpUserName = "SmtpUserName";
    }
}
