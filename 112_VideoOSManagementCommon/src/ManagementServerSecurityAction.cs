#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Permission names for the management server. Beyond the generic set it adds site-wide rights
    /// such as reports, backup and user authorization.
    /// </summary>
    public static class ManagementServerSecurityAction
    {
        /// <summary>
        /// Ability to see the object.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Ability to change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
        /// <summary>
        /// Ability to invoke Status API functions.
        /// </summary>
        public const string StatusApi = @"STATUS_API";
        /// <summary>
        /// Right to run configuration reports. The value differs from the member name.
        /// </summary>
        public const string Report = @"EXEC_CONFIG_REPORT";
        public const string AdministrateFederatedSiteHierarchy = @"ADMIN_FEDERATED_HIERARCHY";
        public const string BackupConfiguration = @"BACKUP_CONFIGURATION";
        public const string AuthorizeUser = @"AUTHORIZE_USER";
        public const string Connect = @"CONNECT";
    }
}
#pragma warning restore
