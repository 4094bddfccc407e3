using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// ItemManager for the access control event names, commands and Access Request Notification, used when access control is used as a trigger for rules.
    /// </summary>
    public class EventSourceItemManager : ItemManager
    {
        /// <summary>
        /// Root FQID 
        /// </summary>
        public static readonly Guid RootEventSourceSourceId = new Guid("AE810F5F-62BB-48BF-9204-199F2176B151");
        /// <summary>
        /// Resolves object ids that are neither the root nor a system id into integration items.
        /// </summary>
        private IntegrationItemHandler _integrationItemHandler;

        public EventSourceItemManager(IntegrationItemHandler integrationItemHandler)
        {
            _integrationItemHandler = integrationItemHandler;
        }

        /// <summary>
        /// Get all root items
        /// </summary>
        /// <see cref="ItemManager.GetItems()"/>
        /// <returns>No Root Items</returns>
        public override List<Item> GetItems()
        {
            return new List<Item>();
        }

        /// <summary>
        /// Get children of the current item
        /// </summary>
        /// <param name="parentItem">Parent of children</param>
        /// <returns>No child items</returns>
        public override List<Item> GetItems(Item parentItem)
        {
            return new List<Item>();
        }
        
        /// <summary>
        /// This method gets the event source item with the specified fqid.
        /// </summary>
        /// <param name="fqid">Information about the item to get</param>
        /// <returns>The item, or null if it is not found</returns>
        public override Item GetItem(FQID fqid)
        {
            // The lookups run in a fixed order: the fixed root id, then access control system ids,
            // then integration items. The first match wins, so an id that appears in more than one
            // place resolves at the earlier step.
            if (fqid.ObjectId == RootEventSourceSourceId)
            {
                // The root is built fresh on each call with a new ServerId. Callers get a new Item
                // instance every time.
                return new Item(new ServerId(),
                    Guid.Empty,
                    fqid.ObjectId,
                    StringResources.EventSourceItemManager_TopNode,
                    FolderType.UserDefined,
                    AccessControlKind.AccessControlEventSourceKind)
                {
                    Icon = AccessControlAdminPluginDefinition.AccessControlImage
                };
            }

            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            {
                if (fqid.ObjectId == accessControlSystemManager.Id)
                {
                    // The system node takes its ServerId from the system's server element, so it
                    // stays tied to that server.
                    return new Item(accessControlSystemManager.GetAccessControlServerElement().DrarivelItem.FQID.ServerId,
                        Guid.Empty,
                        fqid.ObjectId,
                        accessControlSystemManager.Name + " [+ units]",
                        FolderType.UserDefined,
                        AccessControlKind.AccessControlEventSourceKind)
                    {
                        Icon = AccessControlAdminPluginDefinition.AccessControlServerImage
                    };
                }
            }

            AccessControlIntegrationItem integrationItem = _integrationItemHandler.GetIntegrationItem(fqid.ObjectId);
            if (integrationItem != null)
            {
                // FolderType.No in the requested FQID asks for a plain leaf. Any other folder type
                // gets a folder that uses the formatted folder name.
                if (fqid.FolderType == FolderType.No)
                {
                    return new Item(integrationItem.FQID.ServerId,
                        Guid.Empty,
                        fqid.ObjectId,
                        integrationItem.Name,
                        FolderType.No,
                        AccessControlKind.AccessControlEventSourceKind) { Icon = integrationItem.Icon };
                }

                return new Item(integrationItem.FQID.ServerId,
                    Guid.Empty,
                    fqid.ObjectId,
                    string.Format(CultureInfo.CurrentCulture, StringResources.EventSourceItemManager_FolderName, integrationItem.Name),
                    FolderType.UserDefined,
                    AccessControlKind.AccessControlEventSourceKind) { Icon = integrationItem.Icon };
            }

            // Returns null when no step matches.
            return null;
        }
    }
}
