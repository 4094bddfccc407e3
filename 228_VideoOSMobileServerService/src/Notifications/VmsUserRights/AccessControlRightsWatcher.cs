/*
 * Reports access-control rights for a user identity as a bit mask: the 32768 bit is set only when
 * the user holds both the GENERIC_NOTIFY and GENERIC_READ permissions of the access control
 * plugin, otherwise the result is 0.
 */
using VideoOS.Mobile.Server.Service.Permissions;

namespace VideoOS.Mobile.Server.Service.Notifications.VmsUserRights
{
    class AccessControlRightsWatcher : IVmsUserRightsWatcher
    { 
        private bool HasPermission(string sId, string permissionName)
        {
            return VMSPermissions.CheckPermission(VMSPermissions.AccessControlPluginDefinitionId, permissionName, sId);
        }

        public uint Check(string sId)
        {
            var userRights = 0u;
            if (HasPermission(sId, "GENERIC_NOTIFY")
                && HasPermission(sId, "GENERIC_READ"))
            {
                userRights |= 32768u;
            }
            return userRights;
        }
    }
}
