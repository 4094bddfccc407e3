namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a Server Group
    /// </summary>
    public enum ServerGroupPermissionSetValue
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
        /// Delete capabilities.
        /// </summary>
        Delete,
        /// <summary>
        /// Create child object capabilities.
        /// </summary>
        CreateChildren
    }
}
