using System;
using System.Diagnostics;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The objects that the whole web application shares: the runtime host (request contexts and
    /// services), the licence feature cache, the site manager, the service channel timers and the event log.
    /// </summary>
    internal static class GeminiApplicationCore
    {
        private static readonly GeminiEventLog s_eventLog = new GeminiEventLog("Management Server", typeof(GeminiApplicationCore).Assembly);
        private static readonly Lazy<SiteManager> s_siteManager = new Lazy<SiteManager>(() => new SiteManager());
        private static readonly Lazy<ClientProfileSpecificationCacheManager> s_clientProfileSpecificationCacheManager = new Lazy<ClientProfileSpecificationCacheManager>(() => new ClientProfileSpecificationCacheManager());
        private static readonly ServiceChannelTimers s_serviceChannelTimers = new ServiceChannelTimers();

        public static GeminiApplicationHost RuntimeServiceHost { get; } = new GeminiApplicationHost();

        public static FeatureCacheManager FeatureCacheManager { get; } = new FeatureCacheManager();

        public static RetentionTimeRule RetentionTimeRule { get; } = new RetentionTimeRule();

        public static SiteManager SiteManager
        {
            get { return s_siteManager.Value; }
        }

        public static IClientProfileSpecificationCacheManager ClientProfileSpecificationCacheManager
        {
            get { return s_clientProfileSpecificationCacheManager.Value; }
        }

        /// <summary>
        /// True only while the server's module tests run it; site synchronisation stays off then.
        /// </summary>
        public static bool IsExecutingModuleTest { get; internal set; }

        public static Version ServerVersion()
        {
            return typeof(GeminiApplicationCore).Assembly.GetName().Version;
        }

        public static void LogException(string message, Exception ex)
        {
            s_eventLog.LogException(null, message, ex);
        }

        public static void LogException(IGeminiRequestContext requestContext, string message, Exception ex)
        {
            s_eventLog.LogException(requestContext, message, ex);
        }

        public static void LogException(IGeminiRequestContext requestContext, string message, Exception ex, int eventId, EventLogEntryType level)
        {
            s_eventLog.LogException(requestContext, message, ex, eventId, level);
        }

        /// <summary>
        /// Starts the application's periodic work: the service channel hub's session and message cleanup.
        /// </summary>
        internal static void Start()
        {
            s_serviceChannelTimers.Initialize();
        }

        internal static void Stop()
        {
            s_serviceChannelTimers.Dispose();
            if (s_siteManager.IsValueCreated)
                s_siteManager.Value.Dispose();
            RuntimeServiceHost.Dispose();
        }
    }
}
