/*
 * Answers whether the current user may read, write or disable alarms on a server by running the
 * platform security check against one fixed alarm plugin ID; write and disable also need the
 * ManageAlarms license feature.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class AlarmPermissions
    {
        /// <summary>
        /// Every permission check uses this ID; the string constant below holds the same value.
        /// </summary>
        private static Guid _alarmPluginID = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");

        private const string AlarmPluginIDString = "46bb0392-fd06-465b-8776-b90ac16639b3";

        private const string AlarmPermissionIdsRead = "GENERIC_READ";

        private const string AlarmPermissionIdsWrite = "GENERIC_WRITE";

        private const string AlarmPermissionIdsDisable = "GENERIC_DISABLE";

        private const string AlarmFeatureNamesManage = "ManageAlarms";

        /// <summary>
        /// Asks the system license on each access; nothing is cached here.
        /// </summary>
        private static bool IsAlarmFeatureManageEnabled => EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(AlarmFeatureNamesManage);

        public static bool ReadPermissions(ServerId serverId)
        {
            return AlarmPermission(AlarmPermissionIdsRead, serverId);
        }

        public static bool WritePermissions(ServerId serverId)
        {
            // Because && short-circuits, an unlicensed feature gives false without asking the
            // server.
            return IsAlarmFeatureManageEnabled && AlarmPermission(AlarmPermissionIdsWrite, serverId);
        }

        public static bool DisablePermissions(ServerId serverId)
        {
            return IsAlarmFeatureManageEnabled && AlarmPermission(AlarmPermissionIdsDisable, serverId);
        }

        /// <summary>
        /// Denial arrives as NotAuthorizedDRARIVELException and becomes false; any other exception from
        /// the check reaches the caller.
        /// </summary>
        private static bool AlarmPermission(string actionId, ServerId serverID) {
            try {
                // Gives no result; reaching the next line means no denial was thrown.
                SecurityAccess.CheckPermission(_alarmPluginID, actionId, serverID);
                return true;
            }
            catch (NotAuthorizedDRARIVELException) {
                return false;
            }
        }
    }
}
