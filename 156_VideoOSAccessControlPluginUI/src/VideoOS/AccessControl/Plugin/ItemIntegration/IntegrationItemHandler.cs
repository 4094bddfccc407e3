using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// The integration items (servers and units of the access control systems, as items of the
    /// management client) that the server, unit and event source item managers share, looked up
    /// in the systems that AccessControlSystemConfigurationManager holds.
    /// </summary>
    public class IntegrationItemHandler
    {
        /// <summary>
        /// The integration item of the server or unit with this id; null when no system holds it.
        /// </summary>
        public AccessControlIntegrationItem GetIntegrationItem(Guid objectId)
        {
            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            {
                if (accessControlSystemManager.GetAccessControlElement(objectId) is AccessControlOperationableInstance instance
                    && instance.DrarivelItem is AccessControlIntegrationItem integrationItem)
                {
                    return integrationItem;
                }
            }
            return null;
        }

        /// <summary>
        /// The server items of all systems.
        /// </summary>
        public List<Item> GetServerItems()
        {
            return AccessControlSystemConfigurationManager.Instance.AccessControlSystems
                .Select(accessControlSystemManager => accessControlSystemManager.GetAccessControlServerElement()?.DrarivelItem)
                .Where(item => item != null)
                .ToList();
        }

        /// <summary>
        /// The unit items directly below the given server or unit item.
        /// </summary>
        public List<Item> GetChildItems(Item parentItem)
        {
            return parentItem == null ? new List<Item>() : parentItem.GetChildren() ?? new List<Item>();
        }
    }
}
