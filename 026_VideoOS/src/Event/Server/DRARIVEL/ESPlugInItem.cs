using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Admin;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    /// Item that represents an item in the Map Plugin framework
    /// </summary>
    public class ESPlugInItem : IMapPluginItem
    {
        private Item _item;
        private ItemNode _itemNode;
        private string _itemID;

        /// <summary>
        /// Create new item
        /// </summary>
        /// <param name="item">ItemManager corresponding item for the IMapPluginItem being created</param>
        /// <param name="itemNode">The ItemNode object associated with item</param>
        /// <param name="itemID">Item id of item</param>
        public ESPlugInItem(Item item, ItemNode itemNode, string itemID)
        {
            _item = item;
            _itemNode = itemNode;
            _itemID = itemID;
        }

        /// <summary>
        /// Item type of this item
        /// </summary>
        public Guid Type
        {
            get { return _item.FQID.Kind; }
        }

        /// <summary>
        /// Get the parent ID for this location object. The replay sequence will be handled by the parent
        /// </summary>
        public string ParentItemId
        {
            get
            {
                // Walks up through parents of the same kind and returns the first ancestor of a
                // different kind, e.g. door, door group, controller returns the controller id.
                var createdItem = _item;
                do
                {
                    // An empty ParentId at any step, or a missing parent, ends the walk with an
                    // empty string rather than null.
                    if (createdItem.FQID.ParentId == Guid.Empty)
                    {
                        return string.Empty;
                    }
                    createdItem = createdItem.GetParent();

                    if (createdItem == null)
                    {
                        return string.Empty;
                    }
                }
                while (createdItem.FQID.Kind == _item.FQID.Kind);
                return createdItem.FQID.ObjectId.ToString();
            }
        }

        /// <summary>
        /// Get the Item ID of this item
        /// </summary>
        public string ItemId 
        { 
            get { return _itemID; }
        }

        /// <summary>
        /// Get the name of this item
        /// </summary>
        public string Name 
        { 
            get { return _item.Name; }
        }

        /// <summary>
        /// Get the ID of the icon. This ID is used for getting the icon from GetIcon()
        /// </summary>
        public Guid SelectedIcon
        {
            get
            {
                // check access control 
                if (_item is AccessControlIntegrationItem accessControlIntegrationItem)
                {
                    // Access control items always take their icon from the access control item
                    // manager; this cast throws if that node has another manager type.
                    return ((AccessControlItemManager)_itemNode.ItemManager).GetItemIcon(accessControlIntegrationItem);
                }

                // A map icon key is used only if the node's icon dictionary holds it; otherwise
                // the item kind is the icon id, matching the id used for type icons.
                if (_item.MapIconKey != Guid.Empty && _itemNode.MapIconDictionary != null && 
                    _itemNode.MapIconDictionary.ContainsKey(_item.MapIconKey))
                {
                    return _item.MapIconKey;
                }

                // Fallback: item kind GUID
                return _item.FQID.Kind;
            }
        }

        /// <summary>
        /// Get the operational state of this item
        /// </summary>
        public MapPluginOperationalState OperationalState
        {
            get
            {
                // Any state value not listed falls back to Unknown, so new platform states still
                // map to a valid value.
                switch (_itemNode.ItemManager.GetOperationalState(_item))
                {
                    case VideoOS.Platform.Admin.OperationalState.None:
                        return MapPluginOperationalState.Unknown;
                    case VideoOS.Platform.Admin.OperationalState.Error:
                        return MapPluginOperationalState.Error;
                    case VideoOS.Platform.Admin.OperationalState.Warning:
                        return MapPluginOperationalState.Warning;
                    case VideoOS.Platform.Admin.OperationalState.Ok:
                        return MapPluginOperationalState.Ok;
                    default:
                        return MapPluginOperationalState.Unknown;
                }
            }
        }

        /// <summary>
        /// Get list of ContextMenu for a user.
        /// </summary>
        /// <param name="userIds">Client user Ids</param>
        /// <returns>List of available ContextMenu for this user. If context menu's not supported, this property should return null </returns>
        public IMapPluginContextMenuItem[] ContextMenu(IUser[] userIds)
        {
            IMapPluginContextMenuItem[] contextMenus = GetContextMenu(userIds).ToArray();
            return contextMenus;
        }

        private List<ESPlugInContextMenuItem> GetContextMenu(IUser[] userIds)
        {
            List<ESPlugInContextMenuItem> contextMenus = new List<ESPlugInContextMenuItem>();

            // check access control 
            AccessControlItemManager accessControlItemManager = _itemNode.ItemManager as AccessControlItemManager;
            // Starts empty so that items without a menu and without an access control manager give
            // no entries instead of a null list.
            Collection<MapAlarmContextMenu> itemContextMenus = new Collection<MapAlarmContextMenu>();
            if (accessControlItemManager != null)
            {
                // For access control managers the per-user menu replaces the item's own menu; the
                // two are never merged.
                itemContextMenus = accessControlItemManager.GetItemContextMenu(userIds, _item);
            }
            else if (_item.ContextMenu != null && _item.ContextMenu.Count > 0)
            {
                itemContextMenus = _item.ContextMenu;
            }
            foreach (MapAlarmContextMenu menu in itemContextMenus)
            {
                contextMenus.Add(new ESPlugInContextMenuItem(
                    menu.Command,
                    menu.DisplayName,
                    Guid.NewGuid(),
                    menu.Icon,
                    menu.Enabled,
                    menu.IsChecked,
                    menu.IsCheckable));
            }

            // Node-wide entries are always appended after the item-specific ones, so item entries
            // come first in the menu.
            if (_itemNode.ContextMenu != null && _itemNode.ContextMenu.Count > 0)
            {
                foreach (MapAlarmContextMenu menuItem in _itemNode.ContextMenu)
                {
                    contextMenus.Add(new ESPlugInContextMenuItem(
                                        menuItem.Command,
                                        menuItem.DisplayName,
                                        Guid.NewGuid(),
                                        menuItem.Icon,
                                        menuItem.Enabled,
                                        menuItem.IsChecked,
                                        menuItem.IsCheckable));
                }
            }

            return contextMenus;
        }

        /// <summary>
        /// Get list of ContextMenu for a user.
        /// </summary>
        /// <param name="userIds">Client user Ids</param>
        /// <param name="language">Language (2-3 characters) for the expected return value of the <code>Text</code> property</param>
        /// <returns>List of available ContextMenu for this user. If context menu's not supported, this property should return null </returns>
        public IEnumerable<IMapPluginContextMenuItem> ContextMenu(IUser[] userIds, string language)
        {
            // The untranslated menu is built first so that an unknown language can still return
            // it.
            var contextMenus = GetContextMenu(userIds);

            // add any translations
            CultureInfo clientCultureInfo = null;
            try
            {
                // CreateSpecificCulture turns a neutral name such as "da" into a specific culture
                // such as "da-DK"; an unknown name is logged and the menu is returned
                // untranslated.
                clientCultureInfo = CultureInfo.CreateSpecificCulture(language);
            }
            catch (CultureNotFoundException ex)
            {
                EnvironmentManager.Instance.ExceptionHandler(nameof(ESPlugInItem), nameof(ContextMenu), ex);
                return contextMenus;
            }
            Dictionary<string, string> translationDictionary = _itemNode.ItemManager.GetTranslationDictionary(clientCultureInfo);
            if (translationDictionary != null)
            {
                foreach (ESPlugInContextMenuItem menuItem in contextMenus)
                {
                    // Translations are keyed by command id; entries with no match keep their
                    // original display name.
                    if (translationDictionary.TryGetValue(menuItem.ContextMenuId, out var tr))
                    {
                        menuItem.UpdateName(tr);
                    }
                }
            }

            return contextMenus;
        }

        /// <summary>
        /// The Item of this Plugin
        /// </summary>
        public Item DrarivelItem => _item;
    }
}
