namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Security Action values for <see cref="ViewGroupConfiguration"/>.
    /// </summary>
    public static class ViewGroupSecurityAction
    {
        /// <summary>
        /// Operate is separate from Edit, allowing use of views without changing them.
        /// </summary>
        public const string Read = "GENERIC_READ";
        public const string Edit = "GENERIC_WRITE";
        public const string Delete = "DELETE";
        public const string Operate = "OPERATE";
        public const string Create = "CREATE_VIEWGROUP";
        public const string AdministrateSecurity = "ADMIN_SECURITY";
    }
}
