using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;
using VideoOS.EventServer.Maps.Domain;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using Item = VideoOS.Platform.Item;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.AccessControl.Internal;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    ///   Event plugin type.
    /// </summary>
    public class ESPlugInType : IMapPluginTypeInternal
    {
        /// <summary>
        /// One entry per item of this type, keyed by the string from ConstructItemID; every read
        /// and write goes through _itemLock.
        /// </summary>
        private readonly ItemNode _itemNode;
        private readonly Dictionary<string, Item> _allItems = new Dictionary<string, Item>();
        private readonly IMapPluginIcon[] _icons;

        private IMapPluginTypeEvents _mapPlugInTypeEvents;
        /// <summary>
        /// Timeout -1 is used everywhere, so callers wait indefinitely for the lock rather than
        /// failing.
        /// </summary>
        private readonly System.Threading.ReaderWriterLock _itemLock = new System.Threading.ReaderWriterLock();
        private readonly bool _mapIconAvailable;
        private readonly IMapPlugInManager _mapPlugInManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ESPlugInType"/> class.
        /// </summary>
        /// <param name="itemNode">The item node.</param>
        /// <param name="mapPlugInManager">Need the map plug in event handlers</param>
        public ESPlugInType(ItemNode itemNode, IMapPlugInManager mapPlugInManager)
        {
            _mapPlugInManager = mapPlugInManager ?? throw new ArgumentNullException(nameof(mapPlugInManager));
            _itemNode = itemNode;

            Icon icon = itemNode.MapIcon;
            if (itemNode.MapIconDictionary != null)
            {
                // Icon array size: one per MapIconDictionary entry, plus one slot when the
                // dictionary lacks ItemKind. Example: 2 entries without ItemKind gives 3 icons,
                // the last keyed by ItemKind.
                int iconCount = itemNode.MapIconDictionary.Count;
                // asume that defaultIcon is not there, will check it in the foreach loop an chances are that an extra Icon to the IMapPluginIcon[] arrey....
                if(!itemNode.MapIconDictionary.ContainsKey(itemNode.ItemKind))
                    iconCount++;

                // With an empty dictionary that already contains nothing, iconCount is still 1
                // from the extra slot, so the icon is reported as available whenever
                // MapIconDictionary is not null.
                _mapIconAvailable = iconCount > 0;
                _icons = new IMapPluginIcon[iconCount];
                int iconIndex = 0;

                foreach (Guid editionKey in itemNode.MapIconDictionary.Keys)
                {
                    // extra icons
                    _icons[iconIndex++] = new ESPlugInIcon(editionKey, itemNode.MapIconDictionary[editionKey]);
                }

                // Fills the extra slot reserved above, so DefaultIcon (ItemKind) always has a
                // matching icon; MapIcon is preferred and Icon is the fallback when MapIcon is
                // null.
                if (!itemNode.MapIconDictionary.ContainsKey(itemNode.ItemKind))
                {
                    // MapIcon should be same as the Default Icon
                    // In the unlikely case they are different (not sure this is possible) will add a seporate icon with the ItemNode.ItemKind as the EditionKey and MapIcon
                    // possibility also that MapIcon is Null, will use Icon if not....
                    if (icon != null)
                        _icons[iconIndex] = new ESPlugInIcon(itemNode.ItemKind, icon);
                    else
                        _icons[iconIndex] = new ESPlugInIcon(itemNode.ItemKind, itemNode.Icon);
                }
            }
            else
            {
                // No dictionary: a single icon keyed by ItemKind. MapIconAvailable is true only
                // when MapIcon is set; the plain Icon fallback leaves it false.
                if (icon != null)
                {
                    _icons = new IMapPluginIcon[] {new ESPlugInIcon(itemNode.ItemKind, icon)}; // Backward compatibility
                    _mapIconAvailable = true;
                }
                else
                    _icons = new IMapPluginIcon[] {new ESPlugInIcon(itemNode.ItemKind, itemNode.Icon)}; // Backward compatibility
            }
        }

        /// <summary>
        /// Item key precedence: ObjectId if not empty, else ObjectIdString if not null or empty,
        /// else the server id. Every lookup, add and delete uses this key, so changing the rule
        /// orphans existing entries.
        /// </summary>
        private string ConstructItemID(FQID fqid)
        {
            if (fqid.ObjectId != Guid.Empty)
                return fqid.ObjectId.ToString();
            if (!string.IsNullOrEmpty(fqid.ObjectIdString))
                return fqid.ObjectIdString;
            else
                return fqid.ServerId.Id.ToString();
        }
        #region IMapPlugInTypeInternal Members

        /// <summary>
        /// Initialize the MapPlugInType
        /// </summary>
        /// <param name="pluginTypeEvents">Event.Server events</param>
        public void Initialize(IMapPluginTypeEvents pluginTypeEvents)
        {
            // Events must be set before any item is loaded, since ItemAdded is raised for each
            // item below and CheckForUpdates/UpdateItem also call it without a null check.
            _mapPlugInTypeEvents = pluginTypeEvents;

            ItemManager itemManager = _itemNode.ItemManager;
            if (itemManager != null)
            {
                List<Item> items = itemManager.GetItems();
                if (items.Count > 0)
                {
                    // ItemAdded is raised while the writer lock is held; a handler that calls back
                    // into this type's readers on another thread would block until Initialize
                    // finishes.
                    _itemLock.AcquireWriterLock(-1);
                    try
                    {
                        foreach (Item item in items)
                        {
                            var itemID = ConstructItemID(item.FQID);

                            _mapPlugInTypeEvents.ItemAdded(new ESPlugInItem(item, _itemNode, itemID));
                            // Indexer assignment, so two items with the same constructed id keep
                            // the last one, yet ItemAdded has already fired for both.
                            _allItems[itemID] = item;
                        }
                    }
                    finally
                    {
                        _itemLock.ReleaseWriterLock();
                    }
                }
            }
        }

        /// <summary>
        /// Shuts down the MapPlugInType.
        /// </summary>
        public void Shutdown()
        {
        }

        /// <summary>
        /// Gets the type id property. TypeId must be unique.
        /// </summary>
        /// <value>The type id of the VideoOS.EventServer.DRARIVEL.plugInType.</value>
        public Guid TypeId
        {
            get { return _itemNode.ItemKind; }
        }

        /// <summary>
        /// Gets the type parent id property. TypeParentId refers to
        ///  a TypeId of another drarivel plugInType and should be valid...
        /// </summary>
        /// <value>The type parent id.</value>
        public Guid ParentId
        {
            get { return _itemNode.ParentKind; }
        }

        /// <summary>
        /// Gets the type name of the VideoOS.EventServer.DRARIVEL.plugInType.
        /// </summary>
        /// <value>The name.</value>
        public string TypeName
        {
            get { return _itemNode.Name; }
        }

        /// <summary>
        /// Gets the type description of the VideoOS.EventServer.DRARIVEL.plugInType.
        /// </summary>
        /// <value>The type description.</value>
        public string TypeDescription
        {
            get { return _itemNode.Name; }
        }

        /// <summary>
        /// Gets a value indicating whether the VideoOS.EventServer.DRARIVEL.plugInType visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
        {
            get
            {
                return _itemNode.Selectable;
            }
        }

        /// <summary>
        /// Gets the icons.
        /// </summary>
        /// <value>Simple icon</value>
        public IMapPluginIcon[] Icons
        {
            get { return _icons; }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public IMapPluginItem[] Items
        {
            get
            {
                // Any failure is logged and an empty array returned, so callers never see an
                // exception from this getter.
                try
                {
                    List<IMapPluginItem> items = new List<IMapPluginItem>();
                    _itemLock.AcquireReaderLock(-1);
                    try
                    {
                        foreach (Item item in _allItems.Values)
                        {
                            string itemID = ConstructItemID(item.FQID);

                            // Wrappers are built fresh on each call from the stored items, so
                            // callers get a snapshot, not live objects.
                            items.Add(new ESPlugInItem(item, _itemNode, itemID));
                        }
                        return items.ToArray();
                    }
                    finally
                    {
                        _itemLock.ReleaseReaderLock();
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ESPlugInType", "Items", ex);
                    return new IMapPluginItem[] { };
                }
            }
        }

        /// <summary>
        /// Gets the id of the icon that shall be the default Icon for the type
        /// </summary>
        /// <value>Id of default icon</value>
        public Guid DefaultIcon
        {
            get { return _itemNode.ItemKind; }
        }
        /// <summary>
        /// Gets a value indicating whether this is GisMap enabled.
        /// </summary>
        /// <value><c>true</c> if GisMap is enabled; otherwise, <c>false</c>.</value>
        public bool GisMapEnabled
        {
            get { return _itemNode.GisMapEnabled; }
        }
        /// <summary>
        /// Gets a value indicating whether this is MapIcon available.
        /// </summary>
        /// <value><c>true</c> if MapIconAvailable; otherwise, <c>false</c>.</value>
        public bool MapIconAvailable { get { return _mapIconAvailable; } }

        /// <summary>
        /// Gets the item status details.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="language">The language.</param>
        /// <returns>Status messages</returns>
        /// <remarks>Calls the VMS ws method to get status</remarks>
        public string GetItemStatusDetails(string itemId, string language)
        {
            Item item = null;
            _itemLock.AcquireReaderLock(-1);
            try
            {
                // Only items already known to this type get status; an unknown id or no
                // ItemManager returns null.
                _allItems.TryGetValue(itemId, out item);
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
            if (item != null && _itemNode.ItemManager != null)
                return _itemNode.ItemManager.GetItemStatusDetails(item, language);
            return null;
        }

        /// <summary>
        /// Activates the context menu action.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="contextMenuId">The context menu id.</param>
        /// <param name="userId">The user id.</param>
        public void ActivateContextMenuAction(string itemId, string contextMenuId, IUser[] userIds)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }
            Item item = null;
            _itemLock.AcquireReaderLock(-1);
            try
            {
                _allItems.TryGetValue(itemId, out item);
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
            if (item != null)
            {
                // Access control items are executed through the access control manager with the
                // full user list; all other items are sent as a TriggerCommand message on behalf
                // of the VMS user.
                if (item is VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlIntegrationItem)
                {
                    IAccessControlSystem aes = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager.Instance.GetAccessControlSystem(item.FQID.ServerId.Id);
                    if(aes != null)
                    {
                        AccessControlOperationableInstance instance = aes.GetAccessControlSystemManager().GetAccessControlElement(item.FQID.ObjectId) as AccessControlOperationableInstance;
                        if (instance != null)
                        {
                            foreach (AccessControlCommandType commandType in ((AccessControlOperationableType)instance.AccessControlType).AccessControlCommandTypes)
                            {
                                // Matches the menu id against the command type's Guid string form,
                                // so the id must be in Guid.ToString() format to match.
                                if (commandType.Id.ToString() == contextMenuId)
                                {
                                    VideoOS.EventServer.AccessControl.Plugin.AccessControlManager.Instance.ExecuteCommand(userIds, aes.GetAccessControlSystemManager().Id, instance.Id, commandType.Id);
                                }
                            }
                        }
                    }
                }
                else
                {
                    IUser vmsUser = UserIdUtilities.FindVMSUserId(userIds);
                    string userIdString = vmsUser.Sid;

                    // Basic users with an internal SID are identified by their Guid instead of the
                    // SID in the sender FQID.
                    if (vmsUser.Type.Equals(UserType.BasicUser) && InternalSID.IsInternalSid(userIdString))
                        userIdString = vmsUser.Guid.ToString();
                    FQID senderIdentification = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty,
                        userIdString, FolderType.No, Kind.User);
                    EnvironmentManager.Instance.SendMessage(
                        new Message(MessageId.Control.TriggerCommand, item.FQID, contextMenuId, "UserAction"),
                        item.FQID, senderIdentification);
                }
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <returns><paramref name="IMapPluginItem"/></returns>
        /// <remarks>Return item for one item or null</remarks>
        public IMapPluginItem GetItem(string itemId)
        {
            Item item = null;
            _itemLock.AcquireReaderLock(-1);
            try
            {
                if (_allItems.TryGetValue(itemId, out item))
                {
                    return new ESPlugInItem(item, _itemNode, itemId);
                }
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
            return null;
        }

        /// <summary>
        /// Resyncs this type with the ItemManager: adds or updates current items, deletes those no
        /// longer returned, then recurses into child item nodes. Errors are logged, not thrown, and
        /// stop the rest of the pass.
        /// </summary>
        internal void CheckForUpdates()
        {
            try
            {
                HashSet<String> knownItemIds = new HashSet<String>();
                ItemManager itemManager = _itemNode.ItemManager;
                if (itemManager != null)
                {
                    List<Item> items = itemManager.GetItems();
                    foreach (Item item in items)
                    {
                        string itemID = ConstructItemID(item.FQID);
                        // The lock is held only for the dictionary change; events and the
                        // repository update run outside it so handlers cannot deadlock against
                        // readers.
                        _itemLock.AcquireWriterLock(-1);
                        bool wasAdded;
                        try
                        {
                            if (_allItems.ContainsKey(itemID))
                            {
                                _allItems[itemID] = item;
                                wasAdded = false;
                            }
                            else
                            {
                                _allItems.Add(itemID, item);
                                wasAdded = true;
                            }
                        }
                        finally
                        {
                            _itemLock.ReleaseWriterLock();
                        }

                        if (wasAdded)
                            _mapPlugInTypeEvents.ItemAdded(new ESPlugInItem(item, _itemNode, itemID));
                        else
                            _mapPlugInTypeEvents.ItemUpdated(new ESPlugInItem(item, _itemNode, itemID));
                        VideoOS.EventServer.Common.Cache.ItemRepository.getInstance().UpdateEnabledDrarivelItem(item);
                        // Only ids seen in this pass survive the removal step below; if
                        // ItemManager is null, knownItemIds stays empty and every stored item is
                        // deleted.
                        knownItemIds.Add(itemID);
                    }
                }

                // Find removed items
                Dictionary<string, Item> removedItems = new Dictionary<string, Item>();
                _itemLock.AcquireWriterLock(-1);
                try
                {
                    // iterate a list of keys to avoid problems with removing items in the iteration over the dictionary
                    List<string> ks = new List<string>();
                    // Removal candidates are collected first because a Dictionary cannot be
                    // modified while its keys are being enumerated.
                    foreach (String itemId in _allItems.Keys)
                    {
                        if (!knownItemIds.Contains(itemId))
                            ks.Add(itemId);
                    }

                    foreach (String itemId in ks)
                    {
                        Item item;
                        if (_allItems.TryGetValue(itemId, out item))
                        {
                            _allItems.Remove(itemId);
                            removedItems.Add(itemId, item);
                        }
                    }
                }
                finally
                {
                    _itemLock.ReleaseWriterLock();
                }

                // Repository deletes and ItemDeleted events run after the lock is released, for
                // the same reason as the adds above.
                foreach (KeyValuePair<String, Item> keyValuePair in removedItems)
                {
                    ItemRepository.getInstance().DeleteItem(keyValuePair.Key);
                    _mapPlugInTypeEvents.ItemDeleted(keyValuePair.Key);
                }

                if (_itemNode.ItemNodes != null)
                {
                    foreach (ItemNode itemNode in _itemNode.ItemNodes)
                    {
                        IMapPlugInTypeEventHandler plugInTypeEventHandler =
                            _mapPlugInManager.FindCorrectTypeEventHandler(itemNode.ItemKind);
                        if (plugInTypeEventHandler != null)
                            (plugInTypeEventHandler.MapPluginType as ESPlugInType).CheckForUpdates();
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log("ESPlugInItem", true, "CheckForUpdates", e.Message, e);
            }
        }

        /// <summary>
        /// Adds or replaces a single item and raises ItemAdded or ItemUpdated accordingly; unlike
        /// CheckForUpdates it never removes anything.
        /// </summary>
        internal void UpdateItem(Item item)
        {
            try
            {
                string itemID = ConstructItemID(item.FQID);
                _itemLock.AcquireWriterLock(-1);
                bool wasAdded;
                try
                {
                    if (_allItems.ContainsKey(itemID))
                    {
                        _allItems[itemID] = item;
                        wasAdded = false;
                    }
                    else
                    {
                        _allItems.Add(itemID, item);
                        wasAdded = true;
                    }
                }
                finally
                {
                    _itemLock.ReleaseWriterLock();
                }

                if (wasAdded)
                    _mapPlugInTypeEvents.ItemAdded(new ESPlugInItem(item, _itemNode, itemID));
                else
                    _mapPlugInTypeEvents.ItemUpdated(new ESPlugInItem(item, _itemNode, itemID));
                VideoOS.EventServer.Common.Cache.ItemRepository.getInstance().UpdateEnabledDrarivelItem(item);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log("ESPlugInItem", true, "UpdateItem", e.Message, e);
            }
        }

        /// <summary>
        /// Get Localized Type Name 
        /// </summary>
        /// <param name="culture">Get localized type name</param>
        /// <returns>Localized type name</returns>
        public string GetLocalizedTypeName(System.Globalization.CultureInfo culture)
        {
            var translationDictionary = _itemNode.ItemManager?.GetTranslationDictionary(culture);
            // Translation keys are the upper-case Guid string of the type id; without a match the
            // untranslated TypeName is returned.
            string typeId = TypeId.ToString().ToUpperInvariant();
            if (translationDictionary != null && translationDictionary.TryGetValue(typeId, out var localizedName))
                return localizedName;
            return TypeName;
        }

        #endregion
    }
}
