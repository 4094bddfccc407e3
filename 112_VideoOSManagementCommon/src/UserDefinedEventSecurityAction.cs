namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="UserDefinedEventConfiguration"/>.
    /// </summary>
    public static class UserDefinedEventSecurityAction
    {
        /// <summary>
        /// Trigger is a distinct right from Edit, letting a role fire the event without changing
        /// it.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Delete = "DELETE";
        public const string Trigger = "TRIGGER";
        public const string Create = "CREATE_USER_DEFINED_EVENT";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
