namespace VideoOS.Platform.EventsAndState
{
    /// <summary>
    /// The connection state for <see cref="IEventsAndStateSession"/>.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// The manager is connecting.
        /// </summary>
        Connecting,

        /// <summary>
        /// The manager is connected to the server and is currently online.
        /// </summary>
        Online,

        /// <summary>
        /// The session is currently delayed and has not received a heart-beat in a while.
        /// </summary>
        Delayed,

        /// <summary>
        /// The manager is currently offline.
        /// </summary>
        Offline,

        /// <summary>
        /// The connection has been halted because of a configuration change.
        /// </summary>
        Halted,

        /// <summary>
        /// The session is connected and its session on the server is active.
        /// </summary>
        Connected,

        /// <summary>
        /// The connection was lost and the session is connecting again.
        /// </summary>
        Reconnecting,

        /// <summary>
        /// The session is closed, or its session on the server was lost.
        /// </summary>
        Closed,

        /// <summary>
        /// The session gave up after an error it cannot recover from.
        /// </summary>
        Error
    }
}
