/*
 * On start, reads the DisablePermissionAuditLogs app setting, keeps it for
 * GetDisablePermissionLogsSetting, and writes the same value back as a system setting through a
 * management server component. Stopping does nothing.
 */
using VideoOS.Management.Server.ApplicationServices;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// VMS server service implementation of IPermissionAuditLogService.
    /// </summary>
    internal sealed class PermissionAuditLogService : IPermissionAuditLogService, IGeminiServerService
    {
        private bool _disablePermissionLogs;

        /// <summary>
        /// Stays false until StartService has run.
        /// </summary>
        public bool GetDisablePermissionLogsSetting => _disablePermissionLogs;

        /// <summary>
        /// bool.Parse accepts only "true" or "false", ignoring case, so any other configured text
        /// throws FormatException and the start fails.
        /// </summary>
        public void StartService(IGeminiRequestContext systemRequestContext)
        {
            // set the initial value using the config setting
            _disablePermissionLogs = bool.Parse(Config.Instance.GetAppSetting("DisablePermissionAuditLogs", "false"));

            using (IManagementServerComponent component = systemRequestContext.CreateManagementServerComponent())
            {
                component.SetSystemSetting("DisablePermissionAuditLogs", _disablePermissionLogs.ToString());
            }
        }

        public void StopService(IGeminiRequestContext systemRequestContext)
        {
        }
    }
}
