namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="SmartWallConfiguration"/>.
    /// </summary>
    public static class SmartWallSecurityAction
    {
        /// <summary>
        /// Playback is granted per wall alongside Operate, so reviewing recordings on a wall needs
        /// its own right.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Delete = "DELETE";
        public const string Operate = "OPERATE";
        public const string Create = "CREATE_SMARTWALL";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
        public const string Playback = "PLAYBACK";
    }
}
