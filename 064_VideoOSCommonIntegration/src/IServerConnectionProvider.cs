namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides client connection status for clients connecting to a server.
    /// </summary>
    public interface IServerConnectionProvider
    {
        /// <summary>
        /// Determines whether the client is online.
        /// </summary>
        bool IsOnline { get; }
    }
}
