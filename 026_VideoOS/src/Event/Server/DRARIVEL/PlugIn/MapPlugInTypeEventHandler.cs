/*
 * Keeps the server-side state of one map plug-in type: a table of its items keyed by item id and a
 * table of its icons keyed by icon id, both guarded by one reader/writer lock. Initialize must run
 * first; it binds the plug-in type, passes this object to it as the receiver of its item events,
 * and copies its icons. The plug-in then reports changes through ItemAdded, ItemUpdated and
 * ItemDeleted, which store factory-made internal items and raise ItemAddedEvent and
 * ItemDeletedEvent. Readers fetch items, filtered by read permission or by id, together with the
 * time of the last deletion. Shutdown detaches the type and raises a delete event for every
 * remaining item before clearing both tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.DRARIVEL.Plugin.Data;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;
using VideoOS.Event.Server.Security;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class MapPlugInTypeEventHandler : IMapPlugInTypeEventHandler, IMapPluginTypeEvents
    {
        // The current state of all items.
        protected System.Collections.Generic.Dictionary<string, IMapPlugInInternalItem> _mapPlugInItems;
        // The current state of all Icons.
        protected System.Collections.Generic.Dictionary<System.Guid, IMapPluginIcon> _mapPlugInIcons;
        /// <summary>
        /// One lock covers both dictionaries: add, update, delete, Initialize and Shutdown take it
        /// exclusively, while lookups share it.
        /// </summary>
        protected System.Threading.ReaderWriterLock _itemLock;
        /// <summary>
        /// Local time of the most recent ItemDeleted removal, DateTime.MinValue until one happens;
        /// returned with every Items result. Shutdown clears items without touching it.
        /// </summary>
        protected DateTime _deletedTimestamp;
        /// <summary>
        /// Used only by Items(IUser[]) to filter the table by read permission.
        /// </summary>
        private IPermissionManager _permissionManager;

        /// <summary>
        /// Default factories from the field initializers; the three-argument constructor replaces
        /// both after chaining to the first constructor.
        /// </summary>
        protected IMapPlugInInternalItemFactory _mapPlugInInternalItemFactory = new MapPlugInInternalItemFactory();
        protected IMapPlugInInternalIconFactory _mapPlugInInternalIconFactory = new MapPlugInInternalIconFactory();

        public MapPlugInTypeEventHandler(IPermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
            _mapPlugInItems = new Dictionary<string, IMapPlugInInternalItem>();
            _mapPlugInIcons = new Dictionary<Guid, IMapPluginIcon>();
            _itemLock = new System.Threading.ReaderWriterLock();
            _deletedTimestamp = DateTime.MinValue;
        }

        /// <summary>
        /// Runs the one-argument constructor first, which creates the empty tables and lock, then
        /// swaps in the given factories.
        /// </summary>
        public MapPlugInTypeEventHandler(PermissionManager permissionManager, 
            IMapPlugInInternalItemFactory mapPlugInInternalItemFactory,
            IMapPlugInInternalIconFactory mapPlugInInternalIconFactory) 
            : this(permissionManager as IPermissionManager)
        {
            _mapPlugInInternalItemFactory = mapPlugInInternalItemFactory;
            _mapPlugInInternalIconFactory = mapPlugInInternalIconFactory;
        }

        public event MapPlugInTypeEventItemAddedHandler ItemAddedEvent;
        public event MapPlugInTypeEventItemDeletedHandler ItemDeletedEvent;

        /// <summary>
        /// Raised on the caller's thread; a listener's exception reaches the caller.
        /// </summary>
        private void FireItemAddedEvent(IMapPlugInInternalItem item)
        {
            if (ItemAddedEvent != null)
            {
                ItemAddedEvent(this, item);
            }
        }

        private void FireItemDeletedEvent(string itemID)
        {
            if (ItemDeletedEvent != null)
            {
                ItemDeletedEvent(this, itemID);
            }
        }

        #region IMapPluginEvents members

        public void ItemAdded(IMapPluginItem item)
        {
            IMapPlugInInternalItem itemInternal = null;

            // The null check sits inside the try so the finally still releases the writer lock
            // when it throws.
            _itemLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                if (item == null)
                {
                    throw new MapPluginException("Unable to add item, reason: null exception.");
                }

                // The factory's result, not the argument, is what gets stored, checked and passed
                // to listeners.
                itemInternal = _mapPlugInInternalItemFactory.CopyObject(item);

                // Reads _mapPlugInType, so Initialize must have run; an item whose type id differs
                // from the bound type is rejected.
                if (!itemInternal.Type.Equals(_mapPlugInType.TypeId))
                {
                    throw new MapPluginException("Unable to add item, reason: wrong type.");
                }

                // A duplicate id throws and leaves the existing entry as it was.
                if (_mapPlugInItems.ContainsKey(itemInternal.ItemId))
                {
                    throw new MapPluginException("Unable to add item, reason: item allready exist.");
                }

                _mapPlugInItems.Add(itemInternal.ItemId, itemInternal);
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }

            // Only reached when the add succeeded; the event fires after the lock is released, so
            // other threads are not held up while listeners run.
            if (itemInternal != null)
            {
                // Trigger ItemAddedEvent
                try
                {
                    FireItemAddedEvent(itemInternal);
                }
                catch (Exception e)
                {
                    // remove it again fast before anyone has time to access it
                    _itemLock.AcquireWriterLock(Timeout.Infinite);
                    try
                    {
                        _mapPlugInItems.Remove(itemInternal.ItemId);
                    }
                    finally
                    {
                        _itemLock.ReleaseWriterLock();
                    }
                    // The listener's failure is rethrown as MapPluginException carrying its
                    // message, so the caller sees the add as failed and the item is gone.
                    throw new MapPluginException(string.Format(CultureInfo.InvariantCulture, "Unable to add item, reason: {0}", e.Message));
                }
            }
        }

        public void ItemUpdated(IMapPluginItem item)
        {
            _itemLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                if (item == null)
                {
                    throw new MapPluginException("Unable to update item, reason: null exception.");
                }

                IMapPlugInInternalItem itemInternal;
                // An update never adds: an unknown id throws instead.
                if (_mapPlugInItems.TryGetValue(item.ItemId, out itemInternal))
                {
                    // Changes the stored internal item in place; its key stays the same.
                    itemInternal.Update(item);
                }
                else
                {
                    throw new MapPluginException("Unable to update item, reason: item does not exist.");
                }
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }
        }

        public void ItemDeleted(string itemId)
        {
            _itemLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // An unknown id is ignored: no event fires and the deletion time stays unchanged.
                if (_mapPlugInItems.ContainsKey(itemId))
                {
                    // Trigger ItemDeletedEvent
                    FireItemDeletedEvent(itemId);

                    // Removal follows the event, so the item is still in the table while listeners
                    // run, and other threads wait on the writer lock meanwhile.
                    _mapPlugInItems.Remove(itemId);
                    _deletedTimestamp = DateTime.Now;
                }
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }
        }

        #endregion


        #region IMapPluginTypeEventHandler members

        /// <summary>
        /// Set by Initialize and reset to null by Shutdown; the properties below fall back to
        /// defaults while it is null.
        /// </summary>
        protected IMapPluginTypeInternal _mapPlugInType;

        public void Initialize(IMapPluginTypeInternal mapPluginType)
        {
            if (mapPluginType == null)
            {
                throw new ArgumentNullException("mapPluginType");
            }

            _mapPlugInType = mapPluginType;
            // Hands this object to the plug-in type so it can report items through ItemAdded,
            // ItemUpdated and ItemDeleted.
            _mapPlugInType.Initialize(this);

            _itemLock.AcquireWriterLock(Timeout.Infinite);

            try
            {
                IMapPluginIcon icoInternal;
                // Each icon is copied by the icon factory and keyed by its id; a repeated icon id
                // makes Dictionary.Add throw, after the earlier icons were stored.
                foreach (var ico in _mapPlugInType.Icons)
                {
                    icoInternal = _mapPlugInInternalIconFactory.CopyObject(ico);
                    _mapPlugInIcons.Add(icoInternal.IconId, icoInternal);
                }
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }
        }

        public void Shutdown()
        {
            // The plug-in type is shut down and detached before its items are cleared, so from
            // here on the properties return their fallbacks.
            _mapPlugInType?.Shutdown();
            _mapPlugInType = null;

            _itemLock.AcquireWriterLock(Timeout.Infinite);

            try
            {
                // One delete event per remaining item, raised while the writer lock is held;
                // _deletedTimestamp is not updated here.
                foreach (var itemId in _mapPlugInItems.Keys)
                {
                    FireItemDeletedEvent(itemId);
                }

                _mapPlugInItems.Clear();
                _mapPlugInIcons.Clear();
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// With no type bound, ids read Guid.Empty and names read null.
        /// </summary>
        public Guid TypeId => _mapPlugInType?.TypeId ?? Guid.Empty;

        public Guid ParentId => _mapPlugInType?.ParentId ?? Guid.Empty;

        public string TypeName => _mapPlugInType?.TypeName;

        public string TypeDescription => _mapPlugInType?.TypeDescription;

        public bool Visible => _mapPlugInType != null && _mapPlugInType.Visible;

        public Guid DefaultIcon => _mapPlugInType?.DefaultIcon ?? Guid.Empty;

        /// <summary>
        /// With no type bound this reads true, unlike Visible, which reads false.
        /// </summary>
        public bool GisMapEnabled => _mapPlugInType == null || _mapPlugInType.GisMapEnabled;

        /// <summary>
        /// Returns the items the given users may read, plus the last deletion time, all under a
        /// shared lock.
        /// </summary>
        public Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>> Items(IUser[] userIds)
        {
            _itemLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var retList = new List<IMapPlugInInternalItem>();

                // A snapshot of the keys; index i in this array, in typeIds and in the permission
                // result all refer to the same item.
                var allItemIds = _mapPlugInItems.Keys.ToArray();

                if (allItemIds.Length != 0)
                {
                    // One copy of this handler's TypeId per item: three items give three identical
                    // type ids.
                    var typeIds = (new Guid[allItemIds.Length]).ToList().ConvertAll(x => TypeId);

                    // important: read permissions for all items
                    var allowedItemIds = _permissionManager.CheckReadPermission(userIds, typeIds.ToArray(), allItemIds, true);
                    // Relies on the permission result holding one entry per item in key order: for
                    // [Ok, Denied, Ok] only the first and third items are returned.
                    for (int i = 0; i < allowedItemIds.Length; i++)
                    {
                        if (allowedItemIds[i] == AuthorizationType.Ok)
                        {
                            retList.Add(_mapPlugInItems[allItemIds[i]]);
                        }
                    }
                }

                // Returns the current deletion time with the items; with no items the list is
                // empty and the time is still returned.
                return new Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>>(_deletedTimestamp, retList.AsReadOnly());
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Looks items up by id with no permission check; unknown ids are skipped, the result
        /// follows the input order, and an id given twice appears twice.
        /// </summary>
        public Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>> Items(string[] itemIds)
        {
            if (itemIds == null)
            {
                throw new ArgumentNullException("itemIds");
            }

            _itemLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var retList = new List<IMapPlugInInternalItem>();

                for (int i = 0; i < itemIds.Length; i++)
                {
                    IMapPlugInInternalItem item;
                    if (_mapPlugInItems.TryGetValue(itemIds[i], out item))
                    {
                        retList.Add(item);
                    }
                }

                return new Tuple<DateTime, ReadOnlyCollection<IMapPlugInInternalItem>>(_deletedTimestamp, retList.AsReadOnly());
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Calls Touch on every stored item under the shared lock, so it can run alongside other
        /// readers but not alongside writers.
        /// </summary>
        public void TouchAllItems()
        {
            _itemLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                foreach (var item in _mapPlugInItems.Values)
                {
                    item.Touch();
                }
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Returns a fresh copy of the icon's bytes so callers cannot alter the stored data; null
        /// when the id is unknown or the icon has no data.
        /// </summary>
        public byte[] GetIcon(Guid iconId)
        {
            _itemLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                byte[] result = null;
                IMapPluginIcon icon;
                if (_mapPlugInIcons.TryGetValue(iconId, out icon))
                {
                    var bytes = icon.Data;
                    if (bytes != null)
                    {
                        result = new byte[bytes.Length];
                        Array.Copy(bytes, result, bytes.Length);
                    }
                }
                return result;
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
        }

        // Map Plugin Type
        /// <summary>
        /// Internal use only, do not call!
        /// </summary>
        public IMapPluginType MapPluginType => _mapPlugInType;

        /// <summary>
        /// Internal use only, do not call!
        /// From we to map manager.
        /// </summary>
        public void ActivateContextMenuAction(string itemId, string contextMenuId, IUser[] userIds)
        {
            // Does nothing when no type is bound.
            if (_mapPlugInType != null)
            {
                try
                {
                    _mapPlugInType.ActivateContextMenuAction(itemId, contextMenuId, userIds);
                }
                catch (Exception e)
                {
                    // Failures in the plug-in are logged at debug level and not rethrown, so the
                    // caller never sees them.
                    Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error activating map plug-in context menu actionID: {0} on itemID: {1}, with message: {2}", contextMenuId, itemId, e.Message), e);
                }
            }
        }

        /// <summary>
        /// Internal use only, do not call!
        /// Called from emv service.
        /// </summary>
        public MapPluginOperationalState GetItemOperationalState(string itemId)
        {
            IMapPlugInInternalItem item;

            _itemLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Only the lookup holds the lock; the state is read after release.
                _mapPlugInItems.TryGetValue(itemId, out item);
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }

            if (item == null)
            {
                // An unknown id yields Unknown rather than an exception.
                return MapPluginOperationalState.Unknown;
            }

            return item.OperationalState;
        }

        /// <summary>
        /// Internal use only, do not call!
        /// Called from emv service.
        /// </summary>
        public string GetItemStatusDetails(string itemId, string language)
        {
            if (_mapPlugInType != null)
            {
                try
                {
                    return _mapPlugInType.GetItemStatusDetails(itemId, language);
                }
                catch (Exception e)
                {
                    // Failures are logged at debug level; the method then falls through and
                    // returns null.
                    Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting map plug-in status details on itemID: {0}, with message: {1}", itemId, e.Message), e);
                }
            }
            return null;
        }

        /// <summary>
        /// Internal use only, do not call!
        /// Called from emv service.
        /// </summary>
        public IMapPluginItem GetItem(string itemId)
        {
            if (_mapPlugInType != null)
            {
                // Asks the plug-in type directly, not the local item table.
                return _mapPlugInType.GetItem(itemId);
            }
            return null;
        }

        public string GetLocalizedTypeName(CultureInfo culture)
        {
            if (_mapPlugInType != null)
            {
                return _mapPlugInType.GetLocalizedTypeName(culture);
            }
            // TypeName is itself null when no type is bound, so this returns null in that case.
            return TypeName;
        }

        #endregion
    }
}
