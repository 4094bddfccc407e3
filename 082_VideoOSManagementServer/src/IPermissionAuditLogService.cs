namespace VideoOS.Management.Server
{
    /// <summary>
    /// Service providing settings for the permission audit log
    /// </summary>
    internal interface IPermissionAuditLogService
    {
        /// <summary>
        /// Indicates whether permission logs are disabled
        /// </summary>
        bool GetDisablePermissionLogsSetting { get; }
    }
}
