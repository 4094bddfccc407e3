namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Server response status
    /// </summary>
    public enum ServerResponseStatus
    {
        /// <summary>
        /// The default value
        /// </summary>
        Unassigned,

        /// <summary>
        /// When response is ready
        /// </summary>
        ResponseReady,

        /// <summary>
        /// When the server is too busy
        /// </summary>
        ServerTooBusy
    }
}
