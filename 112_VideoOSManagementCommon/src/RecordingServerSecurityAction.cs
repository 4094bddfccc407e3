namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="RecordingServerConfiguration"/>.
    /// </summary>
    public static class RecordingServerSecurityAction
    {
        /// <summary>
        /// Hardware and storage administration are separate actions from generic write on the same
        /// server.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Delete = "DELETE";
        public const string AdministrateHardware = "ADMIN_HARDWARE";
        public const string AdministrateStorage = "ADMIN_STORAGE";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
