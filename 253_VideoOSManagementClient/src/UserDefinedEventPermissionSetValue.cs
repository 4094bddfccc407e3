namespace VideoOS.Management.Client
{
    /// <summary>
    /// Determine what can a user do on a User Defined Event
    /// </summary>
    public enum UserDefinedEventPermissionSetValue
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
        /// Trigger capabilities.
        /// </summary>
        Trigger
    }
}
