namespace VideoOS.Management.Client
{
    /// <summary>
    /// Types of asynchronous operations supported by the management server
    /// </summary>
    public enum AsyncOperation
    {
        /// <summary>
        /// Truncate a recording storage, removing all archived recordings
        /// </summary>
        TruncateDeviceStorage
    }
}
