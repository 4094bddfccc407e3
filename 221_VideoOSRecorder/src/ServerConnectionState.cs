namespace VideoOS.Recorder
{
    /// <summary>
    /// State of the connection to the server
    /// </summary>
    public enum ServerConnectionState
    {
        /// <summary>
        /// No connection tried yet (the state a connection manager starts in)
        /// </summary>
        NoAttempt,

        /// <summary>
        /// Not connected
        /// </summary>
        Disconnected,

        /// <summary>
        /// Connected
        /// </summary>
        Connected,

        /// <summary>
        /// Trying to connect again
        /// </summary>
        Reconnecting
    }
}
