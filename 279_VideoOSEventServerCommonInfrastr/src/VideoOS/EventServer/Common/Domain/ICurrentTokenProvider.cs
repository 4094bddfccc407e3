namespace VideoOS.EventServer.Common.Domain
{
    using VideoOS.Platform;
    
    /// <summary>
    /// Interface for token provider of VMS specific tokens. Such tokens are not part of EventServices external token provider(s).
    /// </summary>
    public interface ICurrentTokenProvider
    {
        /// <summary>
        /// Get the current VMS token for server with serverId. Such tokens are not part of EventServices external token provider(s).
        /// </summary>
        string GetCurrentToken(ServerId serverId);
    }
}
