using System;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;


namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    /// <summary>
    /// Utility class used to check alarm read and write permission
    /// </summary>
    public class AlarmPermissions
    {
        /// <summary>
        /// Looks up the alarm plugin definition. When no plugin with this ID is installed, every
        /// check below returns false.
        /// </summary>
        static Guid _alarmPluginID = new Guid("46BB0392-FD06-465b-8776-B90AC16639B3");

        /// <summary>
        /// Checks read permision to Alarm Server
        /// </summary>
        /// <param name="serverInfo">Alarm server information</param>
        /// <returns>True if the user has read permission</returns>
        public static bool ReadPermissions(ServerInfo serverInfo)
        {
            // A missing server counts as no permission rather than an error.
            if (serverInfo == null)
            {
                return false;
            }

            return AlarmPermission("GENERIC_READ", GetServerID(serverInfo));
        }

        /// <summary>
        /// Checks write permision to Alarm Server
        /// </summary>
        /// <param name="serverInfo">Alarm server information</param>
        /// <returns>True if the user has write permission and has ManageAlarm License</returns>
        public static bool WritePermissions(ServerInfo serverInfo)
        {
            // The ManageAlarms license is checked first. Because of the short-circuit &&, the
            // permission lookup never runs without it.
            if (serverInfo == null)
            {
                return false;
            }

            // GENERIC_WRITE
            return EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") && AlarmPermission("GENERIC_WRITE", GetServerID(serverInfo));
        }

        /// <summary>
        /// Checks disable permission to Alarm Server
        /// </summary>
        /// <param name="serverInfo">Alarm server information</param>
        /// <returns>True if the user has disable permission and has ManageAlarm License</returns>
        public static bool DisablePermission(ServerInfo serverInfo)
        {
            if (serverInfo == null)
            {
                return false;
            }

            // GENERIC_DISABLE
            return EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") && AlarmPermission("GENERIC_DISABLE", GetServerID(serverInfo));
        }

        // Find ServerID in top (master), middle (central) or bottom (local) servers
        static ServerId GetServerID(Guid serverID, ServerInfo serverInfo)
        {
            // Depth-first search through Slaves, starting at this server. Returns null when no
            // server in the tree has the ID.
            if (serverID == serverInfo.Id)
            {
                return GetServerID(serverInfo);
            }

            foreach (ServerInfo s in serverInfo.Slaves)
            {
                var sid = GetServerID(serverID, s);
                if (sid != null)
                {
                    return sid;
                }
            }
            return null;
        }

        // Get ServerId based on the server type
        static ServerId GetServerID(ServerInfo si)
        {
            string type;
            // Central maps to "XPCO" and Local to "XPE". Any other server type falls back to "XP".
            if (si.ServerType == ServerTypes.Corporate)
            {
                type = "XPCO";
            }
            else if (si.ServerType == ServerTypes.LocalServer)
            {
                type = "XPE";
            }
            else
            {
                type = "XP";
            }
            return new ServerId(type, si.Uri.Host, si.Uri.Port, si.Id);
        }

        // Applies permissions to server on the action
        static bool AlarmPermission(string actionId, ServerId serverID)
        {
            // CheckPermission returns normally when access is granted. Only
            // NotAuthorizedDRARIVELException is treated as a denial; any other exception reaches the
            // caller.
            try
            {
                PluginDefinition plugin = PluginManager.GetPluginDefinition(_alarmPluginID);
                if (plugin == null)
                {
                    // No alarm plugin installed
                    return false;
                }
                SecurityAccess.CheckPermission(plugin, actionId, serverID);
            }
            catch (NotAuthorizedDRARIVELException)
            {
                return false;
            }
            return true;
        }
    }
}
