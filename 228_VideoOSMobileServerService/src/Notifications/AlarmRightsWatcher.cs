using VideoOS.Mobile.Server.Service.Permissions;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// The alarm rights of a user: receiving alarm notifications (the alarm plug-in's notify
    /// permission) and viewing alarms (its read permission).
    /// </summary>
    class AlarmRightsWatcher : IVmsUserRightsWatcher
    {
        private bool HasPermission(string sId, string permissionName)
        {
            return VMSPermissions.CheckPermission(VMSPermissions.AlarmPluginDefinitionId, permissionName, sId);
        }

        public uint Check(string sId)
        {
            var userRights = 0u;
            if (HasPermission(sId, "GENERIC_NOTIFY"))
            {
                userRights |= (uint)DeviceConfigEnum.VmsUserCanReceiveAlarmNotifications;
            }
            if (HasPermission(sId, "GENERIC_READ"))
            {
                userRights |= (uint)DeviceConfigEnum.VmsUserCanViewAlarms;
            }
            return userRights;
        }
    }
}
