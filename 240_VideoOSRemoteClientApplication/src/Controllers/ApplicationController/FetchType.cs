namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    /// <summary>
    /// Where a configuration reload takes its data from.
    /// </summary>
    public enum FetchType
    {
        /// <summary>
        /// Try to fetch the configuration from the server. If not possible, the last value sent from server will be used instead.
        /// </summary>
        CacheIfPossible,

        /// <summary>
        /// Try only fetch the configuration from the server.
        /// </summary>
        OnlyServer,

        /// <summary>
        /// Try only using the cached value sent from the server.
        /// </summary>
        OnlyCache
    }
}
