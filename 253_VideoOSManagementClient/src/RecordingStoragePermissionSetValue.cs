namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a Recording Storage
    /// </summary>
    public enum RecordingStoragePermissionSetValue
    {
        /// <summary>
        /// Read capabilities.
        /// </summary>
        Read,
        /// <summary>
        /// Write capabilities.
        /// </summary>
        Write,
        /// <summary>
        /// Truncate capabilities.
        /// </summary>
        Truncate
    }
}
