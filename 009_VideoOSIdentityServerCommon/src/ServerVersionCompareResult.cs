namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// The result of comparing the server's version with the client's version.
    /// </summary>
    public enum ServerVersionCompareResult
    {
        /// <summary>
        /// No knowledge about the server compatibility
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Newer than client
        /// </summary>
        NewerThanClient,

        /// <summary>
        /// Same as client
        /// </summary>
        EqualToClient,

        /// <summary>
        /// Older than client
        /// </summary>
        OlderThanClient
    }
}
