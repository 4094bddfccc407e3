namespace VideoOS.Event.Server.Communication.Data
{
    /// <summary>
    /// Error codes returned at CC to DL session server API writes across the network
    /// </summary>
    public enum SessionServerErrorType
    {
        /// <summary>
        /// Write succeeded
        /// </summary>
        Success = 0,
        /// <summary>
        /// Write failed due to unspecified error along the call, check log for details
        /// </summary>
        UnspecifiedError = 1,
        /// <summary>
        /// Write failed since Event Server is not connected to the recording server
        /// </summary>
        NotConnected = 2,
        /// <summary>
        /// Write failed since the data was modified
        /// </summary>
        Modified = 3,
    }
}
