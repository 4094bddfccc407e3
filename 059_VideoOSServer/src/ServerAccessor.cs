using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Provides general access to helper classes and function calls, available to secondary processes running on top of managed server SDK.
    /// </summary>
    public static class ServerAccessor
    {
        /// <summary>
        /// Gets access to the VMS configuration.
        /// </summary>
        public static IServerConfig ServerConfig => VideoOS.Server.ServerConfig.Instance;

        /// <summary>
        /// Gets server service support and corresponding events for property changes.
        /// </summary>
        public static IServerServiceSupport Instance => Server.Instance;
    }
}
