/*
 * Caches event-server items in four indexes (by string id, by Guid, by parent Guid and by kind),
 * all guarded by one reader-writer lock. It raises added, deleted, state-changed and
 * configuration-changed notifications for these items. AddItem, UpdateItem and the delete methods
 * change the indexes under the write lock. They release the lock before touching the status
 * repository or raising events, so handlers run without it. Start must run before GetItemsByKind
 * or any registered-service notification, because it supplies the server config manager and server
 * id provider those paths use.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using System.Globalization;
using VideoOS.EventServer.Common.Domain.Config;
using System.Reactive;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain.Repository;
using Integration::VideoOS.Shared.ServerAPI;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.Central.Util;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// Repository of selected items on the management client 
    /// </summary>
    public partial class ItemRepository : IItemRepository, IDisposable
    {
        /// <summary>
        /// Primary index. An id present here means the item is also in _itemsByGuid, in its
        /// parent's set and in its kind's set.
        /// </summary>
        private readonly Dictionary<string, BaseItem> _itemsById;
        private readonly Dictionary<Guid, BaseItem> _itemsByGuid;
        /// <summary>
        /// DeleteItem and a parent change drop a set when its last item leaves, so a missing key
        /// means the parent has no stored children.
        /// </summary>
        private readonly Dictionary<Guid, HashSet<BaseItem>> _itemsByParent;
        /// <summary>
        /// Keyed by KindProvider.GetKind. Sets left empty stay in the map, which lets the delete
        /// methods index it directly.
        /// </summary>
        private readonly Dictionary<Guid, HashSet<BaseItem>> _itemsByKind;
        /// <summary>
        /// Each call of the full constructor sets this, so getInstance returns the most recently
        /// built repository, or null if none was built.
        /// </summary>
        private static ItemRepository _instance;
        /// <summary>
        /// Recursion is allowed so a thread holding the lock can enter it again. Only the
        /// dictionaries need the write lock; several read-locked methods still change flags on
        /// items.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock;
        private bool _disposed = false;
        private readonly IStatusRepository _statusRepository;
        private readonly IAuditLogger _auditLogger;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly bool _isAccessControlFeatureEnabled;
        /// <summary>
        /// Created in Start; GetItemsByKind dereferences it.
        /// </summary>
        private IServerIdProvider _serverIdProvider;

        private readonly ILogger _logger;
        private IServerConfigManager _serverConfigManager;

        private readonly IClient _eventRestClient;

        private IAccessControlRepository _accessControlRepository;

        public event EventHandler<BaseItemAddedEventArgs> BaseItemAddedEvent;

        public event EventHandler<BaseItemDeletedEventArgs> BaseItemDeletedEvent;

        public event EventHandler<BaseItemStateChangeEventArgs> ItemStateChangedEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemRepository(IClient eventRestClient, IStatusRepository statusRepository, IObservable<EventPattern<object>> registeredServiceChangedObservable, IAuditLogger auditLogger, IConfigurationChangedHandler esConfigurationChangedHandler, IConfigFilterManager configFilterManager, bool isAccessControlFeatureEnabled, ILogger logger)
        {
            _statusRepository = statusRepository ?? throw new ArgumentNullException(nameof(statusRepository));
            _registeredServiceChangedObservable = registeredServiceChangedObservable ?? throw new ArgumentNullException(nameof(registeredServiceChangedObservable));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger)); ;
            _esConfigurationChangedHandler = esConfigurationChangedHandler ?? throw new ArgumentNullException(nameof(esConfigurationChangedHandler)); ;
            _eventRestClient = eventRestClient ?? throw new ArgumentNullException(nameof(eventRestClient));
            _configFilterManager = configFilterManager;
            _isAccessControlFeatureEnabled = isAccessControlFeatureEnabled;
            _logger = logger;

            _instance = this;

            _itemsById = new Dictionary<string, BaseItem>();
            _itemsByGuid = new Dictionary<Guid, BaseItem>();
            _itemsByParent = new Dictionary<Guid, HashSet<BaseItem>>();
            _itemsByKind = new Dictionary<Guid, HashSet<BaseItem>>();
            _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        /// <summary>
        /// Sets no fields, so the dictionaries, lock and dependencies stay null. Only the other
        /// constructor yields an instance the members below can use.
        /// </summary>
        public ItemRepository()
        {

        }

        /// <summary>
        /// Prefers the FQID's object id and falls back to the server id, e.g. an ObjectId of
        /// Guid.Empty with ServerId.Id S gives S.
        /// </summary>
        private static Guid ConstructObjectId(FQID fqid)
        {
            if (fqid.ObjectId != Guid.Empty)
                return fqid.ObjectId;

            return fqid.ServerId.Id;
        }

        public static ItemRepository getInstance()
        {
            return _instance;
        }

        #region UpdateDrarivelItem
        /// <summary>
        /// Update item in repository from BaseItem. The Enabled flag will not be changed for the item.
        /// </summary>
        public BaseItem UpdateDrarivelItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // The string id is this Guid's default "D" text, so both Item(string) and Item(Guid)
            // find the resulting item.
            Guid itemId = ConstructObjectId(item.FQID);

            // Parent comes from FQID.ParentId and kind from FQID.Kind; both the string id and the
            // Guid derive from itemId.
            PlugInItem plugInItem = new PlugInItem(
                item.FQID.ParentId, 
                item.FQID.Kind, 
                itemId.ToString(), 
                item.Name,
                itemId, 
                item,
                _auditLogger,
                _configFilterManager);

            return UpdateItem(plugInItem);
        }
        #endregion

        #region UpdateEnabledDrarivelItem
        /// <summary>
        /// Enabled is set on the returned stored item after UpdateItem has released the lock and
        /// signalled, so a newly added item is announced before it is marked enabled.
        /// </summary>
        public BaseItem UpdateEnabledDrarivelItem(Item item)
        {
            BaseItem result = UpdateDrarivelItem(item);
            result.Enabled = true;
            return result;
        }
        #endregion

        #region UpdateItem
        /// <summary>
        /// Merges baseItem into the stored item with the same Id, or adds it when none exists. It
        /// returns the instance held by the repository, which need not be baseItem.
        /// </summary>
        private BaseItem UpdateItem(BaseItem baseItem)
        {
            BaseItem existingItem = null;
            bool changed = false;

            _lock.EnterWriteLock();
            try
            {
                if (_itemsById.TryGetValue(baseItem.Id, out existingItem))
                {
                    // Moves the stored item between parent sets before the merge, dropping the old
                    // parent's set if this empties it.
                    if (existingItem.ParentGuid != baseItem.ParentGuid)
                    {
                        _logger.LogDebug(string.Format(CultureInfo.InvariantCulture, "Existing baseitem: {0} is changing parent. Source: {1} destination: {2}", existingItem.Name,
                            existingItem.ParentGuid, baseItem.ParentGuid));
                        HashSet<BaseItem> items;
                        if (_itemsByParent.TryGetValue(existingItem.ParentGuid, out items))
                        {
                            items.Remove(existingItem);
                            if (items.Count == 0)
                                _itemsByParent.Remove(existingItem.ParentGuid);
                        }
                        if (!_itemsByParent.TryGetValue(baseItem.ParentGuid, out items))
                        {
                            items = new HashSet<BaseItem>();
                            _itemsByParent.Add(baseItem.ParentGuid, items);
                        }

                        // The stored instance, not baseItem, goes into the new set, since only
                        // stored instances live in the indexes.
                        items.Add(existingItem);
                    }
                    // Update is called on the existing item since data needs to be merged.
                    changed = existingItem.Update(baseItem);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // Another thread can add the same id after the lock is released; AddItem ignores
            // duplicates, so the stored item is looked up again and returned.
            if (existingItem == null)
            {
                AddItem(baseItem);
                existingItem = Item(baseItem.Id) ?? baseItem;
            }
            // Only a merge that reports a change signals here; a fresh add was already announced
            // by AddItem.
            if (changed)
                SignalItemUpdated(existingItem);

            return existingItem;
        }
        #endregion

        /// <summary>
        /// Runs inside the read lock taken by UpdateItemAvailableList and changes only item flags.
        /// Ids to remove are returned instead of deleted, because ReaderWriterLockSlim does not let
        /// a thread holding the read lock take the write lock.
        /// </summary>
        private List<string> DoUpdateItemAvailableList(Guid parentId, HashSet<string> itemIds, HashSet<string> disabledItems)
        {
            List<string> deletedIds = new List<string>();

            // One timestamp is shared by every event posted in this pass.
            DateTime now = DateTime.UtcNow;

            HashSet<BaseItem> items;
            if (_itemsByParent.TryGetValue(parentId, out items))
            {
                foreach (BaseItem item in items)
                {
                    // itemIds is checked first, so an id in both sets is enabled. An id in neither
                    // set is returned for deletion, and with both sets null every child of the
                    // parent is.
                    if (itemIds != null && itemIds.Contains(item.Id))
                    {
                        // A transition is signalled only when Enabled already held the opposite
                        // value; an item whose Enabled is null becomes enabled silently. Example:
                        // Enabled false and listed in itemIds gives ConfigurationChanged, an
                        // Enabled event stamped with the shared time, then Enabled true.
                        if (item.Enabled.HasValue)
                        {
                            if (item.Enabled.Value == false)
                            {
                                // signal config changed for an item that was disabled but now has been enabled
                                _esConfigurationChangedHandler.ConfigurationChanged(item);

                                // Blocks until the post completes while the caller holds the read
                                // lock. An exception here propagates before this item's flags are
                                // set, and later items and all deletions are skipped.
                                _eventRestClient.Events_PostAsync(
                                     new PostEventBody
                                     {
                                         Source = item.Id,
                                         Type = EventMessageIds.Enabled,
                                         Time = now
                                     }, false).ConfigureAwait(false).GetAwaiter().GetResult();
                            }
                        }
                        item.Enabled = true;
                        item.Unknown = false;
                    }
                    else if (disabledItems != null && disabledItems.Contains(item.Id))
                    {
                        // Mirrors the enabled branch: only a known true value produces a Disabled
                        // event.
                        if (item.Enabled.HasValue)
                        {
                            if (item.Enabled.Value == true)
                            {
                                // signal config changed for an item that was enabled but now has been disabled
                                _esConfigurationChangedHandler.ConfigurationChanged(item);

                                _eventRestClient.Events_PostAsync(
                                     new PostEventBody
                                     {
                                         Source = item.Id,
                                         Type = EventMessageIds.Disabled,
                                         Time = now
                                     }, false).ConfigureAwait(false).GetAwaiter().GetResult();
                            }
                        }
                        item.Enabled = false;
                        item.Unknown = false;
                    }
                    else
                    {
                        deletedIds.Add(item.Id);
                    }
                }
            }

            return deletedIds;
        }

        #region AddItem

        private void FireBaseItemAdded(BaseItemAddedEventArgs e)
        {
            BaseItemAddedEvent?.Invoke(this, e);
        }

        private void FireBaseItemDeleted(BaseItemDeletedEventArgs e)
        {
            BaseItemDeletedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Re-raises with the original sender, which is the item whose state changed.
        /// </summary>
        private void FireBaseItemStateChange(object sender, BaseItemStateChangeEventArgs eventArgs)
        {
            ItemStateChangedEvent?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Called by AddItem after its lock is released. PlugInItem instances get only the added
        /// event; other items also trigger a configuration change.
        /// </summary>
        private void SignalItemAdded(BaseItem baseItem)
        {
            var e = new BaseItemAddedEventArgs
            {
                ItemId = baseItem.Id,
                ItemType = baseItem.Type
            };

            FireBaseItemAdded(e);

            if (!(baseItem is PlugInItem))
            {   // no need to do this for all DRARIVEL items added.
                _esConfigurationChangedHandler.ConfigurationChanged(baseItem);
            }
        }

        /// <summary>
        /// Called after the deletion lock is released and the item's status has been removed.
        /// </summary>
        private void SignalItemDeleted(BaseItem baseItem)
        {
            var e = new BaseItemDeletedEventArgs
            {
                ItemId = baseItem.Id,
                ItemType = baseItem.Type
            };

            FireBaseItemDeleted(e);

            if (!(baseItem is PlugInItem))
            {   // no need to do this for all DRARIVEL items being removed.
                _esConfigurationChangedHandler.ConfigurationChanged(baseItem);
            }
        }

        /// <summary>
        /// Updates raise no event of their own, only a configuration change for items that are not
        /// PlugInItem.
        /// </summary>
        private void SignalItemUpdated(BaseItem baseItem)
        {
            if (!(baseItem is PlugInItem))
            {   // no need to do this for all DRARIVEL items updated.
                _esConfigurationChangedHandler.ConfigurationChanged(baseItem);
            }
        }

        private void BaseItem_StateChangedEvent(object sender, BaseItemStateChangeEventArgs eventArgs)
        {
            FireBaseItemStateChange(sender, eventArgs);
        }
        #endregion

        #region DeleteItem

        /// <exception cref="ArgumentNullException">If item is null</exception>
        public void AddItem(BaseItem baseItem)
        {
            // An id that is already stored makes the call a no-op with no event; merging into an
            // existing item is done by UpdateItem.
            if (baseItem == null)
                throw new ArgumentNullException(nameof(baseItem));

            bool added = false;
            _lock.EnterWriteLock();
            try
            {
                if (_itemsById.ContainsKey(baseItem.Id) == false)
                {
                    // Adding throws when another item already has this Guid under a different id,
                    // before the item is stored or subscribed.
                    _itemsByGuid.Add(baseItem.Guid, baseItem);
                    // Subscribed once, on first add, and unsubscribed by both delete methods, so
                    // state changes of stored items reach ItemStateChangedEvent.
                    baseItem.StateChangedEvent += BaseItem_StateChangedEvent;
                    _itemsById.Add(baseItem.Id, baseItem);

                    HashSet<BaseItem> items;
                    if (_itemsByParent.TryGetValue(baseItem.ParentGuid, out items) == false)
                    {
                        items = new HashSet<BaseItem>();
                        _itemsByParent.Add(baseItem.ParentGuid, items);
                    }
                    items.Add(baseItem);

                    var kind = KindProvider.GetKind(baseItem);
                    if (!_itemsByKind.TryGetValue(kind, out items))
                    {
                        items = new HashSet<BaseItem>();
                        _itemsByKind.Add(kind, items);
                    }
                    items.Add(baseItem);

                    added = true;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // Signalled outside the lock so handlers can read or change the repository.
            if (added)
                SignalItemAdded(baseItem);
        }

        /// <summary>
        /// Builds a BaseItem whose string id is itemId.ToString() and merges or adds it through
        /// UpdateItem.
        /// </summary>
        public BaseItem UpdateItem(Guid parentId, Guid itemId, ItemType itemType, int subtype, string name)
        {
            BaseItem item = new BaseItem(parentId, itemType, itemId.ToString(), name, itemId, _auditLogger, _configFilterManager)
            {
                Subtype = subtype
            };

            return UpdateItem(item);
        }
        #endregion

        #region UpdateEnabledItem
        /// <summary>
        /// As with UpdateEnabledDrarivelItem, Enabled is set only after the item has been stored
        /// and signalled.
        /// </summary>
        public BaseItem UpdateEnabledItem(Guid parentId, Guid itemId, ItemType itemType, int subtype, string name)
        {
            BaseItem result = UpdateItem(parentId, itemId, itemType, subtype, name);
            result.Enabled = true;
            return result;
        }
        #endregion

        #region SetUnknownStateOnAllItems
        /// <summary>
        /// Flags every child of parentId as Unknown and returns their Guids, or an empty list for
        /// an unknown parent. Only item flags change, so the read lock is enough.
        /// </summary>
        public List<Guid> SetUnknownStateOnAllItems(Guid parentId)
        {
            _lock.EnterReadLock();
            try
            {
                var childrenIds = new List<Guid>();

                if (_itemsByParent.TryGetValue(parentId, out var items))
                {
                    items.ToList().ForEach(x =>
                    {
                        x.Unknown = true;
                        childrenIds.Add(x.Guid);
                    });
                }

                return childrenIds;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
        #endregion

        /// <summary>
        /// Matches each entry by entry.Id.ToString() against string ids only, with no Guid
        /// fallback. Entries with no stored item are ignored.
        /// </summary>
        public void SetItemAlarmStates(List<DeviceAlarmState> states)
        {
            _lock.EnterReadLock();
            try
            {
                foreach (var entry in states)
                {
                    if (_itemsById.TryGetValue(entry.Id.ToString(), out var item))
                    {
                        item.NewAlarms = entry.New;
                        item.InProgressAlarms = entry.InProgress;
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        #region GetAllItemsForParent
        /// <summary>
        /// Returns a snapshot of the child ids that later repository changes do not alter; an
        /// unknown parent gives an empty collection.
        /// </summary>
        public virtual ReadOnlyCollection<string> GetAllItemsForParent(Guid parentId)
        {
            _lock.EnterReadLock();
            try
            {
                List<string> result = new List<string>();
                HashSet<BaseItem> items;
                if (_itemsByParent.TryGetValue(parentId, out items))
                {
                    result.AddRange(items.ToList().ConvertAll(x => x.Id));
                }

                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
        #endregion

        #region DeleteAllItemsForParent
        /// <summary>
        /// Removes the parent's whole set and each child from the other indexes under the write
        /// lock. Statuses are deleted and deletions signalled only after the lock is released.
        /// </summary>
        public void DeleteAllItemsForParent(Guid parentId)
        {
            HashSet<BaseItem> items = null;
            List<BaseItem> itemsDeleted = new List<BaseItem>(); ;

            _lock.EnterWriteLock();
            try
            {
                if (_itemsByParent.TryGetValue(parentId, out items))
                {
                    foreach (var item in items)
                    {
                        _itemsById.Remove(item.Id);
                        _itemsByGuid.Remove(item.Guid);
                        // Direct indexing holds because AddItem puts every stored item into its
                        // kind set and empty kind sets are never removed.
                        _itemsByKind[KindProvider.GetKind(item)].Remove(item);
                        itemsDeleted.Add(item);
                        item.StateChangedEvent -= BaseItem_StateChangedEvent;
                    }

                    _itemsByParent.Remove(parentId);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            // items is non-null only when the parent was found, so itemsDeleted is then filled.
            if (items != null)
            {
                foreach (var item in itemsDeleted)
                {
                    _statusRepository.DeleteStatus(item.Id);
                    SignalItemDeleted(item);
                }
            }
        }
        #endregion

        #region DeleteItem
        /// <summary>
        /// An unknown id changes nothing: no status deletion and no event.
        /// </summary>
        public void DeleteItem(string id)
        {
            BaseItem item = null;
            _lock.EnterWriteLock();
            try
            {
                if (_itemsById.TryGetValue(id, out item))
                {
                    _itemsById.Remove(id);
                    _itemsByGuid.Remove(item.Guid);
                    // Same reasoning as in DeleteAllItemsForParent: every stored item has a kind
                    // entry.
                    _itemsByKind[KindProvider.GetKind(item)].Remove(item);
                    HashSet<BaseItem> items;
                    if (_itemsByParent.TryGetValue(item.ParentGuid, out items))
                    {
                        items.Remove(item);
                        if (items.Count == 0)
                        {
                            _itemsByParent.Remove(item.ParentGuid);
                        }
                    }

                    item.StateChangedEvent -= BaseItem_StateChangedEvent;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            if (item != null)
            {
                _statusRepository.DeleteStatus(id);
                SignalItemDeleted(item);
            }
        }
        #endregion

        #region UpdateItemAvailableList
        /// <exception cref="ArgumentNullException">If parentIds is null</exception>
        public void UpdateItemAvailableList(IEnumerable<Guid> parentIds, HashSet<string> itemIds, HashSet<string> disabledItemIds)
        {
            if (parentIds == null)
                throw new ArgumentNullException(nameof(parentIds));

            List<string> deletedIds = new List<string>();

            _lock.EnterReadLock();
            try
            {
                // Example: parent P has children a, b and c, with itemIds {a} and disabledItemIds
                // {b}. This enables a, disables b and returns c, which DeleteItem then removes
                // along with its status, raising a deleted event.
                foreach (Guid parentId in parentIds)
                {
                    List<string> ids = DoUpdateItemAvailableList(parentId, itemIds, disabledItemIds);
                    deletedIds.AddRange(ids);
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            // Deletions run after the read lock is released, and each takes the write lock itself.
            foreach (var deletedId in deletedIds)
            {
                DeleteItem(deletedId);
            }
        }
        #endregion

        #region Item
        /// <summary>
        /// Looks up by string id first and falls back to parsing the text as a Guid. For example,
        /// an uppercase Guid string misses the lowercase "D" id key but still finds the item
        /// through _itemsByGuid. Null or empty input returns null without locking.
        /// </summary>
        public virtual BaseItem Item(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;

            _lock.EnterReadLock();
            try
            {
                if (_itemsById.TryGetValue(id, out BaseItem result) == false &&
                    Guid.TryParse(id, out Guid guidId))
                    _itemsByGuid.TryGetValue(guidId, out result);

                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public virtual BaseItem Item(Guid id)
        {
            _lock.EnterReadLock();
            try
            {
                _itemsByGuid.TryGetValue(id, out BaseItem result);
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
        #endregion


        #region GetItem
        /// <summary>
        /// Both overloads simply forward to Item, so overriding Item also changes these.
        /// </summary>
        public virtual BaseItem GetItem(Guid itemId)
        {
            return Item(itemId);
        }

        public virtual BaseItem GetItem(string itemId)
        {
            return Item(itemId);
        }
        #endregion


        /// <summary>
        /// Returns only items whose Enabled is true, each wrapped in a DeviceItem with a server id
        /// looked up for the kind and the item's parent. This relies on Start having set
        /// _serverIdProvider.
        /// </summary>
        public ReadOnlyCollection<Item> GetItemsByKind(Guid kind)
        {
            _lock.EnterReadLock();
            try
            {
                List<Item> result = new List<Item>();
                if (_itemsByKind.TryGetValue(kind, out var items))
                {
                    foreach (BaseItem b in items.Where(b => b.Enabled.HasValue && b.Enabled.Value))
                    {
                        var serverId = _serverIdProvider.GetServerId(kind, b.ParentGuid);
                        result.Add(new DeviceItem(serverId, b, this));
                    }
                }
                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        #region GetAllBaseItems
        /// <summary>
        /// Snapshot of every stored item, including disabled and unknown ones.
        /// </summary>
        public ReadOnlyCollection<BaseItem> GetAllBaseItems()
        {
            _lock.EnterReadLock();
            try
            {
                List<BaseItem> result = new List<BaseItem>();
                result.AddRange(_itemsById.Values);
                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
        #endregion

        #region GetItemsByType
        /// <summary>
        /// Linear scan over all items, keeping those with Enabled true and a matching Type.
        /// </summary>
        public ReadOnlyCollection<BaseItem> GetItemsByType(ItemType itemType)
        {
            _lock.EnterReadLock();
            try
            {
                List<BaseItem> result = new List<BaseItem>();
                foreach (BaseItem baseItem in _itemsById.Values)
                {
                    if (baseItem.Enabled.HasValue && baseItem.Enabled.Value)
                    {
                        if (baseItem.Type.Equals(itemType))
                        {
                            result.Add(baseItem);
                        }
                    }
                }

                return result.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Only the lock is released here; the subscription made by Start is ended by Close.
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

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        private readonly IObservable<EventPattern<object>> _registeredServiceChangedObservable;

        /// <summary>
        /// Set by Start and disposed by Close.
        /// </summary>
        private IDisposable _registeredServiceChangedDisposable;

        /// <summary>
        /// Starts the repository which will trigger events depending on the other parameters sent in
        /// </summary>
        public void Start(IServerConfigManager serverConfigManager, IAccessControlRepository accessControlRepository)
        {
            // The provider and config manager are assigned before subscribing, because
            // notifications can arrive once the subscription exists and UpdateRegisteredServices
            // reads _serverConfigManager.
            _accessControlRepository = accessControlRepository;
            _serverIdProvider = new ServerIdProvider(serverConfigManager, _accessControlRepository);
            _serverConfigManager = serverConfigManager;

            // Each notification's Sender is read as ServerRegisteredServices.
            _registeredServiceChangedDisposable = _registeredServiceChangedObservable.Subscribe(r =>
                UpdateRegisteredServices(r.Sender as ServerRegisteredServices));
        }

        public void Close()
        {
            _registeredServiceChangedDisposable?.Dispose();
        }

        /// <summary>
        /// Turns each registered service of the default host, except LPR, into a System item with
        /// an empty parent Guid, keyed by its instance Guid. Merging through UpdateItem means
        /// repeated notifications update these items rather than duplicate them.
        /// </summary>
        private void UpdateRegisteredServices(ServerRegisteredServices registeredServices)
        {
            var registeredServerInfos = registeredServices.GetServiceInfo(_serverConfigManager.DefaultHostGuid);
            foreach (var registeredServicesInfo in registeredServerInfos)
            {

                //Skip the LPR server
                if (registeredServicesInfo.ServiceType == Constants.LprServiceType)
                {
                    continue;
                }
                BaseItem item = new BaseItem(Guid.Empty, ItemType.System,
                    registeredServicesInfo.ServiceInfo.instance.ToString(),
                    registeredServicesInfo.ServiceInfo.name, registeredServicesInfo.ServiceInfo.instance, _auditLogger, _configFilterManager);
                // Uri is taken only from the first listed URI, and only when it parses; relative
                // URIs are accepted too. Otherwise this new item's Uri is left unset.
                if (registeredServicesInfo.Uris != null)
                {
                    var uriString = registeredServicesInfo.Uris.FirstOrDefault();
                    if (!String.IsNullOrEmpty(uriString) && Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out var uri))
                        item.Uri = uri;
                }

                UpdateItem(item);
            }
        }
    }
}
