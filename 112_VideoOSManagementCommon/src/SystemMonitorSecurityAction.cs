namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="SystemMonitorConfiguration"/>.
    /// </summary>
    public static class SystemMonitorSecurityAction
    {
        /// <summary>
        /// System monitor exposes only generic read and write actions.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
    }
}
