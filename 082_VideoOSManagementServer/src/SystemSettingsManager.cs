using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Single lookup from setting name to the manager that validates, converts and guards it; every
    /// public entry point throws SystemSettingNotSupportedException for a name that is not a key
    /// here.
    /// </summary>
    internal static class SystemSettingsManager
    {
        /// <summary>
        /// Keys are matched case-sensitively by the default string comparer, and a duplicate key
        /// would make type initialization throw, so each name must appear once.
        /// </summary>
        private static Dictionary<string, ISystemSettingManager> _settingsDictionary = new Dictionary<string, ISystemSettingManager>{
            {SupportedSystemSettings.ActivationCredentials, new ActivationCredentialsManager()},
            {SupportedSystemSettings.EnableAutomaticActivation,  new EnableAutomaticActivationManager()},
            { SupportedSystemSettings.PrivacyMaskColor, new GenericMinMaxIntegerManager(SupportedSystemSettings.PrivacyMaskColor, int.MinValue, int.MaxValue)},
            {SupportedSystemSettings.LogAuditTimeToKeepLogEntries,new GenericReadonlyStringManager(SupportedSystemSettings.LogAuditTimeToKeepLogEntries)},
            {SupportedSystemSettings.LogRuleTimeToKeepLogEntries,new GenericReadonlyStringManager(SupportedSystemSettings.LogRuleTimeToKeepLogEntries)},
            {SupportedSystemSettings.LogSystemTimeToKeepLogEntries,new GenericReadonlyStringManager(SupportedSystemSettings.LogSystemTimeToKeepLogEntries)},
            {"LicenseRsaKey", new LicenseRsaKeyManager()},
            {SupportedSystemSettings.ServerLanAddress, new GenericUrlManager(SupportedSystemSettings.ServerLanAddress, true) },
            {SupportedSystemSettings.ServerWanAddress, new GenericUrlManager(SupportedSystemSettings.ServerWanAddress, true) },
            {"DashboardHistoryEnabled", new DashboardHistoryEnabledManager()},
            {"DashboardHistorySamplingIntervalSeconds", new DashboardHistorySamplingIntervalSecondsManager()},
            {"PtzManualSessionTimeoutSec", new GenericMinMaxIntegerManager("PtzManualSessionTimeoutSec", 1, 3596400)},
            {"PausePatrollingTimeoutSec", new GenericMinMaxIntegerManager("PausePatrollingTimeoutSec", 1, 3596400)},
            {"PtzReservedSessionTimeoutSec", new GenericMinMaxIntegerManager("PtzReservedSessionTimeoutSec", 1, 3596400)},
            {"PtzUseDefaultPresetAsPtzHome", new GenericBoolManager("PtzUseDefaultPresetAsPtzHome")},
            {"DeviceErrorTimeoutSec", new GenericMinMaxIntegerManager("DeviceErrorTimeoutSec", 0, 300)},
            {"LogSystemLevel", new GenericMinMaxIntegerManager("LogSystemLevel", MinLogLevel, MaxLogLevel )},
            {"LogAuditEnableUserAccessLogging", new GenericBoolManager("LogAuditEnableUserAccessLogging")},
            {"LogAuditPlaybackWindowSizeInSec", new GenericMinMaxIntegerManager("LogAuditPlaybackWindowSizeInSec", AuditPlaybackSequenceLogLengthMin, AuditPlaybackSequenceLogLengthMax)},
            {"LogAuditPlaybackFramesBeforeLogging", new GenericMinMaxIntegerManager("LogAuditPlaybackFramesBeforeLogging", AuditRecordsSeenBeforeLoggingMin, AuditRecordsSeenBeforeLoggingMax)},
            {"LogSystemEnabled",new GenericBoolManager("LogSystemEnabled")},
            {"LogAuditEnabled",new GenericBoolManager("LogAuditEnabled")},
            {"LogRuleEnabled",new GenericBoolManager("LogRuleEnabled")},
            {"BookmarkIdPrefix", new GenericStringManager("BookmarkIdPrefix")},
            {"BookmarkPreTime", new GenericMinMaxIntegerManager("BookmarkPreTime", 0, BookmarkPreTimeMax)},
            {"BookmarkPostTime", new GenericMinMaxIntegerManager("BookmarkPostTime", 0, BookmarkPostTimeMax)},
            {"CollectUsageDataEnabled",new GenericBoolManager("CollectUsageDataEnabled")},
            {"CollectTelemetryEnabled",new GenericBoolManager("CollectTelemetryEnabled")},
            {"SmtpSender",new GenericStringManager("SmtpSender")},
            {"SmtpServer",new GenericStringManager("SmtpServer")},
            {"SmtpPort",new GenericMinMaxIntegerManager("SmtpPort", 1, 65535)},
            {"SmtpUseSsl",new GenericBoolManager("SmtpUseSsl")},
            {"SmtpLogOn",new GenericBoolManager("SmtpLogOn")},
            {"SmtpUserName",new GenericStringManager("SmtpUserName")},
            {"SmtpPassword",new GenericStringManager("SmtpPassword")},
            {"LocalIPRanges", new GenericStringManager("LocalIPRanges")},
            {"ServerRecorderIPv6Comm",new GenericBoolManager("ServerRecorderIPv6Comm")},
            {"RetentionOptions",new GenericStringManager("RetentionOptions")},
            {"AVICodec", new GenericMinMaxIntegerManager("AVICodec", 0, int.MaxValue)},
            {"VLogsUrl", new GenericStringManager("VLogsUrl")}
        };

        /// <summary>
        /// Bounds for LogSystemLevel, applied inclusively by the manager registered above; a value
        /// of 4 is rejected.
        /// </summary>
        internal const int MinLogLevel = 0;
        internal const int MaxLogLevel = 3;

        /// <summary>
        /// Minimum length (in seconds) of log entries created by the Client when starting playback
        /// </summary>
        internal const int AuditPlaybackSequenceLogLengthMin = 30;

        /// <summary>
        /// Maximum length (in seconds) of log entries created by the Client when starting playback
        /// </summary>
        internal const int AuditPlaybackSequenceLogLengthMax = 3600;

        /// <summary>
        /// Minimum amount of frames the user needs to see (in sec) before we add them to the audit log.
        /// Can for instance be used to implement that we do not log xx seconds of frames that the users see after a seek has been performed.
        /// </summary>
        internal const int AuditRecordsSeenBeforeLoggingMin = 0;

        /// <summary>
        /// Maximum amount of frames the user needs to see (in sec) before we add them to the audit log.
        /// </summary>
        internal const int AuditRecordsSeenBeforeLoggingMax = 20;

        /// <summary>
        /// Max allowed bookmark pre time (in seconds).
        /// </summary>
        internal const int BookmarkPreTimeMax = 99;

        /// <summary>
        /// Max allowed bookmark post time (in seconds).
        /// </summary>
        internal const int BookmarkPostTimeMax = 999;

        /// <summary>
        /// Converts a value to a valid DB value
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="name">The name of the setting</param>
        /// <param name="value">The value</param>
        /// <returns>A valid value that can be saved to the database</returns>
        /// <exception cref="System.ArgumentException">Thrown if the setting does not support the specified value</exception>
        public static string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string name, string value)
        {
            // The lookup is checked first so an unknown name surfaces as
            // SystemSettingNotSupportedException rather than KeyNotFoundException from the
            // indexer.
            if (!HasSetting(name))
            {
                throw new SystemSettingNotSupportedException(name);
            }
            return _settingsDictionary[name].ConvertToDatabaseValue(requestContext, value);
        }

        /// <summary>
        /// Converts a value to a valid internal server value that is returned in set-session xml at logon
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="name">The name of the setting</param>
        /// <param name="value">The value</param>
        /// <returns>A valid value that can be returned in set-session</returns>
        /// <exception cref="System.ArgumentException">Thrown if the setting does not support the specified value</exception>
        public static string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string name, string value)
        {
            // Same guard as ConvertToDatabaseValue; the value itself is handled by the registered
            // manager.
            if (!HasSetting(name))
            {
                throw new SystemSettingNotSupportedException(name);
            }
            return _settingsDictionary[name].ConvertToInternalServerValue(requestContext, value);
        }

        /// <summary>
        /// Converts a value to a valid client value that is returned in the config api
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="name">The name of the setting</param>
        /// <param name="value">The value</param>
        /// <returns>A valid client value that can be returned in set-session</returns>
        /// <exception cref="System.ArgumentException">Thrown if the setting does not support the specified value</exception>
        public static string ConvertToClientValue(IGeminiRequestContext requestContext, string name, string value)
        {
            // Same guard; for a bool setting the client sees the stored text unchanged.
            if (!HasSetting(name))
            {
                throw new SystemSettingNotSupportedException(name);
            }
            return _settingsDictionary[name].ConvertToClientValue(requestContext, value);
        }

        /// <summary>
        /// Checks if the specified name has a setting
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if it has a setting, <c>false</c> otherwise.</returns>
        public static bool HasSetting(string name)
        {
            // A null name makes ContainsKey throw ArgumentNullException, so every public method
            // here fails that way on null before reaching its own exception.
            return _settingsDictionary.ContainsKey(name);
        }

        /// <summary>
        /// Checks permission for user
        /// </summary>
        /// <param name="requestContext"></param>
        /// <exception cref="SystemSettingNotSupportedException">Thrown if the setting does not exists</exception>
        /// <returns>Nothing if current session has permissions else an exception</returns>
        public static void CheckSetPermissions(string name, IGeminiRequestContext requestContext)
        {
            // Only the name is checked here; the permission rule comes from the registered
            // manager, such as GENERIC_WRITE for bool settings.
            if (!HasSetting(name))
            {
                throw new SystemSettingNotSupportedException(name);
            }
            _settingsDictionary[name].CheckSetPermission(requestContext);
        }

        /// <summary>
        /// Checks read permission for user
        /// </summary>
        /// <param name="name"></param>
        /// <param name="requestContext"></param>
        /// <exception cref="SystemSettingNotSupportedException">Thrown if the setting does not exists</exception>
        public static void CheckGetPermissions(string name, IGeminiRequestContext requestContext)
        {
            // Mirrors CheckSetPermissions but calls the manager's read check.
            if (!HasSetting(name))
            {
                throw new SystemSettingNotSupportedException(name);
            }
            _settingsDictionary[name].CheckGetPermission(requestContext);
        }
    }
}
