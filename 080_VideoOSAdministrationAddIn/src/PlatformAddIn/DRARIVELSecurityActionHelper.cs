using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Helper class for DRARIVEL SecurityAction
    /// </summary>
    public static class DRARIVELSecurityActionHelper
    {
        /// <summary>
        /// Gets the security actions for given PluginDefinition.
        /// </summary>
        /// <param name="pluginDefinition">The plugin definition.</param>
        /// <returns>SecurityActions </returns>
        internal static List<SecurityAction> GetSecurityActions(PluginDefinition pluginDefinition)
        {
            Guid guid = PlatformPluginLoad.AccessControlPluginId;
            // Only the access-control plugin is filtered; every other plugin gets its definition's
            // own list back unchanged.
            if (guid.Equals(pluginDefinition.Id)) // Access control should not by default have generic WRITE (if was declared)
            {
                // A new list is built so the definition's own SecurityActions list is never
                // modified.
                List<SecurityAction> securityActions = new List<SecurityAction>();
                foreach (SecurityAction action in pluginDefinition.SecurityActions)
                {
                    // The match is exact and case-sensitive. All other actions are kept in their
                    // original order.
                    if (action.ActionId == "GENERIC_WRITE")
                    {
                        continue;
                    }
                    securityActions.Add(action);
                }
                return securityActions;
            }
            return pluginDefinition.SecurityActions;
        }
    }
}
