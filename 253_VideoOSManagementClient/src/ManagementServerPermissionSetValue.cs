namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a Management Server
    /// </summary>
    public enum ManagementServerPermissionSetValue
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
        /// CreateVideoWall capabilities.
        /// </summary>
        CreateVideoWall,
        /// <summary>
        /// CreateViewGroup capabilities.
        /// </summary>
        CreateViewGroup
    }
}
