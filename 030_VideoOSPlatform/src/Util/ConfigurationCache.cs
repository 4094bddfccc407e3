using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Keeps the configuration downloaded via the ConfgurationApi in cache to avoid repeated calls to this perfomance critical API.
    /// </summary>
    internal class ConfigurationCache
    {
        /// <summary>
        /// Items of this kind are never stored, so lookups for it always miss and go to the server.
        /// </summary>
        static private Guid _licenseId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E"); //license objects are not cached.
        private ServerId _serverId;

        private object _lockObject = new object();
        //lock- and memory barrier note: all access to _configurations must be done within a lock(_lockObject), memory barrier is therefore a side effect of the lock
        private DateTime _lastFlushCacheCheckDateTime = DateTime.MinValue;
        private TimeSpan _flushCheckInterval = TimeSpan.FromMinutes(1);
        private TimeSpan _cacheLifeTime = TimeSpan.FromMinutes(15);
        /// <summary>
        /// Maps kind Guid to KindConfiguration. Every read and write happens under _lockObject.
        /// </summary>
        private Hashtable _configurations = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationCache"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        internal ConfigurationCache(ServerId serverId)
        {
            if (serverId == null)
                throw new ArgumentNullException("serverId");
            _serverId = serverId;
        }

        /// <summary>
        /// Gets the server id.
        /// </summary>
        /// <value>
        /// The server id.
        /// </value>
        internal ServerId ServerId { get { return _serverId; } }

        /// <summary>
        /// Gets or sets the flush check interval. The last used date time of each element in the cache.
        /// is checked for flush with this intervals.
        /// </summary>
        /// <value>
        /// The flush check interval.
        /// </value>
        internal TimeSpan FlushCheckInterval { get { return _flushCheckInterval; } set { _flushCheckInterval = value; } }

        /// <summary>
        /// Gets or sets the cache life time. The longest time a cache element lives without beeing used.
        /// </summary>
        /// <value>
        /// The cache life time.
        /// </value>
        internal TimeSpan CacheLifeTime { get { return _cacheLifeTime; } set { _cacheLifeTime = value; } }

        /// <summary>
        /// Gets the item from cache.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        internal Item GetItem(Guid kind, Guid objectId)
        {
            // Expiry runs before the lookup, so an item unused longer than CacheLifeTime is never
            // returned.
            lock (_lockObject)
            {
                Trace("GetItem (In)", kind, objectId);
                CheckToFlushCacheElements();
                // A kind with no entry yet simply gives null through the as-cast.
                KindConfiguration kindConfiguration = _configurations[kind] as KindConfiguration;
                if (kindConfiguration != null)
                {
                    Item item = kindConfiguration.GetItem(objectId);
                    if (item != null)
                    {
                        Trace("GetItem (out)", kind, "Found: " + item.Name);
                        return item;
                    }
                }
                Trace("GetItem (out)", kind, "Not Found");
                // Null means a cache miss, and the caller must fetch from the server.
                return null;
            }
        }

        /// <summary>
        /// Gets all items of a specific kind from cache.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <returns></returns>
        internal List<Item> GetItems(Guid kind)
        {
            lock (_lockObject)
            {
                Trace("GetItems (In)", kind, "");
                CheckToFlushCacheElements();
                KindConfiguration kindConfiguration = _configurations[kind] as KindConfiguration;
                if (kindConfiguration != null)
                {
                    // Returns null unless a complete list of this kind has been stored, so a
                    // partial cache is never mistaken for the full set.
                    List<Item> itemList = kindConfiguration.GetItems();
                    if (itemList != null)
                    {
                        Trace("GetItems (Out)", kind, "Return items: " + itemList.Count.ToString(CultureInfo.InvariantCulture));
                        return itemList;
                    }
                }
                Trace("GetItems (Out)", kind, "None found");
                return null;
            }
        }

        /// <summary>
        /// Returns all child items of the parent item id.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="parentId">The parent id.</param>
        /// <returns></returns>
        internal List<Item> GetChildItems(Guid kind, Guid parentId)
        {
            lock (_lockObject)
            {
                Trace("GetChildItems (In)", kind, parentId);
                CheckToFlushCacheElements();
                KindConfiguration kindConfiguration = _configurations[kind] as KindConfiguration;
                if (kindConfiguration != null)
                {
                    // Returns null unless this parent's children, or all objects of the kind, have
                    // been stored.
                    List<Item> list = kindConfiguration.GetItems(parentId);
                    if (list != null)
                    {
                        Trace("GetChildItems (Out)", kind, "Result count: " + list.Count.ToString(CultureInfo.InvariantCulture));
                        return list;
                    }
                }
                Trace("GetChildItems (Out)", kind, "None found");
                return null;
            }
        }

        /// <summary>
        /// Stores the item in cache.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void Store(Item item)
        {
            lock (_lockObject)
            {
                // Throws if item or its FQID is null, and it does so while holding the lock.
                if (item.FQID.Kind == _licenseId)
                    return;
                Trace("Store", item.FQID.Kind, item.Name);
                // The per-kind container is created on first store and lives until it is flushed
                // or expires.
                KindConfiguration kindConfiguration = _configurations[item.FQID.Kind] as KindConfiguration;
                if (kindConfiguration == null)
                {
                    kindConfiguration = new KindConfiguration
                                        {
                                            Kind = item.FQID.Kind,
                                        };
                    _configurations[item.FQID.Kind] = kindConfiguration;
                }
                kindConfiguration.StoreItem(item);
            }
        }

        /// <summary>
        /// Stores the list of items in cache, indexed for later retrieval via GetChildItems method.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="items">The items.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="allItems"></param>
        internal void StoreList(Guid kind, List<Item> items, Guid parentId, bool allItems)
        {
            lock (_lockObject)
            {
                if (kind == _licenseId)
                    return;
                // items must not be null, since Count is read here before storing.
                Trace("StoreList", kind, "Count: " + items.Count.ToString(CultureInfo.InvariantCulture) + ", parentId:" + parentId + ", All:" + allItems.ToString());
                KindConfiguration kindConfiguration = _configurations[kind] as KindConfiguration;
                if (kindConfiguration == null)
                {
                    kindConfiguration = new KindConfiguration
                        {
                            Kind = kind,
                        };
                    _configurations[kind] = kindConfiguration;
                }
                kindConfiguration.StoreItems(parentId, items, allItems);
            }
        }

        /// <summary>
        /// Removes all cached items of specific kind from cache.
        /// </summary>
        /// <param name="kind">The kind.</param>
        internal void Flush(Guid kind)
        {
            // Guid.Empty means every kind, so it cannot be used to flush a single kind.
            if (kind == Guid.Empty)
            {
                // all together
                FlushAll();
                return;
            }
            lock (_lockObject)
            {
                Trace("Flush", kind, "");
                _configurations.Remove(kind);
            }
        }

        /// <summary>
        /// Remove all items of all kinds from cache.
        /// </summary>
        internal void FlushAll()
        {
            lock (_lockObject)
            {
                Trace("Flush", Guid.Empty, "Entire cache");
                _configurations.Clear();
            }
        }

        /// <summary>
        /// Gets the last modified date time fetched for a kind.
        /// Useful if you want to check the file timestamp of the configuration server for a configuration change for this kind.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <returns></returns>
        internal DateTime GetLastModified(Guid kind)
        {
            lock (_lockObject)
            {
                KindConfiguration kindConfiguration = _configurations[kind] as KindConfiguration;
                // DateTime.MinValue signals that this kind is not cached or has no parsable
                // LastModified.
                DateTime lastModified = kindConfiguration != null ? kindConfiguration.LastModified : DateTime.MinValue;
                Trace("GetLastModified", kind, lastModified.ToString(CultureInfo.InvariantCulture));
                return lastModified;
            }
        }

        /// <summary>
        /// Checks if it is time to check last used time for all cache elements and to flush the ones which are to old.
        /// </summary>
        private void CheckToFlushCacheElements()
        {
            // Callers already hold the lock when they get here; the inner lock is re-entrant. With
            // the defaults, a kind is expired at most one minute after its 15 minutes of
            // inactivity run out.
            if (_lastFlushCacheCheckDateTime + _flushCheckInterval < DateTime.UtcNow)
            {
                Trace("CheckToFlushCacheElements (Start)");
                lock (_lockObject)
                {
                    DateTime tooOldDateTime = DateTime.UtcNow - _cacheLifeTime;
                    // Expired kinds are collected first, because removing from a Hashtable while
                    // enumerating its Values throws.
                    List<Guid> tooOldList = new List<Guid>();
                    foreach (KindConfiguration f in _configurations.Values)
                    {
                        // Expiry covers whole kinds; a single access to any item keeps every item
                        // of that kind alive.
                        if (f.LastAccessed < tooOldDateTime)
                            tooOldList.Add(f.Kind);
                    }
                    foreach (Guid kind in tooOldList)
                    {
                        Trace("CheckToFlushCacheElements ", kind, "Flushed");
                        _configurations.Remove(kind);
                    }
                    // The check timestamp is set after each sweep, so the next sweep comes no
                    // sooner than FlushCheckInterval later.
                    _lastFlushCacheCheckDateTime = DateTime.UtcNow;
                }
                Trace("CheckToFlushCacheElements (End)");
            }
        }

        /// <summary>
        /// Traces for debugging when tracing of the item configuration cache is enabled.
        /// </summary>
        /// <param name="where">Where.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="function">The function.</param>
        private static void Trace(string where, Guid kind, string function)
        {
            if (Configuration.TraceItemConfigurationCache)
            {
                EnvironmentManager.Instance.Log(false, "ConfigurationCache", where + "  " + function + " (" + kind + ") ");
            }
        }

        /// <summary>
        /// Traces for debugging when tracing of the item configuration cache is enabled.
        /// </summary>
        /// <param name="where">Where.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="id">The id.</param>
        private static void Trace(string where, Guid kind, Guid id)
        {
            if (Configuration.TraceItemConfigurationCache)
            {
                EnvironmentManager.Instance.Log(false, "ConfigurationCache", where + "  " + "Id:" + id + " (" + kind + ") ");
            }
        }

        /// <summary>
        /// Traces for debugging when tracing of the item configuration cache is enabled.
        /// </summary>
        /// <param name="where">Where.</param>
        private static void Trace(string where)
        {
            if (Configuration.TraceItemConfigurationCache)
            {
                EnvironmentManager.Instance.Log(false, "ConfigurationCache", where);
            }
        }
    }

    /// <summary>
    /// Holds the cached items of one kind, tracking which child lists and whether the full list are
    /// known to be complete.
    /// </summary>
    internal class KindConfiguration
    {
        private Dictionary<Guid, Item> _items = new Dictionary<Guid, Item>();
        /// <summary>
        /// Records parents whose child lists were stored in full. Without it, an empty result could
        /// not be told apart from a child list that was never fetched.
        /// </summary>
        private HashSet<Guid> _parentObjects = new HashSet<Guid>(); //contains id for all objects where child items has been queried
        internal DateTime LastModified = DateTime.MinValue;
        internal DateTime LastAccessed = DateTime.MinValue;
        internal Guid Kind;
        internal bool ContainsAllObjects;

        /// <summary>
        /// Returns all items if the cache contains all objects of this kind. Otherwise null is returned.
        /// </summary>
        /// <returns></returns>
        internal List<Item> GetItems()
        {
            if (ContainsAllObjects)
            {
                LastAccessed = DateTime.UtcNow;
                // Returns a new list each time; the items inside are the cached instances
                // themselves.
                return _items.Values.ToList();
            }
            return null;
        }

        /// <summary>
        /// Returns an item by object id. Null is returned if the item is not in the cache.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        internal Item GetItem(Guid objectId)
        {
            if (_items.ContainsKey(objectId))
            {
                LastAccessed = DateTime.UtcNow;
                // The cached instance is returned directly, so changes the caller makes to it
                // change the cache.
                return _items[objectId];
            }
            return null;
        }

        /// <summary>
        /// Stores the item in cache.
        /// Note: method does not update child cache. So if new item may be found as child to parent item in child cache a call to clear child cache must be made.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void StoreItem(Item item)
        {
            LastAccessed = DateTime.UtcNow;
            // An item with an empty ObjectId is not stored, but it still refreshes LastAccessed
            // and LastModified.
            if (item.FQID.ObjectId != Guid.Empty)
            {
                //no need to store item if ObjectId is not specified as retrieval by ObjectId is used in that case anyway.
                _items[item.FQID.ObjectId] = CloneItem(item);
            }
            UpdateLastModified(item);
        }

        /// <summary>
        /// Makes a copy of the item with a new FQID instance, so changes made in FQID not updates the item in cache.
        /// Properties are copied one by one into the new item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private static Item CloneItem(Item item)
        {
            // The FQID is cloned so callers cannot change the cached key fields. Property values
            // are strings, so copying them is a full copy.
            Item clone = new Item(item.FQID.Clone(), item.Name);
            foreach (KeyValuePair<string, string> f in item.Properties)
            {
                clone.Properties[f.Key] = f.Value;
            }
            return clone;
        }

        /// <summary>
        /// Store a list of Items for a certain parent object.
        /// If item list contains all items, then parent id not important.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <param name="items">The items.</param>
        /// <param name="containsAllObjects">If true the cache is considered to contain all objects for this kind and queries for child items to a parent Id return own cached objects instead of returning null.</param>
        internal void StoreItems(Guid parentId, List<Item> items, bool containsAllObjects)
        {
            LastAccessed = DateTime.UtcNow;
            // Items are merged in and existing entries are never removed, so items deleted on the
            // server stay cached until a flush.
            foreach (Item f in items)
            {
                StoreItem(f);
            }
            if (containsAllObjects)
            {
                // Once set, this stays true for the life of the instance; a later partial store
                // does not clear it.
                ContainsAllObjects = true;
            }
            else
            {
                // With an empty parentId the items are still cached, but no parent is marked
                // complete.
                if (parentId != Guid.Empty)
                {
                    _parentObjects.Add(parentId);
                }
            }
        }

        /// <summary>
        /// Returns the child items of specific parent item id.
        /// Null is returned if the list of child items for this kind and parent id is not in cache.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <returns></returns>
        internal List<Item> GetItems(Guid parentId)
        {
            if (ContainsAllObjects || _parentObjects.Contains(parentId))
            {
                LastAccessed = DateTime.UtcNow;
                List<Item> list = new List<Item>();
                foreach (Item f in _items.Values)
                {
                    // With ContainsAllObjects set, any parent gives a list, which is empty for a
                    // parent with no children rather than null.
                    if (f.FQID.ParentId == parentId)
                    {
                        list.Add(f);
                    }
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// Updates the LastModified.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UpdateLastModified(Item item)
        {
            string lastModifiedString;
            DateTime lastModifiedDateTime;
            if (item.Properties.TryGetValue("LastModified", out lastModifiedString))
            {
                // Parsing uses the current culture, so the same string can be read differently on
                // other machines. Unparsable values are ignored.
                if (DateTime.TryParse(lastModifiedString, out lastModifiedDateTime))
                {
                    // LastModified only moves forward; the newest timestamp among stored items
                    // wins.
                    if (lastModifiedDateTime > LastModified)
                    {
                        LastModified = lastModifiedDateTime;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Cache for: {0} - Item count={1}", Kind, _items.Count);
        }
    }
}
