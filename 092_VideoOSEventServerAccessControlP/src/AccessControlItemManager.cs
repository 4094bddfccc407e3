/*
 * Gives access control item kinds a common item manager that forwards every query to a shared
 * IntegrationItemHandler. Subclasses supply the handler through the constructor and define only
 * ItemKind. Item lists, single lookups, status text, operational state, icons and context menus
 * all come from that handler, and only the top level holds items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public abstract class AccessControlItemManager : ItemManager
    {
        /// <summary>
        /// Set only by the constructor, so all calls on one manager go to the same handler.
        /// </summary>
        protected IntegrationItemHandler IntegrationItemHandler { get; private set; }

        /// <summary>
        /// Filters the lists that GetItems returns; GetItem looks up by FQID alone and does not
        /// check this kind.
        /// </summary>
        protected abstract Guid ItemKind { get; }

        protected AccessControlItemManager(IntegrationItemHandler integrationItemHandler)
        {
            IntegrationItemHandler = integrationItemHandler;
        }

        public override List<Item> GetItems()
        {
            return IntegrationItemHandler.GetIntegrationItems(ItemKind);
        }

        public override List<Item> GetItems(Item parentItem)
        {
            // Since items are currently returned for top-level in GetItems(), don't return any for child items
            return parentItem == null ? GetItems() : new List<Item>();
        }

        public override Item GetItem(FQID fqid)
        {
            return IntegrationItemHandler.GetIntegrationItem(fqid);
        }

        public override string GetItemStatusDetails(Item item, string language)
        {
            return IntegrationItemHandler.GetIntegrationItemStatusDetails(item, language);
        }

        public override OperationalState GetOperationalState(Item item)
        {
            return IntegrationItemHandler.GetIntegrationItemOperationalState(item);
        }

        public Guid GetItemIcon(Item item)
        {
            return IntegrationItemHandler.GetIntegrationItemIcon(item);
        }

        public Collection<MapAlarmContextMenu> GetItemContextMenu(IUser[] userIds, Item item)
        {
            return IntegrationItemHandler.GetIntegrationItemContextMenu(userIds, item);
        }
    }
}
