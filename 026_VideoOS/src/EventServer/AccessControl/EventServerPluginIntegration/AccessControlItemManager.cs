using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// Class defining the basic structure of an item manager in the access control plugin
    /// </summary>
    public abstract class AccessControlItemManager : ItemManager
    {
        /// <summary>
        /// Guid for the item kind which this item manager belongs to.
        /// </summary>
        protected abstract Guid ItemKind { get; }

        /// <summary>
        /// Constructor for AccessControItemManager
        /// </summary>
        protected AccessControlItemManager(IntegrationItemHandler integrationItemHandler)
        {
            // The handler is shared with the other managers built by the plugin definition, so
            // item data and permission changes are seen by all of them.
            IntegrationItemHandler = integrationItemHandler;
        }

        /// <summary>
        /// A handler which performs all access to the internal collection of integration items.
        /// </summary>
        protected IntegrationItemHandler IntegrationItemHandler { get; private set; }

        /// <summary>
        /// Get all integration items belonging to the kind which the implementing ItemManager is defined for.
        /// </summary>        
        /// <returns>A list of integration items for the given kind.</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Override property defined in base class. The signature can not be changed.")]
        public override List<Item> GetItems()
        {
            // The kind comes from the concrete subclass, so one shared handler can serve both
            // server and unit managers and each sees only its own items.
            return IntegrationItemHandler.GetIntegrationItems(ItemKind);
        }

        /// <summary>
        /// Get all items of this item manager's kind available as children of some given item. The given item could
        /// be some other item with children items of this item manager's item kind.
        /// </summary>
        /// <param name="parentItem">The parent item for which to find child items.</param>        
        /// <returns>The child items available under the parent item with this manager's kind. Since the returned items always must belong
        /// to this item manager's kind and the parent item always must belong to some other kind a list with one or more items are
        /// returned if the the parent item is null. If the given parent item is other than null an empty list should always be returned.</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Override property defined in base class. The signature can not be changed.")]
        public override List<Item> GetItems(Item parentItem)
        {
            // A null parent means the request is for the top level of this kind's tree, so every
            // item of the kind is returned.
            if (parentItem == null)
            {
                return GetItems();
            }
            // Items of this kind never sit under another item here, so any non-null parent gets an
            // empty list rather than null.
            return new List<Item>();
        }

        /// <summary>
        /// Get data for a given item. The item is uniquely identified by the client, which is done
        /// in the Item, named FQID (Fully qualified ID).
        /// </summary>
        /// <param name="fqid">The FQID uniquely identifying the item.</param>            
        /// <returns>An item for the given FQID.</returns>
        public override Item GetItem(FQID fqid)
        {
            return IntegrationItemHandler.GetIntegrationItem(fqid);
        }

        /// <summary>
        /// Retrieves status information about a specified item.
        /// </summary>
        /// <param name="item">The item the current query concerns.</param>
        /// <param name="language">The preferred language.</param>
        /// <returns>The item status string.</returns>
        public override string GetItemStatusDetails(Item item, string language)
        {
            // Status text is produced by the handler in the requested language; this manager adds
            // no text of its own.
            return IntegrationItemHandler.GetIntegrationItemStatusDetails(item, language);
        }

        /// <summary>
        /// Retrieves the operational state of a given item.
        /// </summary>
        /// <param name="item">The Item whose operational state should be queried.</param>
        /// <returns>The item OperationalState.</returns>
        public override OperationalState GetOperationalState(Item item)
        {
            return IntegrationItemHandler.GetIntegrationItemOperationalState(item);
        }

        /// <summary>
        /// Gets the icon of the passed Item.
        /// </summary>
        /// <param name="item">The Item whose icon is going to be returned.</param>
        /// <returns>Icon for the passed Item.</returns>
        public Guid GetItemIcon(Item item)
        {
            return IntegrationItemHandler.GetIntegrationItemIcon(item);
        }

        /// <summary>
        /// Get the ContextMenu for the given Item.
        /// </summary>
        /// <param name="userIds">List of user's ID.</param>
        /// <param name="item">Item for which ContextMenu will be returned.</param>
        /// <returns>A collection of MapAlarmContextMenu.</returns>
        public Collection<MapAlarmContextMenu> GetItemContextMenu(UserId[] userIds, Item item)
        {
            // The user IDs are passed on so the handler can shape the menu for the calling users.
            return IntegrationItemHandler.GetIntegrationItemContextMenu(userIds, item);
        }
    }
}
