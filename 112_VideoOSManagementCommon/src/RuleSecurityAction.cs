namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="RuleConfiguration"/>.
    /// </summary>
    public static class RuleSecurityAction
    {
        /// <summary>
        /// Creating a rule uses a type-specific action name rather than a generic create value.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Delete = "DELETE";
        public const string Create = "CREATE_RULE";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
