using System;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// Item manager for items relating to the AccessControlUnit kind.
    /// </summary>
    public class AccessControlUnitItemManager : AccessControlItemManager
    {

        /// <summary>
        /// Constructor for AccessControlUnitItemManager object
        /// </summary>
        public AccessControlUnitItemManager(IntegrationItemHandler integrationItemHandler)
            :base(integrationItemHandler)
        {
        }

        /// <summary>
        /// Kind handled by this ItemManager is AccessControlUnitKind
        /// </summary>
        protected override Guid ItemKind => AccessControlKind.AccessControlUnitKind;
    }
}
