namespace VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions
{
    /// <summary>
    /// Instant is 0 and is therefore the default value. Delayed lets the event server refresh its
    /// own state before reconnecting.
    /// </summary>
    public enum RetryType
    {
        /// <summary>
        /// Retry instantly. For NoCommDataCenter for example, wait a bit for metadata, config...
        /// </summary>
        Instant,

        /// <summary>
        /// We just connected to a long time unreachable server. This server might have a key, but
        /// configuration might not. Let the event server refresh it's own state before trying to
        /// connect to the server again. The server *might* have become online recently.
        /// </summary>
        Delayed,

        // The alarms infrastructure's (029) names: a retry at once after its commands are rebuilt or a deadlock.
        Immediate = Instant,
        Reparse = Instant
    }
}
