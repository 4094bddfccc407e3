using VideoOS.Mobile.Management;
using VideoOS.Mobile.Server.Service.Permissions;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// The notification right of a user: the mobile plug-in's notify permission (GENERIC_NOTIFY on its
    /// namespace, the plug-in's id, as the alarm and access control plug-ins grant theirs).
    /// </summary>
    class NotificationRightsWatcher : IVmsUserRightsWatcher
    {
        public uint Check(string sId)
        {
            return VMSPermissions.CheckPermission(Definitions.MobilePluginId, "GENERIC_NOTIFY", sId)
                ? (uint)DeviceConfigEnum.VmsUserCanReceiveNotifications
                : 0u;
        }
    }
}
