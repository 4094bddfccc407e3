namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a Recording Server
    /// </summary>
    public enum RecordingServerPermissionSetValue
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
        /// AddHardware capabilities.
        /// </summary>
        AddHardware,
        /// <summary>
        /// CreateStorage capabilities.
        /// </summary>
        CreateStorage,
        /// <summary>
        /// CreateArchive capabilities.
        /// </summary>
        CreateArchive
    }
}
