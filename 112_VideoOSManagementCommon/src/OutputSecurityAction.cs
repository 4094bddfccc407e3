namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="OutputConfiguration"/>.
    /// </summary>
    public static class OutputSecurityAction
    {
        /// <summary>
        /// Outputs carry only generic read and write, activation and security administration; no
        /// recording actions apply.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Activate = "ACTIVATE";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
