/*
 * Installs logging into global hooks, filling only slots that are still unset, so repeat calls
 * keep existing clients; MultiUserEnvironment and MultiEnvironment each get their own factory
 * instance.
 */
using System;

namespace VideoOS.Platform.SDK.Log
{
    /// <summary>
    /// Important Initialization Thing
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Setup the environment - call this before anything else
        /// </summary>
        public static void Initialize()
        {
            // An already-initialized client is kept, not replaced.
            if (!Platform.Log.LogClient.Instance.Initialized)
            {
                Platform.Log.LogClient.Instance = new VideoOS.Platform.Common.Logging.LogClient();
            }
            // A factory set earlier is left in place.
            if (MultiUserEnvironment.LogClientFactory == null)
            {
                MultiUserEnvironment.LogClientFactory = new LogClientFactory();
            }
            if (MultiEnvironment.LogClientFactory == null)
            {
                MultiEnvironment.LogClientFactory = new LogClientFactory();
            }
        }
    }

    internal class LogClientFactory : ILogClientFactory
    {
        /// <summary>
        /// Builds a fresh client on each call, bound to the given user context; nothing is cached.
        /// </summary>
        public Platform.Log.LogClient GetLogByContext(Platform.UserContext userContext)
        {
            return new VideoOS.Platform.Common.Logging.LogClient(userContext);
        }
    };
}
