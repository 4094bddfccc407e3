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
       AUTHORIZATION_ERROR_ALERT,
       // Commands and reply of the recording server's failover responder (221): is failover
       // mode started, continue it, and which storage banks hold media
       FAILOVER_QUERY_STARTED,
       FAILOVER_STARTED_CONTINUE,
       QUERY_BANKS_WITH_MEDIA,
       BANKS_WITH_MEDIA_MESSAGE
    }
}
