using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.Server.Service.Permissions
{
    /// <summary>
    /// Checks a VMS user's (SID's) security actions on a plug-in's security namespace.
    /// </summary>
    public static class VMSPermissions
    {
        /// <summary>
        /// The access control plug-in's id, its security namespace.
        /// </summary>
        public static readonly Guid AccessControlPluginDefinitionId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");

        /// <summary>
        /// The alarm plug-in's id, its security namespace (as 164's alarm plug-in definition and 135's alarm permissions name it).
        /// </summary>
        public static readonly Guid AlarmPluginDefinitionId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");

        /// <summary>
        /// True when the user may perform the action; a denial or a failed check is false.
        /// The device keeps only the user's SID, so no group memberships are handed on.
        /// </summary>
        public static bool CheckPermission(Guid pluginDefinitionId, string permissionName, string sId)
        {
            try
            {
                SecurityAccess.CheckPermission(pluginDefinitionId, permissionName, sId, Enumerable.Empty<string>());
                return true;
            }
            catch (NotAuthorizedDRARIVELException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(nameof(VMSPermissions), "Error checking " + permissionName + " permission on " + pluginDefinitionId + ": " + ex.Message);
                return false;
            }
        }
    }
}
