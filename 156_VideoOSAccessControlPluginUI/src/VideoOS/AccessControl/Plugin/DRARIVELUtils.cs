using VideoOS.Platform;

namespace VideoOS.AccessControl.Plugin
{
    /// <summary>
    /// What the plug-in needs to know of the management server it runs against.
    /// </summary>
    internal static class DRARIVELUtils
    {
        /// <summary>
        /// Whether the current site is a corporate management server (server type "XPCO").
        /// </summary>
        internal static bool IsCorporate
        {
            get
            {
                return EnvironmentManager.Instance?.CurrentSite?.ServerId?.ServerType == ServerId.CorporateManagementServerType;
            }
        }
    }
}
