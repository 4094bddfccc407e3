using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Mobile.ManagementServer
{
    /// <summary>
    /// Wrapper class for Management Server Tool options which are not available via PRIBEZO
    /// </summary>
    public class ManagementServerOptions
    {
        /// <summary>
        /// Help constant names
        /// </summary>
        private static class Names
        {
            public const string LogAuditUserAccessLogging = "LogAuditUserAccessLogging";
            public const string LogAuditPlaybackWindowSizeInSec = "LogAuditPlaybackWindowSizeInSec";
            public const string CollectUsageData = "CollectUsageData";
        }

        /// <summary>
        /// Audit privacy settings.
        /// </summary>
        public bool CollectUsageData { get;}
        /// <summary>
        /// Show user access as embedded marker on the playback timeline.
        /// </summary>
        public bool LogAuditUserAccessLogging { get; }
        /// <summary>
        /// Granularity of audit logged information.
        /// </summary>
        public TimeSpan LogAuditPlaybackWindowSize { get;}
        /// <summary>
        /// BookmarkPreTime parameter from Bookmark Option
        /// </summary>
        public TimeSpan BookmarkPreTime { get; }
        /// <summary>
        /// BookmarkPostTime parameter from Bookmark Option
        /// </summary>
        public TimeSpan BookmarkPostTime { get; }

        /// <summary>
        /// Dictionary of all login providers available on Mangement server with authority.
        /// Login provider id (lower case, key) and provider authority (value)
        /// </summary>
        public Dictionary<string, string> LoginProvidersAuthority { get; }
        /// <summary>
        /// Constructor, see <see cref="ManagementService"/> 
        /// </summary>
        internal ManagementServerOptions()
        {
            // These defaults are kept when a call fails completely or returns a null section.
            CollectUsageData = false;
            LogAuditUserAccessLogging = true;
            LogAuditPlaybackWindowSize = TimeSpan.FromMinutes(1);
            BookmarkPreTime = TimeSpan.FromSeconds(3);
            BookmarkPostTime = TimeSpan.FromSeconds(30);
        }

        internal ManagementServerOptions(ToolOptionServerLog logServerOptions, ToolOptionPrivacySetting privacySettingsOptions, ToolOptionBookmark bookmarkOptions,
            ICollection<LoginProvider> loginProviders) : this()
        {
            if (logServerOptions != null)
            {
                // The server value is given in seconds, which replaces the one-minute default.
                LogAuditPlaybackWindowSize = TimeSpan.FromSeconds(logServerOptions.AuditPlaybackSequenceLogLength);
                LogAuditUserAccessLogging = logServerOptions.AuditUserAccessLogging;
            }

            if (privacySettingsOptions != null)
            {
                CollectUsageData = privacySettingsOptions.CollectUsageDataEnabled;
            }

            if (bookmarkOptions != null)
            {
                BookmarkPreTime = TimeSpan.FromSeconds(bookmarkOptions.BookmarkPreTime);
                BookmarkPostTime = TimeSpan.FromSeconds(bookmarkOptions.BookmarkPostTime);
            }

            if (loginProviders != null)
            {
                // Ids are lowercased for case-insensitive lookup. Two providers whose ids differ
                // only by case make ToDictionary throw, and Refresh then falls back to all
                // defaults. When there are no providers, this property stays null.
                LoginProvidersAuthority = loginProviders?.ToDictionary(l => l.Id.ToLower(), l => l.Authority);
            }
        }
    }
}
