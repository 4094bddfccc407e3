namespace VideoOS.Recorder
{
    /// <summary>
    /// State of the connection to the server
    /// </summary>
    public enum ServerConnectionState
    {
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
