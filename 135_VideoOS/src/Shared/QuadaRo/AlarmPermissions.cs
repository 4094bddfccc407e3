using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Shared.QuadaRo
{
    /// <summary>
    /// Proper authorization and permission checking logic for the alarm plugin.
    /// </summary>
    public class AlarmPermissions
    {
        /// <summary>
        /// Identifies the alarm plugin both for the presence check and as the scope of every
        /// permission check.
        /// </summary>
        private static Guid _alarmPluginID = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
        /// <summary>
        /// Read out on every call. Only write and disable depend on this license feature; read does
        /// not.
        /// </summary>
        private static bool IsAlarmFeatureManageEnabled => EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms");

        /// <summary>
        /// Specify whether the user has role permission to view alarms
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public static bool ReadPermissions(ServerId serverId)
        {
            return AlarmPermission("GENERIC_READ", serverId);
        }

        /// <summary>
        /// Specify whether the user has role permission to read the alarms configuration
        /// </summary>
        /// <param name="serverInfo"></param>
        /// <returns></returns>
        public static bool ReadPermissions(IServerInfo serverInfo)
        {
            // A null server info denies instead of throwing.
            return serverInfo != null && ReadPermissions(GetServerID(serverInfo));
        }

        public AlarmPermissions()
        {
        }

        /// <summary>
        /// Specify whether the user has role permission in administrator to manage alarm
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public static bool WritePermissions(ServerId serverId)
        {
            // The license is checked first, so no permission check runs when the feature is off.
            return IsAlarmFeatureManageEnabled && AlarmPermission("GENERIC_WRITE", serverId);
        }

        /// <summary>
        /// Specify whether the user has role permission in administrator to modify alarms
        /// </summary>
        /// <param name="serverInfo"></param>
        /// <returns></returns>
        public static bool WritePermissions(IServerInfo serverInfo)
        {
            return serverInfo != null && WritePermissions(GetServerID(serverInfo));
        }

        /// <summary>
        /// Specify whether the user has role permission in administrator to disable alarms
        /// </summary>
        /// <param name="serverInfo"></param>
        /// <returns></returns>
        public static bool DisablePermission(IServerInfo serverInfo)
        {
            // Denied for null server info or a missing license before any permission check.
            return serverInfo != null && IsAlarmFeatureManageEnabled &&  AlarmPermission("GENERIC_DISABLE", GetServerID(serverInfo));
        }

        /// <summary>
        /// Searches the server and then its Slaves depth first for the given id, and returns null
        /// if nothing matches.
        /// </summary>
        private static ServerId GetServerID(Guid serverID, IServerInfo serverInfo)
        {
            if (serverID == serverInfo.Id)
            {
                return GetServerID(serverInfo);
            }

            foreach (var item in serverInfo.Slaves)
            {
                var ret = GetServerID(serverID, item);
                if (ret != null)
                    return ret;
            }
            return null;
        }

        private static ServerId GetServerID(IServerInfo serverInfo)
        {
            string protocol;
            // Corporate servers use "XPCO" and every other server type uses "XP".
            switch (serverInfo.ServerType)
            {
                case ServerTypes.Corporate:
                    protocol = "XPCO";
                    break;
                default:
                    protocol = "XP";
                    break;
            }

            return new ServerId(protocol, serverInfo.Uri.Host, serverInfo.Uri.Port, serverInfo.Id);
        }

        private static bool AlarmPermission(string actionId, ServerId serverID)
        {
            try
            {
                // Without the plugin definition every alarm permission is denied.
                if (PluginManager.GetPluginDefinition(_alarmPluginID) == null)
                {
                    return false;  // hack to avoid hard failure (parent component missing)
                }
                // Only NotAuthorizedDRARIVELException means denial. Any other exception from the check
                // reaches the caller.
                SecurityAccess.CheckPermission(_alarmPluginID, actionId, serverID);
            }
            catch (NotAuthorizedDRARIVELException)
            {
                return false;
            }
            return true;
        }
    }
}
