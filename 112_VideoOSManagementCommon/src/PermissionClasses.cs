namespace VideoOS.Management.Common
{
    /// <summary>
    /// Collection of constant which name is permission classes
    /// </summary>
    public static class PermissionClasses
    {
        /// <summary>
        /// Gets the application class
        /// </summary>
        public static readonly string Application = "APPLICATION";

        /// <summary>
        /// Gets the user defined event class
        /// </summary>
        public static readonly string UserDefinedEvent = "USER_DEFINED_EVENT";

        /// <summary>
        /// Gets the device class
        /// </summary>
        public static readonly string Device = "DEVICE";
    }
}
