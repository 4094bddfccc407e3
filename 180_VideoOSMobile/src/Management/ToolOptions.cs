/*
 * Reads management-server tool options from the master site's ToolOptionFolder and picks one by
 * id. Each Get…Options method asks GetById for the option whose Path contains that id. If the
 * lookup throws, because there is no match, more than one match or a server error, the method logs
 * the message and returns a default object built for the configuration's server FQID from the
 * constants below. A new ManagementServer is created on every call; nothing is cached here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.RestApi.ConfigApiRelated;

namespace VideoOS.Mobile.Management
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    internal static class ToolOptions
    {
        // Bookmark
        private const string DefaultBookmarkIdPrefix = "no.";
        /// <summary>
        /// These defaults are used only when the lookup throws.
        /// </summary>
        private const int DefaultBookmarkPreTime = 3;
        private const int DefaultBookmarkPostTime = 30;

        // Recording server
        private const int DefaultPausePatrollingTimeoutSec = 600;
        private const int DefaultPtzManualSessionTimeoutSec = 15;
        private const int DefaultPtzReservedSessionTimeoutSec = 3600;
        private const string DefaultDeviceErrorTimeoutSec = "0";

        // Server Log
        private const int DefaultAuditDaysToKeep = 30;
        private const int DefaultAuditPlaybackSequenceLogLength = 60;
        private const int DefaultAuditRecordsSeenBeforeLogging = 5;
        private const bool DefaultAuditUserAccessLogging = false;
        private const int DefaultRuleDaysToKeep = 30;
        private const bool DefaultRuleLogEnabled = true;
        private const int DefaultSystemDaysToKeep = 30;
        private const string DefaultSystemLogLevel = "3";

        // Privacy
        private const bool DefaultCollectUsageData = false;

        /// <summary>
        /// The option list comes from the master site provided by EnvironmentManager.
        /// </summary>
        public static ICollection<IConfigurationItem> GetOptions()
        {
            var managementServer = new VideoOS.Platform.ConfigurationItems.ManagementServer(EnvironmentManager.Instance.MasterSite);

            return managementServer.ToolOptionFolder.ToolOptions;
        }

        public static ToolOptionBookmark GetBookmarkOptions()
        {
            try
            {
                // If the matched item is of another type, the as cast returns null and that null
                // is returned instead of the defaults.
                return GetById(ToolOptionIds.BookmarkToolOptionId) as ToolOptionBookmark;
            }
            catch (Exception ex)
            {
                Log.Error("ToolOptions.GetBookmarkOptions", ex.Message);
            }

            // If it's not there, then return defaults object
            return new ToolOptionBookmark(VideoOS.Platform.Configuration.Instance.ServerFQID)
            {
                BookmarkIdPrefix = DefaultBookmarkIdPrefix,
                BookmarkPreTime = DefaultBookmarkPreTime,
                BookmarkPostTime = DefaultBookmarkPostTime
            };
        }

        public static ToolOptionRecordingServer GetRecordingServerOptions()
        {
            try
            {
                // This follows the same lookup, cast and fallback as GetBookmarkOptions.
                return GetById(ToolOptionIds.RecordingServerToolOptionId) as ToolOptionRecordingServer;
            }
            catch (Exception ex)
            {
                Log.Error("ToolOptions.GetRecordingServerOptions", ex.Message);
            }

            // If it's not there, then return defaults object
            return new ToolOptionRecordingServer(VideoOS.Platform.Configuration.Instance.ServerFQID)
            {
                PausePatrollingTimeoutSec = DefaultPausePatrollingTimeoutSec,
                PtzManualSessionTimeoutSec = DefaultPtzManualSessionTimeoutSec,
                PtzReservedSessionTimeoutSec = DefaultPtzReservedSessionTimeoutSec,
                DeviceErrorTimeoutSec = DefaultDeviceErrorTimeoutSec
            };
        }

        public static ToolOptionServerLog GetServerLogOptions()
        {
            try
            {
                // A lookup failure here falls back to a default object that sets every server-log
                // field from the constants above.
                return GetById(ToolOptionIds.ServerLogToolOptionId) as ToolOptionServerLog;
            }
            catch (Exception ex)
            {
                Log.Error("ToolOptions.GetServerLogOptions", ex.Message);
            }

            // If it's not there, then return defaults object
            return new ToolOptionServerLog(VideoOS.Platform.Configuration.Instance.ServerFQID)
            {
                AuditDaysToKeep = DefaultAuditDaysToKeep,
                AuditPlaybackSequenceLogLength = DefaultAuditPlaybackSequenceLogLength,
                AuditRecordsSeenBeforeLogging = DefaultAuditRecordsSeenBeforeLogging,
                AuditUserAccessLogging = DefaultAuditUserAccessLogging,
                RuleDaysToKeep = DefaultRuleDaysToKeep,
                RuleLogEnabled = DefaultRuleLogEnabled,
                SystemDaysToKeep = DefaultSystemDaysToKeep,
                SystemLogLevel = DefaultSystemLogLevel
            };
        }

        private static IConfigurationItem GetById(Guid guid)
        {
            // The match is a case-insensitive substring test on the id's hyphenated text form.
            // Single throws when zero or several paths match, and the callers turn that into
            // defaults.
            return GetOptions().Single(o => o.Path.IndexOf(guid.ToString(), StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public static ToolOptionPrivacySetting GetPrivacySettingOptions()
        {
            try
            {
                // This follows the same pattern; on failure, usage-data collection defaults to
                // off.
                return GetById(ToolOptionIds.PrivacySettingsToolOptionId) as ToolOptionPrivacySetting;
            }
            catch (Exception ex)
            {
                Log.Error("ToolOptionPrivacySetting.GetPrivacySettingOptions", ex.Message);
            }

            // If it's not there, then return defaults object
            return new ToolOptionPrivacySetting(VideoOS.Platform.Configuration.Instance.ServerFQID)
            {
                CollectUsageDataEnabled = DefaultCollectUsageData
            };
        }
    }
}
