namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on Reports
    /// </summary>
    public enum ReportPermissionSetValue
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
        /// Execute capabilities.
        /// </summary>
        Execute
    }
}
