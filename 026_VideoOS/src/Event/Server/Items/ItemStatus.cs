/*
 * Keeps an in-memory registry of items (servers, devices and plug-in items), indexed by Id string,
 * by Guid, by parent Guid and by kind, plus a flat map of camera groups. All of these are guarded
 * by one reader-writer lock. Items enter through the UpdateItem overloads, AddItem, or
 * registered-service notifications after Start. They leave through DeleteItem,
 * DeleteAllItemsForParent, or availability-list reconciliation, which deletes items a parent no
 * longer reports. The add, update and delete paths change the indexes under the write lock and
 * fire configuration-change signals and status-row deletes after releasing it. Stored items have
 * their state changes relayed through ItemStateChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.DRARIVEL.Environment;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Items;
using VideoOS.EventServer.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Shared.ServerAPI;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.Event.Server.Items
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    /// <summary>
    /// Each stored item must appear in _itemsById, _itemsByGuid, its parent set and its kind set
    /// together; every add and delete path touches all four under the write lock.
    /// </summary>
    public class ItemStatus : IDisposable
    {
        private Dictionary<string, BaseItem> _itemsById;
        private Dictionary<Guid, BaseItem> _itemsByGuid;
        /// <summary>
        /// Maps a parent Guid to its child items. A parent's entry is removed when deletion or a
        /// parent move leaves its set empty.
        /// </summary>
        private Dictionary<Guid, HashSet<BaseItem>> _itemsByParent;
        /// <summary>
        /// Keyed by TypeConverter.GetKind of each item; delete paths index this map directly,
        /// relying on every stored item's kind having an entry.
        /// </summary>
        private Dictionary<Guid, HashSet<BaseItem>> _itemsByKind;
        /// <summary>
        /// A flat map from camera group id to its cameras, with nested groups stored alongside
        /// their parents. It is protected by the same lock as the item indexes.
        /// </summary>
        private Dictionary<Guid, List<Camera>> _cameraGroups = new Dictionary<Guid, List<Camera>>();

        private Server _server;

        /// <summary>
        /// Set by the public constructor, so getInstance returns the most recently constructed
        /// instance, or null before any is constructed.
        /// </summary>
        private static ItemStatus _instance;

        public event EventHandler<BaseItemAddedEventArgs> BaseItemAddedEvent;
        public event EventHandler<BaseItemStateChangeEventArgs> ItemStateChangedEvent;


        /// <summary>
        /// Recursion is allowed, so read-in-read and write-in-write re-entry work.
        /// ReaderWriterLockSlim still throws on taking the write lock while holding the read lock,
        /// which is why deletions found during reconciliation run after the read lock is released.
        /// </summary>
        private ReaderWriterLockSlim _lock;

        /// <summary>
        /// Leaves the indexes, lock, server and shared instance unset; members that use the lock
        /// cannot run on an object built this way.
        /// </summary>
        internal ItemStatus()
        {
        }

        private bool _disposed = false;
        IObservable<EventPattern<object>> _registeredServiceChangedObservable;
        IDisposable _registeredServiceChangedDisposable;

        public ItemStatus(Server server, IObservable<EventPattern<object>> registeredServiceChangedObservable)
        {
            _registeredServiceChangedObservable = registeredServiceChangedObservable;
            _server = server;
            _instance = this;
            _itemsById = new Dictionary<string, BaseItem>();
            _itemsByGuid = new Dictionary<Guid, BaseItem>();
            _itemsByParent = new Dictionary<Guid, HashSet<BaseItem>>();
            _itemsByKind = new Dictionary<Guid, HashSet<BaseItem>>();
            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }
        
        /// <summary>
        /// Prefers the FQID's ObjectId and falls back to the server id when ObjectId is Guid.Empty.
        /// </summary>
        private static Guid ConstructObjectId(FQID fqid)
        {
            if (fqid.ObjectId != Guid.Empty)
                return fqid.ObjectId;
            return fqid.ServerId.Id;
        }


        #region Firing of events internally

        private void FireBaseItemAdded(BaseItemAddedEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<BaseItemAddedEventArgs> handler = BaseItemAddedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void FireBaseItemStateChange(object sender, BaseItemStateChangeEventArgs eventArgs)
        {
            EventHandler<BaseItemStateChangeEventArgs> handler = ItemStateChangedEvent;
            if (handler != null)
            {
                handler(sender, eventArgs);
            }
        }


        #endregion

        /// <summary>
        /// Notifies BaseItemAddedEvent subscribers with the item's Id, then reports a configuration
        /// change for every item type except plug-in items.
        /// </summary>
        private void SignalItemAdded(BaseItem baseItem)
        {
            BaseItemAddedEventArgs eventArgs = new BaseItemAddedEventArgs();
            eventArgs.ItemId = baseItem.Id;
            FireBaseItemAdded(eventArgs);

            // don't signal config changed for plugins (coz there are no plugin runner for LOCAL services)
            if (!(baseItem is PlugInItem))
                ((ESEnvironmentManager)EnvironmentManager.Instance).ConfigurationChanged(baseItem);
        }

        private static void SignalItemDeleted(BaseItem baseItem)
        {
            // don't signal config changed for plugins (coz there are no plugin runner for LOCAL services)
            if (!(baseItem is PlugInItem))
                ((ESEnvironmentManager)EnvironmentManager.Instance).ConfigurationChanged(baseItem);
        }

        private static void SignalItemUpdated(BaseItem baseItem)
        {
            // don't signal config changed for plugins (coz there are no plugin runner for LOCAL services)
            if (!(baseItem is PlugInItem))
                ((ESEnvironmentManager)EnvironmentManager.Instance).ConfigurationChanged(baseItem);
        }

        /// <summary>
        /// Subscribed to each stored item's StateChangedEvent, so one handler on ItemStatus
        /// receives state changes from all items, with the item's own sender passed through.
        /// </summary>
        private void BaseItem_StateChangedEvent(object sender, BaseItemStateChangeEventArgs eventArgs)
        {
            FireBaseItemStateChange(sender, eventArgs);
        }

        /// <summary>
        /// Adds the item if its Id is new, otherwise merges it into the stored item and returns the
        /// stored object, not the argument. Signals fire only after the write lock is released, and
        /// only when Update reports a change or the item was newly added.
        /// </summary>
        private BaseItem UpdateItem(BaseItem baseItem)
        {
            BaseItem updatedBaseItem = null;
            bool itemUpdated = false;
            bool itemAdded = false;
            _lock.EnterWriteLock();
            try
            {
                if (_itemsById.TryGetValue(baseItem.Id, out updatedBaseItem))
                {
                    // On a parent change, the stored object moves from the old parent's set to the
                    // new one before Update runs. Its kind entry is not touched here.
                    if (updatedBaseItem.ParentGuid != baseItem.ParentGuid)
                    {
                        Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Existing baseitem: {0} is changing parent. Source: {1} destination: {2}", updatedBaseItem.Name, updatedBaseItem.ParentGuid, baseItem.ParentGuid));
                        HashSet<BaseItem> byParent;
                        if (_itemsByParent.TryGetValue(updatedBaseItem.ParentGuid, out byParent))
                        {
                            byParent.Remove(updatedBaseItem);

                            // If the removal of the baseItem results in an empty HashSet, it is completely removed to save memory.
                            if (byParent.Count == 0)
                            {
                                _itemsByParent.Remove(updatedBaseItem.ParentGuid);
                            }
                        }

                        if (!_itemsByParent.TryGetValue(baseItem.ParentGuid, out byParent))
                        {
                            byParent = new HashSet<BaseItem>();
                            _itemsByParent.Add(baseItem.ParentGuid, byParent);
                        }
                        // The stored object, not the incoming one, goes into the new parent's set,
                        // because it remains the single instance kept in every index.
                        byParent.Add(updatedBaseItem);
                    }
                    // Update's return value decides whether SignalItemUpdated fires after the lock
                    // is released.
                    itemUpdated = updatedBaseItem.Update(baseItem);
                }
                else
                {
                    // Dictionary.Add throws if another item with a different Id but the same Guid
                    // already exists. Because the item is not yet stored or subscribed when that
                    // happens, the indexes stay consistent.
                    _itemsByGuid.Add(baseItem.Guid, baseItem);
                    // The stored item is subscribed only once, at insertion; later updates reuse
                    // the same object and add no second handler.
                    baseItem.StateChangedEvent += BaseItem_StateChangedEvent;

                    _itemsById.Add(baseItem.Id, baseItem);
                    HashSet<BaseItem> byParent;
                    if (!_itemsByParent.TryGetValue(baseItem.ParentGuid, out byParent))
                    {
                        byParent = new HashSet<BaseItem>();
                        _itemsByParent.Add(baseItem.ParentGuid, byParent);
                    }
                    byParent.Add(baseItem);
                    Guid kind = TypeConverter.GetKind(baseItem);
                    HashSet<BaseItem> byKind;
                    if (!_itemsByKind.TryGetValue(kind, out byKind))
                    {
                        byKind = new HashSet<BaseItem>();
                        _itemsByKind.Add(kind, byKind);
                    }
                    byKind.Add(baseItem);
                    updatedBaseItem = baseItem;
                    itemAdded = true;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
            if (itemUpdated)
                SignalItemUpdated(updatedBaseItem);
            if (itemAdded)
                SignalItemAdded(updatedBaseItem);
            return updatedBaseItem;
        }

        /// <summary>
        /// Reconciles the items under one parent against the ids reported as present and as
        /// disabled, and returns the ids of items in neither set for the caller to delete. The
        /// caller holds the read lock. For example, an item with Enabled false found in itemIds
        /// raises an Enabled system event and becomes enabled. An item whose Enabled is still null
        /// becomes enabled with no event.
        /// </summary>
        private List<string> DoUpdateItemAvailableList(Guid parentId, HashSet<string> itemIds, HashSet<string> disabledItems)
        {
            List<string> itemsToDelete = new List<string>();

            // One timestamp is taken for the whole pass, so all events raised by a single
            // reconciliation carry the same time.
            DateTime timestamp = DateTime.UtcNow;
            
            HashSet<BaseItem> byParent;
            if (_itemsByParent.TryGetValue(parentId, out byParent))
            {
                // Only item properties change in this loop; index changes are left to DeleteItem
                // after the caller has released the read lock.
                foreach (var item in byParent)
                {
                    // check if the current item is still valid
                    if ((itemIds != null) && (itemIds.Contains(item.Id)))
                    {
                        BaseEvent systemEvent = null;
                        if (item.Enabled.HasValue)
                        {
                            if (item.Enabled == false)
                            {
                                // if so, check if it was disabled before.
                                systemEvent = TypeConverter.CreateSystemEvent(TypeConverter.GetItemFQID(item, parentId), item.Name,
                            StateEventConverter.ConvertToEvent("Enabled", true, item), EventMessageIds.Enabled, timestamp);
                                ((ESEnvironmentManager)EnvironmentManager.Instance).ConfigurationChanged(item);
                            }
                        }

                        // Set even when no event was raised, which turns a null Enabled into true;
                        // Unknown is cleared because the parent reported this item.
                        item.Enabled = true;

                        item.Unknown = false;

                        if (systemEvent != null)
                        {
                            // The event is passed to the rule engine after the item's flags have
                            // been updated.
                            Server.Instance.GetRuleEngine().ProcessEvent(systemEvent, false, false);
                        }
                    }
                    else if ((disabledItems != null) && (disabledItems.Contains(item.Id)))
                    {
                        BaseEvent systemEvent = null;
                        if (item.Enabled.HasValue)
                        {
                            if (item.Enabled == true)
                            {
                                // check if it was enabled before.
                                systemEvent = TypeConverter.CreateSystemEvent(TypeConverter.GetItemFQID(item, parentId), item.Name,
                            StateEventConverter.ConvertToEvent("Enabled", false, item), EventMessageIds.Disabled, timestamp);
                                ((ESEnvironmentManager)EnvironmentManager.Instance).ConfigurationChanged(item);
                            }
                        }

                        // Mirrors the enabled branch: only a true-to-false change raises the
                        // Disabled event, while null simply becomes false.
                        item.Enabled = false;

                        item.Unknown = false;

                        if (systemEvent != null)
                        {
                            Server.Instance.GetRuleEngine().ProcessEvent(systemEvent, false, false);
                        }
                    }
                    // mark it for deletion otherwise.
                    else
                    {
                        // Present in neither list, or both lists were null, so the item is treated
                        // as gone from this parent.
                        itemsToDelete.Add(item.Id);
                    }
                }
            }

            return itemsToDelete;
        }

        #region IDisposable Members

        /// <summary>
        /// Guarded by _disposed so repeated Dispose calls release the lock only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _lock.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion

        #region Get singleton instance of ItemStatus
        
        public static ItemStatus getInstance()
        {
            return _instance;
        }
        #endregion

        #region DRARIVELNodes

        /// <summary>
        /// Set status of newly detected item.
        /// </summary>
        public BaseItem UpdateDrarivelItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // The Guid doubles as the item's Id string, so both lookups by Guid and by its text
            // form find the plug-in item.
            Guid itemGuid = ConstructObjectId(item.FQID);
            PlugInItem baseItem = new PlugInItem(item.FQID.ParentId, item.FQID.Kind, itemGuid.ToString(), item.Name, itemGuid, item);
            // PlugInItem instances skip the configuration-change notification in the Signal
            // methods.
            return UpdateItem(baseItem);
        }

        /// <summary>
        /// Set status of newly detected enabled item.
        /// </summary>
        public BaseItem UpdateEnabledDrarivelItem(Item item)
        {
            // Enabled is set after UpdateItem has released the lock and fired its signals, on the
            // stored object it returned.
            BaseItem baseItem = UpdateDrarivelItem(item);
            baseItem.Enabled = true;
            return baseItem;
        }
        #endregion

        #region Item

        /// <summary>
        /// Set status of newly detected item.
        /// </summary>
        public BaseItem UpdateItem(Guid parentId, Guid itemId, ItemType itemType, int subtype, string name)
        {
            // The Id is the Guid's text form, which keeps Item(string) and Item(Guid) consistent
            // for items created here.
            BaseItem baseItem = new BaseItem(parentId, itemType, itemId.ToString(), name, itemId);
            baseItem.Subtype = (int)subtype;
            return UpdateItem(baseItem);
        }

        /// <summary>
        /// add a new item (only used during registration and config update)
        /// </summary>
        public void AddItem(BaseItem baseItem)
        {
            if (baseItem == null)
                throw new ArgumentNullException("baseItem");
            bool itemAdded = false;

            _lock.EnterWriteLock();
            try
            {
                // When the Id is already present, the call leaves the stored item unchanged,
                // unlike UpdateItem, which merges into it.
                if (!_itemsById.ContainsKey(baseItem.Id))
                {
                    // A Guid that another item holds throws here, before the item is stored.
                    _itemsByGuid.Add(baseItem.Guid, baseItem);
                    baseItem.StateChangedEvent += BaseItem_StateChangedEvent;

                    _itemsById.Add(baseItem.Id, baseItem);
                    HashSet<BaseItem> byParent;
                    if (!_itemsByParent.TryGetValue(baseItem.ParentGuid, out byParent))
                    {
                        byParent = new HashSet<BaseItem>();
                        _itemsByParent.Add(baseItem.ParentGuid, byParent);
                    }
                    byParent.Add(baseItem);
                    Guid kind = TypeConverter.GetKind(baseItem);
                    HashSet<BaseItem> byKind;
                    if (!_itemsByKind.TryGetValue(kind, out byKind))
                    {
                        byKind = new HashSet<BaseItem>();
                        _itemsByKind.Add(kind, byKind);
                    }
                    byKind.Add(baseItem);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
            if (itemAdded)
                SignalItemAdded(baseItem);

        }

        #endregion

        #region EnabledItem

        /// <summary>
        /// Set status of newly detected enabled item.
        /// </summary>
        public BaseItem UpdateEnabledItem(Guid parentId, Guid itemId, ItemType itemType, int subtype, string name)
        {
            // As with the plug-in variant, Enabled becomes true only after the update and its
            // signals have completed.
            BaseItem baseItem = UpdateItem(parentId, itemId, itemType, subtype, name);
            baseItem.Enabled = true;
            return baseItem;
        }

        #endregion

        #region AlarmState

        /// <summary>
        /// Marks every child of the parent as Unknown. A later reconciliation clears the flag for
        /// each child the parent still reports.
        /// </summary>
        public void SetUnknownStateOnAllItems(Guid parentId)
        {
            // first update all item state.
            _lock.EnterReadLock();
            // A read lock is enough because only item properties change, not the index
            // collections.
            try
            {
                HashSet<BaseItem> byParent;
                if (_itemsByParent.TryGetValue(parentId, out byParent))
                {
                    byParent.ToList().ForEach(x => x.Unknown = true);
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }


        /// <summary>
        /// Copies new and in-progress alarm counts onto items matched by the Guid's text form;
        /// states for unknown ids are ignored.
        /// </summary>
        public void SetItemAlarmStates(List<DeviceAlarmState> states)
        {
            // first update all item state.
            _lock.EnterReadLock();
            try
            {
                foreach (DeviceAlarmState s in states)
                {
                    BaseItem item;
                    if (_itemsById.TryGetValue(s.Id.ToString(), out item))
                    {
                        item.NewAlarms = s.New;
                        item.InProgressAlarms = s.InProgress;
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }


        #endregion

        #region Delete

        /// <summary>
        /// get all items for parent (agentpath or hardware)
        /// </summary>
        public virtual ReadOnlyCollection<String> GetAllItemsForParent(Guid parentId)
        {
            _lock.EnterReadLock();
            try
            {
                List<String> result = new List<string>();
                HashSet<BaseItem> byParent = null;
                if (_itemsByParent.TryGetValue(parentId, out byParent))
                {
                    // Returns a snapshot of Ids, so callers may delete items while iterating the
                    // result.
                    result.AddRange(byParent.ToList().ConvertAll(x => x.Id));
                }
                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// delete all items for parent (agentpath or hardware)
        /// </summary>
        public void DeleteAllItemsForParent(Guid parentId)
        {
            HashSet<BaseItem> byParent = null;
            List<BaseItem> itemsToDelete = new List<BaseItem>();

            _lock.EnterWriteLock();
            try
            {
                if (_itemsByParent.TryGetValue(parentId, out byParent))
                {
                    // The parent's whole set is dropped after the loop, so items are not removed
                    // from it one by one here.
                    foreach (var item in byParent)
                    {
                        _itemsById.Remove(item.Id);
                        _itemsByGuid.Remove(item.Guid);
                        _itemsByKind[TypeConverter.GetKind(item)].Remove(item);
                        itemsToDelete.Add(item);

                        //remove as a global handler for each item
                        item.StateChangedEvent -= BaseItem_StateChangedEvent;
                    }
                    _itemsByParent.Remove(parentId);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // A non-null set means the parent existed; the database delete and signal then run for
            // each removed item without holding the lock.
            if (byParent != null)
            {
                // Not locked for writing...
                foreach (var item in itemsToDelete)
                {
                    _server.getsqlManager().deleteStatus(item.Id);
                    SignalItemDeleted(item);
                }
            }
        }

        /// <summary>
        /// delete a specific item
        /// </summary>
        public void DeleteItem(string id)
        {
            BaseItem baseItem = null;
            _lock.EnterWriteLock();
            try
            {
                if (_itemsById.TryGetValue(id, out baseItem))
                {
                    _itemsById.Remove(id);
                    _itemsByGuid.Remove(baseItem.Guid);
                    _itemsByKind[TypeConverter.GetKind(baseItem)].Remove(baseItem);
                    HashSet<BaseItem> byParent;
                    if (_itemsByParent.TryGetValue(baseItem.ParentGuid, out byParent))
                    {
                        byParent.Remove(baseItem);

                        // If the removal of the baseItem results in an empty HashSet, it is completely removed to save memory.
                        if (byParent.Count == 0)
                        {
                            _itemsByParent.Remove(baseItem.ParentGuid);
                        }
                    }

                    //remove as global event handler
                    baseItem.StateChangedEvent -= BaseItem_StateChangedEvent;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            if (baseItem != null)
            {
                // Not locked for writing...
                _server.getsqlManager().deleteStatus(id);
                SignalItemDeleted(baseItem);
            }
        }

        /// <summary>
        /// Reconciles one parent under a read lock, then deletes the leftovers through DeleteItem,
        /// which takes the write lock itself.
        /// </summary>
        public void UpdateItemAvailableList(Guid parentId, HashSet<string> itemIds, HashSet<string> disabledItemIds)
        {
            List<string> itemsToDelete = new List<string>();

            _lock.EnterReadLock();
            try
            {
                itemsToDelete = DoUpdateItemAvailableList(parentId, itemIds, disabledItemIds);
            }
            finally
            {
                _lock.ExitReadLock();
            }

            foreach (var itemId in itemsToDelete)
            {
                DeleteItem(itemId);
            }
        }


        /// <summary>
        /// Same as the single-parent form, but every parent is checked against the same id sets.
        /// All deletions are gathered first and applied after the read lock is released.
        /// </summary>
        public void UpdateItemAvailableList(IEnumerable<Guid> parentIds, HashSet<string> itemIds, HashSet<string> disabledItemIds)
        {
            if (parentIds == null)
                throw new ArgumentNullException("parentIds");
            List<string> itemsToDelete = new List<string>();
            _lock.EnterReadLock();
            try
            {
                foreach (var parentId in parentIds)
                    itemsToDelete.AddRange(DoUpdateItemAvailableList(parentId, itemIds, disabledItemIds));
            }
            finally
            {
                _lock.ExitReadLock();
            }

            foreach (var itemId in itemsToDelete)
            {
                DeleteItem(itemId);
            }
        }

        #endregion
        #region Get status of a specific item
        
        /// <summary>
        /// Tries the string as an Id first, then, if it parses as a Guid, as a Guid key. Null or
        /// empty input returns null without taking the lock.
        /// </summary>
        public virtual BaseItem Item(string id)
        {
            if (String.IsNullOrEmpty(id))
                return null;

            _lock.EnterReadLock();
            try
            {
                BaseItem item;
                if (_itemsById.TryGetValue(id, out item))
                    return item;
                Guid guid;
                if (Guid.TryParse(id, out guid))
                {
                    if (_itemsByGuid.TryGetValue(guid, out item))
                        return item;
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
            return null;
        }

        public virtual BaseItem Item(Guid id)
        {
            _lock.EnterReadLock();
            try
            {
                BaseItem item;
                if (_itemsByGuid.TryGetValue(id, out item))
                    return item;
            }
            finally
            {
                _lock.ExitReadLock();
            }
            return null;
        }

        #endregion

        #region Query item status

        /// <summary>
        /// Returns only items whose Enabled is true, each wrapped as a DeviceItem whose server id
        /// is derived from the item's parent Guid; an unknown kind gives an empty collection.
        /// </summary>
        public ReadOnlyCollection<Item> GetItemsByKind(Guid kind)
        {
            _lock.EnterReadLock();
            try
            {
                List<Item> result = new List<Item>();
                if (_itemsByKind.ContainsKey(kind))
                {
                    foreach (BaseItem item in _itemsByKind[kind].Where(b => ((b.Enabled != null) && (b.Enabled.Value))))
                    {
                        ServerId sid = TypeConverter.GetServerId(item.ParentGuid);
                        result.Add(new VideoOS.Event.Server.DRARIVEL.Environment.ESConfigurationAsync.DeviceItem(sid, item));
                    }
                }
                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get Status for all cameras (or in general hardware devices)
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ReadOnlyCollection<BaseItem> GetAllBaseItems()
        {
            _lock.EnterReadLock();
            try
            {
                List<BaseItem> itemsReturned = new List<BaseItem>();
                // The list is a copy, so the result stays stable after the lock is released,
                // though the item objects themselves are shared.
                itemsReturned.AddRange(_itemsById.Values);
                return itemsReturned.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Get Status according to type
        /// </summary>
        public ReadOnlyCollection<BaseItem> GetItemsByType(ItemType itemType)
        {
            // Scans all items rather than an index, keeping only those that are enabled and of the
            // requested type.
            _lock.EnterReadLock();
            try
            {
                List<BaseItem> statusForSpecificType = new List<BaseItem>();
                foreach (BaseItem st in _itemsById.Values)
                {
                    if (st.Enabled != null && st.Enabled.Value)
                    {
                        if (st.Type.Equals(itemType))
                        {
                            statusForSpecificType.Add(st);
                        }
                    }
                }
                return statusForSpecificType.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        #endregion
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        public void Start()
        {
            // After Start, each notification's sender is read as ServerRegisteredServices and
            // turned into server items through UpdateItem.
            _registeredServiceChangedDisposable = _registeredServiceChangedObservable.Subscribe(r => UpdateRegisteredServices(r.Sender as ServerRegisteredServices));
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        public void Close()
        {
            if (_registeredServiceChangedDisposable != null)
                _registeredServiceChangedDisposable.Dispose();
        }

        /// <summary>
        /// Publishes each service registered on the default host as a Server-type item with an
        /// empty parent Guid, keyed by the service instance. LPR services are left out.
        /// </summary>
        private void UpdateRegisteredServices(ServerRegisteredServices registeredServices)
        {
            // update base server status
            var serviceInfo = registeredServices.GetServiceInfo(ServerConfigManager.Instance.DefaultHostGuid);

            foreach (var info in serviceInfo)
                // exception: don't publish these lpr services ... since each camera will have a LPR btn
                if (info.ServiceType != Central.Util.Constants.LprServiceType)
                {
                    BaseItem localSettingsItem = new BaseItem(Guid.Empty, ItemType.Server, info.ServiceInfo.instance.ToString(), info.ServiceInfo.name, info.ServiceInfo.instance);
                    // Only the first URI is considered; when it is empty or does not parse, the
                    // item's Uri is left unset.
                    if (info.Uris != null)
                    {
                        // Is set to the first uri each time
                        var uriString = info.Uris.FirstOrDefault();
                        Uri uriToSet;
                        if (!string.IsNullOrEmpty(uriString) &&
                            Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out uriToSet))
                        {
                            localSettingsItem.Uri = uriToSet;
                        }
                    }
                    // Goes through UpdateItem, so a service seen before is merged into its stored
                    // item rather than added again.
                    UpdateItem(localSettingsItem);
                }
        }


        /// <summary>
        /// Clears and rebuilds the whole group map under the write lock, so readers never see a
        /// partly rebuilt map.
        /// </summary>
        internal void UpdateCameraGroup(ServerConfiguration config)
        {
            _lock.EnterWriteLock();
            try
            {
                _cameraGroups.Clear();
                UpdateCameraGroup(config.CameraGroups);
            } finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Recurses into nested groups and flattens them into the same map. The caller must hold
        /// the write lock, and each element is cast to CameraGroup. A group id seen twice makes Add
        /// throw.
        /// </summary>
        private void UpdateCameraGroup(IEnumerable<Group> cameraGroups)
        {
            foreach (CameraGroup cameraGroup in cameraGroups)
            {
                _cameraGroups.Add(cameraGroup.GroupId, cameraGroup.Cameras.ToList());

                UpdateCameraGroup(cameraGroup.CameraGroups);
            }
        }

        /// <summary>
        /// Returns the cameras' DeviceIds for the group, or an empty collection for an unknown
        /// group id; nested groups' cameras are not included.
        /// </summary>
        internal virtual IReadOnlyCollection<Guid> GetCameraIdsByGroupId(Guid groupId)
        {
            _lock.EnterReadLock();
            try
            {
                if (_cameraGroups.TryGetValue(groupId, out List<Camera> cameras))
                {
                    return cameras.ConvertAll(x => x.DeviceId).AsReadOnly();
                }

                return new List<Guid>().AsReadOnly();
            } finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Releases the lock; Close, not Dispose, ends the registered-service subscription.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    public class BaseItemAddedEventArgs : EventArgs
    {
        /// <summary>
        /// The Id of the item that was added, set by SignalItemAdded.
        /// </summary>
        public string ItemId
        {
            get;
            set;
        }
    }
}
