namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Messages exchanged between servers for failover; the inline comments group them into replies
    /// and commands.
    /// </summary>
    public enum FailoverMessage
    {
       // Not a message
       UNASSIGNED,
       // Replies
       ALIVE_MESSAGE,
       OK_MESSAGE,
       STARTING_MESSAGE,
       // Commands
       DISCONNECTFROMSERVER_MESSAGE,
       CONNECTTOSERVER_MESSAGE,
       FAILOVER_STARTED,
       FAILOVER_ACTIVATE_HOTSTANDBY,
       FAILOVER_QUERY_HOTSTANDBY,
       /// <summary>
       /// INVALID and NO_REPLY are outcomes produced locally, not messages a peer sends.
       /// </summary>
       INVALID,
       NO_REPLY,
       SSL_HANDSHAKE_ERROR_ALERT,
       AUTHORIZATION_ERROR_ALERT
    }
}
