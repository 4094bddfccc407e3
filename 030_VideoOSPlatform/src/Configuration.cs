using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform
{
    /// <summary>
    /// API for manipulating and fetching items from the Configuration.
    /// </summary>
    public abstract class Configuration
    {
        /// <summary>
        /// The <see cref="Guid"/> representing MapService InstanceId
        /// </summary>
        public static readonly Guid MAPServiceType = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>
        /// The <see cref="Guid"/> representing MapService InstanceId
        /// </summary>
        public static readonly Guid MAPServiceId = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>
        /// ServiceType for the LogService specifying the <see cref="Guid"/> representing LogService InstanceId
        /// </summary>
        public static readonly Guid LogServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        /// The <see cref="Guid"/> representing LogService InstanceId
        /// </summary>
        public static readonly Guid LogServiceId = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        ///  Proxy object for configuration manager.
        /// </summary>
        public ConfigurationApiManager ConfigurationApiManager { get; } = new ConfigurationApiManager();

        /// <summary>
        /// Process-wide singleton; set through Instance and read without locking.
        /// </summary>
        private static Configuration _instance;

        /// <summary>
        /// One cache per server, keyed by ServerId.Id. Reads and writes take
        /// _configurationCacheServersLock.
        /// </summary>
        private Dictionary<Guid, ConfigurationCache> _configurationCacheServers = new Dictionary<Guid, ConfigurationCache>();

        private object _configurationCacheServersLock = new object();

        /// <summary>
        /// Marker property written on save when "Enabled" parses as a bool. On load it is stripped
        /// and "Enabled" is rewritten from the item's Enabled value, so callers never see the
        /// marker.
        /// </summary>
        private const string EnabledPropertySpecialFormat = "EnabledPropertySpecialFormat";

        private const string BooleanProperty = "Boolean";

        /// <summary>
        /// Becomes true only after a successful positive check, so a negative answer is retried on
        /// the next read.
        /// </summary>
        internal bool _hasDRARIVELItemSupportBeenChecked = false;

        /// <summary>
        /// Flag for tracing the item configuration cache.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static bool TraceItemConfigurationCache;

        /// <summary>
        /// Starts as true so callers assume support until a logged-in check says otherwise.
        /// </summary>
        private bool _isDRARIVELItemSupported = true;

        /// <summary>
        /// Tell if the selected server supports DRARIVEL Item tree
        /// </summary>
        public bool IsDRARIVELItemSupported
        {
            get
            {
                // A false result leaves the flag unset, so the server is asked again on the next
                // read; a true result is cached until something resets the flag.
                if (_hasDRARIVELItemSupportBeenChecked == false)
                {
                    // Update only after successfully connected, else return true to avoid random failure on this method
                    if (VideoOS.Platform.ConfigurationItems.Factory.IsLoginEstablished(ServerFQID.ServerId))
                    {
                        // "DRARIVELKind" is the same folder kind used below to build the DRARIVELKind item
                        // folder paths.
                        _isDRARIVELItemSupported = VideoOS.Platform.ConfigurationItems.Factory.IsItemTypeSupported(ServerFQID.ServerId, "DRARIVELKind");

                        // In case connection is lost, then restablished, update the Item type support again at next call to this property
                        _hasDRARIVELItemSupportBeenChecked = _isDRARIVELItemSupported;
                    }
                    else
                    {
                        // The field is not updated here, so once a login exists the real check
                        // still runs.
                        return true;
                    }
                }
                // Reached after a check, or when a setter has forced the value while the flag was
                // already set.
                return _isDRARIVELItemSupported;
            }
            set
            {
                // Setting the value does not touch _hasDRARIVELItemSupportBeenChecked. While the flag
                // is false, the next read after login overwrites what was set here.
                _isDRARIVELItemSupported = value;
            }
        }

        /// <summary>
        /// Gets or sets the static instance reference.
        /// </summary>
        public static Configuration Instance
        {
            [DebuggerStepThrough]
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// FQID identifying the server that hosts the selected configuration, that is, the configuration that this instance is representing.
        /// </summary>
        public abstract FQID ServerFQID
        {
            get;
        }

        /// <summary>
        /// Name of the server that hosts the selected configuration.
        /// </summary>
        public abstract string ServerName
        {
            get;
        }

        /// <summary>
        /// Returns a typed and sorted list of all items.
        /// </summary>
        /// <returns>List of all items in the Configuration, or if there are no items an empty list.</returns>
        public abstract List<Item> GetItems();

        /// <summary>
        /// Gets the item identified by the given FQID.
        /// </summary>
        /// <param name="fqid">FQID identifying the item.</param>
        /// <returns>The item if it was found, otherwise null.</returns>
        public abstract Item GetItem(FQID fqid);

        /// <summary>
        /// Gets the item identified the given objectId and kind, that can be found on the master site.
        /// </summary>
        /// <param name="objectId">The object ID.</param>
        /// <param name="kind">The kind.</param>
        /// <returns>Item with the given objectId and kind, or null if not found</returns>
        public abstract Item GetItem(Guid objectId, Guid kind);

        /// <summary>
        /// Gets the item identified the given serverId, objectId and kind.
        /// </summary>
        /// <param name="serverId">The serverId.</param>
        /// <param name="objectId">The object ID.</param>
        /// <param name="kind">The kind.</param>
        /// <returns>Item with the given objectId and kind, or null if not found</returns>
        public abstract Item GetItem(ServerId serverId, Guid objectId, Guid kind);

        /// <summary>
        /// Returns a list of all items by kind.
        /// </summary>
        /// <param name="kind">Unique ID identifying the Kind of item.</param>
        /// <returns>List of all items of the specified kind, or if there are no items an empty list.</returns>
        public abstract List<Item> GetItemsByKind(Guid kind);

        /// <summary>
        /// Gets a typed, sorted list of all items.
        /// Virtual methods will replate the real items with 'locally sortet items' instead.
        /// </summary>
        /// <returns>List of all items in the Configuration, or if there are no items an empty list.</returns>
        public List<Item> GetItemsSorted()
        {
            List<Item> list = GetItems();

            // Guards against derived GetItems implementations that return null, so sorted callers
            // always get a list.
            if (list == null)
            {
                list = new List<Item>();
            }

            // List.Sort is not stable, so items whose names compare equal may come back in any
            // order.
            list.Sort(delegate(Item i1, Item i2)
            {
                // Uses a numeric-aware string compare, so names ending in numbers order by value;
                // presumably "Cam 2" sorts before "Cam 10".
                return Sort.NumericStringCompare(i1.Name, i2.Name);
            });

            return list;
        }

        /// <summary>
        /// Gets a typed list of all items filtered by the ItemHierarchy.
        /// Virtual methods will replace the real items with 'locally sorted and filtered items' instead.
        /// List contains only 'Server i tree' if ItemHierarchy.Server specified.
        /// </summary>
        /// <returns>List of items matching the ItemHierarchy argument in the Configuration, or if there are no items an empty list.</returns>
        public virtual List<Item> GetItems(ItemHierarchy itemHierarchy)
        {
            // Unlike GetItemsSorted, this path does not guard against null; a null from GetItems
            // throws on the loop below.
            List<Item> configItemList = GetItems();

            List<Item> filteredConfigItemList = new List<Item>();

            foreach (Item o in configItemList)
            {
                // SystemDefined items are kept unless only UserDefined is asked for, and
                // UserDefined items unless only SystemDefined is asked for. Items with no folder,
                // and server items, are always kept whatever the hierarchy.
                if ((o.FQID.FolderType == FolderType.SystemDefined && itemHierarchy != ItemHierarchy.UserDefined) 
                    || (o.FQID.FolderType == FolderType.UserDefined && itemHierarchy != ItemHierarchy.SystemDefined) 
                    || o.FQID.FolderType == FolderType.No
                    || o.FQID.Kind == Kind.Server)
                {
                    filteredConfigItemList.Add(o);
                }
            }

            return filteredConfigItemList;
        }

        /// <summary>
        /// Gets a typed, sorted list of all items.
        /// </summary>
        /// <returns>List of all items in the Configuration, or if there are no items an empty list.</returns>
        public List<Item> GetItemsSorted(ItemHierarchy itemHierarchy)
        {
            List<Item> list = GetItems(itemHierarchy);

            // Guards against an override of GetItems(ItemHierarchy) that returns null.
            if (list == null)
            {
                list = new List<Item>();
            }

            list.Sort(delegate(Item i1, Item i2)
            {
                return Sort.NumericStringCompare(i1.Name, i2.Name);
            });

            return list;
        }

        /// <summary>
        /// Returns a sorted list of all items by kind.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <returns>List of all items of specified kind in the Configuration, or if there are no items an empty list.</returns>
        public List<Item> GetItemsByKindSorted(Guid kind)
        {
            List<Item> list = GetItemsByKind(kind);

            if (list == null)
            {
                list = new List<Item>();
            }

            list.Sort(delegate(Item i1, Item i2)
            {
                return Sort.NumericStringCompare(i1.Name, i2.Name);
            });

            return list;
        }

        /// <summary>
        /// Gets a typed list of items by kind and itemHierarchy.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="itemHierarchy">The item hierarchy.</param>
        /// <returns>List of items matching the ItemHierarchy and kind arguments in the Configuration, or if there are no items an empty list.</returns>
        public virtual List<Item> GetItemsByKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            // The base version ignores itemHierarchy; only an override can filter by it.
            return GetItemsByKind(kind);
        }

        /// <summary>
        /// Returns a sorted list of items of a given kind filtered by the ItemHierarchy.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="itemHierarchy">The item hierarchy.</param>
        /// <returns>List of all items of specified kind in the Configuration, or if there are no items an empty list.</returns>
        public List<Item> GetItemsByKindSorted(Guid kind, ItemHierarchy itemHierarchy)
        {
            List<Item> list = GetItemsByKind(kind, itemHierarchy);

            if (list == null)
            {
                list = new List<Item>();
            }

            list.Sort(delegate(Item i1, Item i2)
            {
                return Sort.NumericStringCompare(i1.Name, i2.Name);
            });

            return list;
        }

        /// <summary>
        /// Gets a list of items that matches the search request.
        /// searchText is a whitespace separated list of words to be match on the item names.
        /// wildcards (?=exactly one letter, *=one or more letters) can be used to create more complex searches.
        /// </summary>
        /// <param name="searchText">The text to be searched for.</param>
        /// <param name="maxCount">Max number of items to return.</param>
        /// <param name="maxSeconds">Approximate max time to search for.</param>
        /// <param name="searchResult">The search result.</param>
        public virtual List<Item> GetItemsBySearch(String searchText, int maxCount, int maxSeconds, out SearchResult searchResult)
        {
            List<Item> resultItems;
            // The search always runs over the SystemDefined hierarchy. The list is built on every
            // call, so each search pays for a full GetItems.
            searchResult = ItemSearch.Search(searchText, maxCount, maxSeconds, out resultItems, GetItems(ItemHierarchy.SystemDefined));
            return resultItems;
        }

        /// <summary>
        /// Gets a list of items that matches the search request.
        /// searchText is a whitespace separated list of words to be match on the item names.
        /// wildcards (?=exactly one letter, *=one or more letters) can be used to create more complex searches.
        /// Note: If environment is not yet ready this method will raise a DRARIVELException.
        /// </summary>
        /// <param name="searchText">String containing regular expression to match item names.</param>
        /// <param name="maxCount">Max number of items to return.</param>
        /// <param name="maxSeconds">Approximate max time to search for.</param>
        /// <param name="asyncItemsHandler">The result handler to call with the result.</param>
        /// <param name="control">The control.</param>
        /// <param name="callerReference">An array of objects that should be passed back to the caller in AsyncItemsHandler</param>
        public virtual void GetItemsBySearchAsync(String searchText, int maxCount, int maxSeconds, AsyncItemsSearchHandler asyncItemsHandler, Control control, object callerReference)
        {
            // The item list is built synchronously on the caller's thread before the asynchronous
            // search starts. The control is handed to the search, presumably for marshalling the
            // result back.
            ItemSearch.SearchAsync(searchText, maxCount, maxSeconds, asyncItemsHandler, control, GetItems(ItemHierarchy.SystemDefined), callerReference);
        }

        /// <summary>
        /// Gets the top level items, as GetItems does, on a thread of the pool and hands them to the handler on the
        /// control's thread (on the pool thread when no control with a window is given).
        /// </summary>
        /// <param name="asyncItemsHandler">The result handler to call with the items.</param>
        /// <param name="control">The control whose thread calls the handler.</param>
        /// <param name="callerReference">An object that is passed back to the caller in asyncItemsHandler.</param>
        public virtual void GetItemsAsync(AsyncItemsHandler asyncItemsHandler, Control control, object callerReference)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                List<Item> items = GetItems();
                if (control != null && control.IsHandleCreated)
                    control.BeginInvoke(asyncItemsHandler, items, callerReference);
                else
                    asyncItemsHandler(items, callerReference);
            });
        }

        /// <summary>
        /// Gets the item of the FQID, as GetItem does, on a thread of the pool and hands it to the handler on the
        /// control's thread (on the pool thread when no control with a window is given).
        /// </summary>
        /// <param name="fqid">The item to look up.</param>
        /// <param name="asyncItemHandler">The result handler to call with the item (null when none is found).</param>
        /// <param name="control">The control whose thread calls the handler.</param>
        /// <param name="callerReference">An object that is passed back to the caller in asyncItemHandler.</param>
        public virtual void GetItemAsync(FQID fqid, AsyncItemHandler asyncItemHandler, Control control, object callerReference)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                Item item = GetItem(fqid);
                if (control != null && control.IsHandleCreated)
                    control.BeginInvoke(asyncItemHandler, item, callerReference);
                else
                    asyncItemHandler(item, callerReference);
            });
        }

        /// <summary>
        /// Gets a list of configuration items created by a method in this class or other plug-in code.
        /// This list is not stored in the Configuration, but created as needed into a shared memory storage.
        /// The purpose is to save configuration data for faster retrieval and to share data between plug-in executables (7.1a or later).
        /// </summary>
        /// <param name="pluginDefinitionId">ID identifying the plug-in. Currently unused.</param>
        /// <param name="parentItem">Parent item. Pass on null. This feature is currently not implemented.</param>
        /// <param name="itemKind">ID identifying the item kind.</param>
        /// <returns>List of configuration items.</returns>
        /// <remarks>This method will fetch configuration items for all servers within the environment. 
        /// Use GetItemConfigurations(ServerId serverId, Guid pluginDefinitionId, Item parentItem, Guid itemKind) with the 
        /// <b>serverId</b> argument indicating which server to fetch from. 
        /// Then an overload of the method can be used, you can use that instead of this method for performance.</remarks>
        public virtual List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            // pluginDefinitionId is dropped; only the master site's server is queried.
            return GetItemConfigurationsBase(EnvironmentManager.Instance.MasterSite.ServerId, parentItem, itemKind);
        }

        /// <summary>
        /// Gets a list of configuration items created by a method in this class or other plug-in code for a specified server.
        /// This list is not stored in the Configuration, but created as needed into a shared memory storage.
        /// The purpose is to save configuration data for faster retrieval and to share data between plug-in executables (7.1a or later).
        /// </summary>
        /// <param name="serverId">The server ID.</param>
        /// <param name="pluginDefinitionId">ID identifying the plug-in. Currently unused.</param>
        /// <param name="parentItem">Parent item. Pass on null. This feature is currently not implemented.</param>
        /// <param name="itemKind">ID identifying the item kind.</param>
        /// <returns>List of configuration items.</returns>
        public virtual List<Item> GetItemConfigurations(ServerId serverId, Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            return GetItemConfigurationsBase(serverId, parentItem, itemKind);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private List<Item> GetItemConfigurationsBase(ServerId serverId, Item parentItem, Guid itemKind)
        {
            // Checked before the environment check, so a null server always gives
            // ArgumentNullException, even when no environment exists.
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            if (itemKind == Guid.Empty)
            {
                // An empty kind throws here, whereas GetItemConfigurationBase returns null for the
                // same input.
                throw new DRARIVELException("Kind cannot be Empty");
            }

            ThrowIfNoEnvironment();

            // With no login an empty list is returned and nothing is cached, so a later call after
            // login fetches from the server.
            if (!ConfigurationItems.Factory.IsLoginEstablished(serverId))
            {
                return new List<Item>();
            }

            // First try to get from ConfigurationCache.
            List<Item> items;
            // PrepareCache returns null for a server whose Id is Guid.Empty; the read then goes
            // straight to the folder and caching is skipped.
            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                // Top-level lists and child lists are cached separately. A child list is keyed by
                // the parent's ObjectId, so a cached kind list never answers a child query.
                if (parentItem == null)
                {
                    items = cache.GetItems(itemKind);
                    // A null return means the cache misses; an empty cached list is still a hit
                    // and is returned.
                    if (items != null)
                    {
                        return items;
                    }
                }
                else
                {
                    items = cache.GetChildItems(itemKind, parentItem.FQID.ObjectId);
                    if (items != null)
                    {
                        return items;
                    }
                }
            }

            // No cached items found, so get from DRARIVELItemFolder
            try
            {
                DRARIVELItemFolder DRARIVELItemFolder;
                if (parentItem != null)
                {
                    // With a parent, the folder under that DRARIVELItem is read instead of the kind
                    // folder; the kind filter below then drops children of other kinds.
                    DRARIVELItemFolder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELItem", parentItem.FQID.ObjectId, "DRARIVELItemFolder"));
                }
                else
                {
                    DRARIVELItemFolder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELKind", itemKind, "DRARIVELItemFolder"));
                }

                items = new List<Item>();
                foreach (DRARIVELItem item in DRARIVELItemFolder.DRARIVELItems)
                {
                    Item configItem = new Item(item);
                    // Undo the encoding applied in SaveItemConfiguration. Enabled is written back
                    // in invariant text ("True"/"False") and the marker is removed.
                    if (configItem.Properties.ContainsKey(EnabledPropertySpecialFormat)
                        && configItem.Properties[EnabledPropertySpecialFormat] == BooleanProperty)
                    {
                        configItem.Properties["Enabled"] = configItem.Enabled.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        configItem.Properties.Remove(EnabledPropertySpecialFormat);
                    }
                    // The folder can hold items of other kinds, notably under a parent, so only
                    // matching kinds are returned and cached.
                    if (configItem.FQID.Kind == itemKind)
                    {
                        items.Add(configItem);
                    }
                }

                // Store in cache
                if (cache != null)
                {
                    if (parentItem == null)
                    {
                        // Presumably the last argument marks this as the complete list for the
                        // kind, while the parent-keyed list is only partial.
                        cache.StoreList(itemKind, items, Guid.Empty, true);
                    }
                    else
                    {
                        cache.StoreList(itemKind, items, parentItem.FQID.ObjectId, false);
                    }
                }

                return items;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing folder, is reported to the environment handler
                // and turned into an empty list. An empty result can therefore mean an error, and
                // nothing is cached.
                EnvironmentManager.Instance.ExceptionHandler("GetItemConfigurations", ex);
                return new List<Item>();
            }
        }

        /// <summary>
        /// Gets a configuration item created by a method in this class or other plug-in code.
        /// This item is not stored in the Configuration, but created as needed into a shared memory storage.
        /// The purpose is to save configuration data for faster retrieval and to share data between plug-in executables (7.1a or later).
        /// </summary>
        /// <param name="pluginDefinitionId">ID identifying the plug-in. Currently unused.</param>
        /// <param name="itemKind">ID identifying the item kind.</param>
        /// <param name="objectId">Object ID of type itemKind.</param>
        /// <returns>Item or null if not found.</returns>
        /// <remarks>This method will fetch configuration items from the Master of the environment. 
        /// Use GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId) with the 
        /// <b>serverId</b> argument indicating which server to fetch from.</remarks>
        public virtual Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            // pluginDefinitionId is dropped, and the lookup is always on the master site.
            return GetItemConfigurationBase(EnvironmentManager.Instance.MasterSite.ServerId, itemKind, objectId);
        }

        /// <summary>
        /// Gets a configuration item created by a method in this class or other plug-in code for a specified server.
        /// This item is not stored in the Configuration, but created as needed into a shared memory storage.
        /// The purpose is to save configuration data for faster retrieval and to share data between plug-in executables (7.1a or later).
        /// </summary>
        /// <param name="serverId">The server ID.</param>
        /// <param name="pluginDefinitionId">ID identifying the plug-in. Currently unused.</param>
        /// <param name="itemKind">ID identifying the item kind.</param>
        /// <param name="objectId">Object ID of type itemKind.</param>
        /// <returns>Item or null if not found.</returns>
        public virtual Item GetItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            return GetItemConfigurationBase(serverId, itemKind, objectId);
        }

        private Item GetItemConfigurationBase(ServerId serverId, Guid itemKind, Guid objectId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            // An empty kind or object id returns null instead of throwing, unlike
            // GetItemConfigurationsBase.
            if ((itemKind == Guid.Empty) || (objectId == Guid.Empty))
            {
                return null;
            }

            ThrowIfNoEnvironment();

            if (!ConfigurationItems.Factory.IsLoginEstablished(serverId))
            {
                return null;
            }

            // First try to get from ConfigurationCache.
            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                // Checks only this server's cache; a hit skips the server round trip entirely.
                Item cachedItem = cache.GetItem(itemKind, objectId);
                if (cachedItem != null)
                {
                    return cachedItem;
                }
            }

            // No cached items found, so get from DRARIVELItemFolder
            DRARIVELItemFolder folder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELKind", itemKind, "DRARIVELItemFolder"));
            try
            {
                // Only PathNotFoundDRARIVELException is caught; any other server error reaches the
                // caller.
                Item item = folder.GetItem(objectId);
                // Decode the saved Enabled format the same way as the list path so single and list
                // reads agree.
                if (item.Properties.ContainsKey(EnabledPropertySpecialFormat)
                    && item.Properties[EnabledPropertySpecialFormat] == BooleanProperty)
                {
                    item.Properties["Enabled"] = item.Enabled.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    item.Properties.Remove(EnabledPropertySpecialFormat);
                }

                if (cache != null)
                {
                    // Store in cache
                    cache.Store(item);
                }

                return item;
            }
            catch (PathNotFoundDRARIVELException)
            {
                // A missing item comes back as null and is not cached, so the next call asks the
                // server again.
                return null;
            }
        }

        /// <summary>
        /// Gets the data version of DRARIVEL configuration objects of the kind spexicied, filtered by server also using the argument <i>serverId</i>
        /// </summary>
        /// <param name="itemKind">The kind of item folder to return DataVersion for.</param>
        /// <returns>DataVersion for the specified kind of item.</returns>
        /// <remarks>Use GetItemConfigurationDataVersion(ServerId serverId, Guid itemKind) with the 
        /// <b>serverId</b> argument indicating which server to fetch from.</remarks>
        public virtual long GetItemConfigurationDataVersion(Guid itemKind)
        {
            ThrowIfNoEnvironment();
            return GetItemConfigurationDataVersion(EnvironmentManager.Instance.MasterSite.ServerId, itemKind);
        }

        /// <summary>
        /// Gets the data version of DRARIVEL configuration objects of the kind spexicied, filtered by server also using the argument <i>serverId</i>
        /// </summary>
        /// <param name="serverId">The server ID.</param>
        /// <param name="itemKind">The kind of item folder to return DataVersion for.</param>
        /// <returns>DataVersion for the specified kind of item.</returns>
        /// <remarks>The intention is to make it easy and fast to check if changes have occurred since a previous query.
        /// This basline of the datab version is when the server starts recording and will reset to 0 when the server is restarted.
        /// To calculate the total version value the data versions of the servers is also added to this sum.</remarks>
        public virtual long GetItemConfigurationDataVersion(ServerId serverId, Guid itemKind)
        {
            // The base version always returns 0, so callers cannot see changes through it; only an
            // override reports real versions.
            return 0;
        }

        /// <summary>
        /// Gets the DateTime value when configuration data was last modified, if DRARIVEL configuration objects of the kind specified, filtered by server also using the argument <i>serverId</i>.
        ///  If no items of the given kind is found DateTime.MinValue is returned.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="kind">The kind.</param>
        /// <returns>DateTime value when configuration data was last modified.</returns>
        public virtual DateTime GetItemConfigurationLastModified(ServerId serverId, Guid kind)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            if (kind == Guid.Empty)
            {
                // An empty kind returns the same value as "no items found".
                return DateTime.MinValue;
            }

            ThrowIfNoEnvironment();

            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                // The value comes only from the local cache, so it reflects what this client has
                // fetched or stored, not necessarily the server.
                return cache.GetLastModified(kind);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Used at <see cref="SaveItemConfiguration(System.Guid,VideoOS.Platform.Item)"/> and <see cref="SaveItemConfiguration(VideoOS.Platform.ServerId,System.Guid,VideoOS.Platform.Item)"/>
        /// to remove any cache problem that currently prevents ConfigurationItem.Save because of outdated property values for LastModified.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="item"></param>
        private void UpdateLastModifiedFromCache(ServerId serverId, Item item)
        {
            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                Item cachedItem = cache.GetItem(item.FQID.Kind, item.FQID.ObjectId);

                DateTime cachedLastModified;
                DateTime itemLastModified;

                // Parsing uses the current culture on both values. The stored value is only
                // raised, never lowered, and only when both sides parse.
                if (cachedItem != null
                    && cachedItem.Properties.ContainsKey("LastModified")
                    && item.Properties.ContainsKey("LastModified")
                    && DateTime.TryParse(cachedItem.Properties["LastModified"], out cachedLastModified)
                    && DateTime.TryParse(item.Properties["LastModified"], out itemLastModified)
                    && cachedLastModified > itemLastModified)
                {
                    // The newer cached stamp is copied so the server does not turn down the save
                    // for an outdated LastModified.
                    item.Properties["LastModified"] = cachedItem.Properties["LastModified"];
                }
            }
        }

        /// <summary>
        /// Update the cache of the given server based on a new or changed Item data.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="item"></param>
        private void UpdateCache(ServerId serverId, Item item)
        {
            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                cache.Store(item);
            }
        }

        /// <summary>
        /// Saves a configuration data entry on the master server.
        /// </summary>
        /// <param name="pluginDefinitionId">Identifier of the plugin saving the data. Use null if configuration data is not plug-in specific.</param>
        /// <param name="item">Configuration entry to be stored on the server. </param>
        /// <remarks>Use SaveItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Item item) with the 
        /// <b>serverId</b> argument indicating which site the item will be living on.</remarks>
        public virtual void SaveItemConfiguration(Guid pluginDefinitionId, Item item)
        {
            SaveItemConfiguration(EnvironmentManager.Instance.MasterSite.ServerId, pluginDefinitionId, item);
        }

        /// <summary>
        /// Saves a configuration data entry on the server specified by server id.
        /// </summary>
        /// <param name="serverId">Server id of the DRARIVELKind folder</param>
        /// <param name="pluginDefinitionId">Identifier of the plugin saving the data. Use null if configuration data is not plug-in specific.</param>
        /// <param name="item">Configuration entry to be stored on the server. </param>
        /// <remarks>The SaveItemConfiguration API will look up if the item is already exist. If the DRARIVELKind of the item does not exist, 
        /// SaveItemConfiguration will create it. Therefore there is no prerequisites to use SaveItemConfiguration.
        /// It is recommended to name you kind using this reverse domain name standard: <b>com.yourcompanyname.yourproject</b>
        /// This should help to avoid conflicting kind names with other developers. It is important that the kind only contains these chars: 
        /// <br></br>(A-Z, a-s, 0-9, '-', '_', '.', and ':') without quotes, if not an Excpetion will be raised by the server, 
        /// and code must be modified to avoid this error.</remarks>
        public virtual void SaveItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            ThrowIfNoEnvironment();

            // FQID-prefixed keys are refused in any casing, presumably because they clash with how
            // the item's identity is stored.
            if (item.Properties.Keys.Any(k => k.ToUpperInvariant().StartsWith("FQID")))
            {
                throw new InvalidParameterDRARIVELException("item.Properties must not contain any property named or starting with 'FQID'");
            }

            // Done before encoding and before building the folder, so the item sent already
            // carries the newest known LastModified.
            UpdateLastModifiedFromCache(serverId, item);

            DRARIVELItemFolder itemFolder;
            bool boolAttribute;
            // Only values that parse as a bool get the marker; any other Enabled text is saved as
            // it stands. The marker is added to the caller's item and stays on it after the save.
            if (item.Properties.ContainsKey("Enabled")
                && bool.TryParse(item.Properties["Enabled"], out boolAttribute))
            {
                item.Properties[EnabledPropertySpecialFormat] = BooleanProperty;
            }

            // A parented item is saved under its parent's folder when that parent can be resolved;
            // otherwise it goes to the kind folder.
            if (item.FQID.ParentId != Guid.Empty)
            {
                try
                {
                    DRARIVELItem parent = new DRARIVELItem(serverId, item.FQID.ParentId);
                    itemFolder = parent.DRARIVELItemFolder;
                }
                catch (DRARIVELException)
                {
                    // If parent can not be determined, then just store at the folder for this kind
                    itemFolder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELKind", item.FQID.Kind, "DRARIVELItemFolder"));
                }
            }
            else
            {
                itemFolder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELKind", item.FQID.Kind, "DRARIVELItemFolder"));
            }

            try
            {
                // Update is tried first; the not-found path then creates the item, so one call
                // covers both insert and update.
                itemFolder.UpdateItem(item);
            }
            catch (PathNotFoundDRARIVELException)
            {
                // Item does not exist, so create it now.
                try
                {
                    itemFolder.AddItem(item);
                }
                catch (ArgumentDRARIVELException ae)
                {
                    // The server's message is matched against the kind GUID to tell an unknown
                    // kind apart from other argument errors. This depends on the server's message
                    // text naming the kind.
                    if (ae.Message != null &&
                        ae.Message.ToUpperInvariant().Contains(item.FQID.Kind.ToString().ToUpperInvariant()))
                    {
                        // Add unknown kind and retry
                        DRARIVELKindFolder kindFolder = new DRARIVELKindFolder(serverId);
                        // Registers the kind with placeholder names, then repeats the add exactly
                        // once. A second failure reaches the caller.
                        kindFolder.AddDRARIVELKind(item.FQID.Kind.ToString(), "Auto-generated unknown kind", pluginDefinitionId.ToString(), "Unknown plug-in", "ITEM", false, Guid.Empty, string.Empty);
                        itemFolder.AddItem(item);
                    }
                    else
                    {
                        // Argument errors that do not concern the kind are rethrown unchanged.
                        throw;
                    }
                }
            }

            // Update cache with changed data
            UpdateCache(serverId, item);
        }

        /// <summary>
        /// Deletes a configuration data entry from the master server.
        /// </summary>
        /// <param name="platformDefinitionId">Platform definition id.</param>
        /// <param name="item">Must be an item fetched previously from GetItemConfigurations - previously saved by SaveItemConfigurations.</param>
        public virtual void DeleteItemConfiguration(Guid platformDefinitionId, Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            ThrowIfNoEnvironment();
            ConfigurationCache cache = PrepareCache(EnvironmentManager.Instance.MasterSite.ServerId);
            if (cache != null)
            {
                // The whole kind is flushed rather than the one item, in the master site's
                // cache, matching the removal below.
                cache.Flush(item.FQID.Kind);
            }

            DRARIVELItemFolder itemFolder = new DRARIVELItemFolder(EnvironmentManager.Instance.MasterSite.ServerId, Factory.CreateFolderPath("DRARIVELKind", item.FQID.Kind, "DRARIVELItemFolder"));
            // The cache is flushed before removing, so if removal fails the next read simply
            // refetches from the server.
            itemFolder.RemoveDRARIVELItem(item);
        }

        /// <summary>
        /// Deletes a configuration data entry from the server specified by server id.
        /// </summary>
        /// <param name="serverId">Server id of the DRARIVELKind folder.</param>
        /// <param name="platformDefinitionId">Platform definition id.</param>
        /// <param name="item">Must be an item fetched previously from GetItemConfigurations - previously saved by SaveItemConfigurations.</param>
        public virtual void DeleteItemConfiguration(ServerId serverId, Guid platformDefinitionId, Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            ThrowIfNoEnvironment();
            ConfigurationCache cache = PrepareCache(serverId);
            if (cache != null)
            {
                // Flushed before removal, so a failed delete still leaves the cache to be refilled
                // from the server.
                cache.Flush(item.FQID.Kind);
            }

            DRARIVELItemFolder itemFolder = new DRARIVELItemFolder(serverId, Factory.CreateFolderPath("DRARIVELKind", item.FQID.Kind, "DRARIVELItemFolder"));
            itemFolder.RemoveDRARIVELItem(item);
        }


        /// <summary>
        /// Manually force the shared client cache to refresh configuration items, if they have been previously fetched by <see cref="GetItemConfigurations(VideoOS.Platform.ServerId,System.Guid,VideoOS.Platform.Item,System.Guid)"/>.
        /// </summary>
        /// <param name="kind">Kind the client want to flush from the cache.</param>
        /// <remarks>Refresh all known servers caches</remarks>
        public virtual void RefreshConfiguration(Guid kind)
        {
            ConfigurationCache cache;
            lock (_configurationCacheServersLock)
            {
                _configurationCacheServers.TryGetValue(ServerFQID.ServerId.Id, out cache);
            }
            if (cache != null)
            {
                cache.Flush(kind);
                // Also clears DRARIVELItemFolder's own caches for the kind, so the next read really
                // reaches the server.
                DRARIVELItemFolder.ClearCaches(kind);
            }
            else
            {
                lock (_configurationCacheServersLock)
                {
                    // When the selected server has no cache yet, every server's cache is dropped
                    // and all folder caches are cleared, not just the given kind.
                    _configurationCacheServers.Clear();
                }
                DRARIVELItemFolder.ClearAllCaches();
            }
        }

        /// <summary>
        /// Manually force the shared client cache to refresh configuration items, if they have been previously fetched by <see cref="GetItemConfigurations(VideoOS.Platform.ServerId,System.Guid,VideoOS.Platform.Item,System.Guid)"/>.
        /// </summary>
        /// <param name="serverId">Server to clear cached items from.</param>
        /// <param name="kind">Kind the client want to flush from the cache.</param>
        public virtual void RefreshConfiguration(ServerId serverId, Guid kind)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException("serverId");
            }

            // A server that has no cache yet is left alone, and the folder caches are not cleared
            // in that case.
            ConfigurationCache cache;
            lock (_configurationCacheServersLock)
            {
                _configurationCacheServers.TryGetValue(serverId.Id, out cache);
            }
            if (cache != null)
            {
                cache.Flush(kind);
                DRARIVELItemFolder.ClearCaches(kind);
            }
        }

        /// <summary>
        /// Called before modification of DRARIVELKind folder content.
        /// </summary>
        /// <remarks>Currently unused.</remarks>
        public virtual void BeginMassUpdate()
        {
        }

        /// <summary>
        /// Called after modification of DRARIVELKind folder content.
        /// </summary>
        /// <remarks>Currently unused.</remarks>
        public virtual void EndMassUpdate()
        {
        }

        #region Options methods

        /// <summary>
        /// Returns the XML formatted options configuration data as an XmlNode.
        /// </summary>
        /// <param name="optionsDialogId">A GUID identifying the options dialog.</param>
        /// <param name="userPrivate">Flag indicating if the options are user private. If false the options are common.</param>
        /// <remarks>Currently unused, will return null.</remarks>
        public virtual XmlNode GetOptionsConfiguration(Guid optionsDialogId, bool userPrivate)
        {
            // The base version stores no options, so callers must handle a null return.
            return null;
        }

        /// <summary>
        /// Stores the XML formatted options configuration data.
        /// </summary>
        /// <param name="optionsDialogId">A GUID identifying the options dialog.</param>
        /// <param name="userPrivate">Flag indicating if the options are user private. If false the options are common.</param>
        /// <param name="xmlNode">The XML node containing the preferences.</param>
        /// <remarks>Currently unused.</remarks>
        public virtual void SaveOptionsConfiguration(Guid optionsDialogId, bool userPrivate, XmlNode xmlNode)
        {
        }

        #endregion

        #region Associated data methods

        /// <summary>
        /// Get the Associated Properties description.
        /// </summary>
        /// <param name="item">Item to get the associated properties description for.</param>
        /// <param name="pluginId">Plug-in id identifying the associated properties description.</param>
        /// <returns>Associated Properties description.</returns>
        public virtual AssociatedProperties GetAssociatedProperties(Item item, Guid pluginId)
        {
            return new AssociatedProperties(item, pluginId);
        }

        /// <summary>
        /// Persist the associated Properties description.
        /// </summary>
        /// <param name="associatedProperties">Associated Properties description.</param>
        /// <remarks>Changes to the propeties is saved implicitly, so this method is not needed.</remarks>
        public virtual void SaveAssociatedProperties(AssociatedProperties associatedProperties)
        {
            if (associatedProperties == null)
            {
                throw new ArgumentNullException("associatedProperties");
            }

            // Saving is delegated to AssociatedProperties itself.
            associatedProperties.Save();
        }

        #endregion Associated data methods

        #region ServiceUri registration

        /// <summary>
        /// Returns a list of all service URI's
        /// </summary>
        public virtual List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId)
        {
            // A null from ServiceUtil becomes an empty list, so callers never have to null-check.
            return ServiceUtil.GetRegisteredServiceUriInfo(serverId) ?? new List<ServiceURIInfo>();
        }

        /// <summary>
        /// Returns a list of all service URI's filtered in accordence with the ServiceType Guid.
        /// </summary>
        public virtual List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId)
        {
            return ServiceUtil.GetRegisteredServiceUriInfo(serviceType, serverId) ?? new List<ServiceURIInfo>();
        }

        /// <summary>
        /// Register a service URI
        /// </summary>
        /// <param name="serviceType">The <see cref="Guid"/> of the service type that this URI describes.
        /// [NOT FILTERED!] use this to filter the returned list for specific uris for your plugin.</param>
        /// <param name="serverId">Specifies an optional server ID. May be Guid.Empty which means that the FQID of the server is found automatically from the connection.</param>
        /// <param name="instance">The <see cref="Guid"/> of the specific instance of the service that this URI describes.
        /// [NOT FILTERED!] use this to filter the returned list regarding a specific service instance.
        /// May be Guid.Empty which will be interpreted as the MasterID of the server.</param>
        /// <param name="uri">The URI.</param>
        /// <param name="name">A name of the service.</param>
        /// <param name="description">A description of the service.</param>
        /// <param name="customData">Any binary data that the plugin wishes to register in conjunction with this URI.</param>
        public virtual void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData)
        {
            ServiceUtil.RegisterServiceUri(serviceType, serverId, instance, uri, name, description, customData);
        }

        /// <summary>
        /// Register a service URI
        /// </summary>
        /// <param name="serviceType">The <see cref="Guid"/> of the service type that this URI describes.
        /// [NOT FILTERED!] use this to filter the returned list for specific uris for your plugin.</param>
        /// <param name="serverId">Specifies an optional server ID. May be Guid.Empty which means that the FQID of the server is found automatically from the connection.</param>
        /// <param name="instance">The <see cref="Guid"/> of the specific instance of the service that this URI describes.
        /// [NOT FILTERED!] use this to filter the returned list regarding a specific service instance.
        /// May be Guid.Empty which will be interpreted as the MasterID of the server.</param>
        /// <param name="uri">The URI.</param>
        /// <param name="name">A name of the service.</param>
        /// <param name="description">A description of the service.</param>
        /// <param name="customData">Any binary data that the plugin wishes to register in conjunction with this URI.</param>
        /// <param name="endpoints">A list of RegistrationServiceEndpoint holding information about the endpoints belonging to this reginstration.</param>
        public virtual void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData, List<RegistrationServiceEndpoint> endpoints)
        {
            ServiceUtil.RegisterServiceUri(serviceType, serverId, instance, uri, name, description, customData, endpoints);
        }


        /// <summary>
        /// Unregisters the specified serviceUri
        /// </summary>
        /// <param name="serverId">Specifies an optional server ID. May be Guid.Empty which means that the FQID of the server is found automatically from the connection.</param>
        /// <param name="instance">InstanceID of the serviceUri</param>
        public virtual void UnRegisterServiceUri(ServerId serverId, Guid instance)
        {
            ServiceUtil.UnRegisterServiceUri(serverId, instance);
        }

        #endregion ServiceUri registration

        /// <summary>
        /// Describes an endpoint for a DRARIVEL plugin service
        /// </summary>
        public class RegistrationServiceEndpoint
        {
            /// <summary>
            /// Uri specifying the endpoint
            /// </summary>
            public string Uri { get; set; }

            /// <summary>
            /// Authentication mechanism for the endpoint.
            /// Currently supported is Anonymous, UsernamePassword (http only) and Windows.
            /// </summary>
            public string Authentication { get; set; }

            /// <summary>
            /// A user friendly name of the endpoint
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// A short desctiption of the endpoint
            /// </summary>
            public string Description { get; set; }
        }

        /// <summary>
        /// Struct for holding information about a specific ServiceURI as retrieved by <see cref="Configuration.GetRegisteredServiceUriInfo(ServerId)"/>
        /// </summary>
        public struct ServiceURIInfo
        {
            /// <summary>
            /// The <see cref="Guid"/> identifier of the service type.
            /// </summary>
            public Guid Type;

            /// <summary>
            /// The <see cref="Guid"/> identifier of the instance of the service type.
            /// </summary>
            public Guid Instance;

            /// <summary>
            /// Summary descriptive name of the ServiceURI. This is typically used in selectors by the end user.
            /// </summary>
            public System.Collections.Generic.List<string> UriArray;

            /// <summary>
            /// Summary descriptive name of the ServiceURI. This is typically used in selectors by the end user.
            /// </summary>
            public string Name;

            /// <summary>
            /// User description of the ServiceURI
            /// </summary>
            public string Description;

            /// <summary>
            /// Flag indicationg if the ServiceURI has been setup by a someone with admin rights. This info is useful in risk assesment.
            /// </summary>
            public bool Trusted;

            /// <summary>
            /// Custom data a client may recognize and retrieve as well.
            /// This may be used as extra identification or other info that may be needed to connect to the referenced service.
            /// </summary>
            public string ServiceData;

            /// <summary>
            /// List of endpoints available for the serviceURI / service
            /// </summary>
            public System.Collections.Generic.List<RegistrationServiceEndpoint> Endpoints;
        }

        /// <summary>
        /// Gets a list of CameraViewPosition if phisical cameras for viewgroups has been repositioned.
        /// </summary>
        /// <returns>A collection of CameraViewPosition.</returns>
        public virtual ReadOnlyCollection<ViewGroupInfo> GetViewGroups()
        {
            // The base version returns an empty, read-only collection, never null.
            return new ReadOnlyCollection<ViewGroupInfo>(new Collection<ViewGroupInfo>());
        }

        /// <summary>
        /// Gets a single ViewGroup
        /// </summary>
        /// <param name="groupId">Guid to identify the group</param>
        /// <returns>An instance of the view group with the specified Guid, otherwise null.</returns>
        public virtual VideoOS.Platform.Client.ViewGroup GetViewGroup(Guid groupId)
        {
            return null;
        }

        /// <summary>
        /// Prepares the cache.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <returns>ConfigurationCache instance for the specified serverId.</returns>
        private ConfigurationCache PrepareCache(ServerId serverId)
        {
            // Servers with an empty Id get no cache; every caller treats null as "bypass the
            // cache". A null serverId throws here.
            if (serverId.Id == Guid.Empty)
            {
                return null;
            }

            // Checked and created under the lock, so only one cache is ever made per server.
            lock (_configurationCacheServersLock)
            {
                ConfigurationCache cache;
                if (!_configurationCacheServers.TryGetValue(serverId.Id, out cache))
                {
                    cache = new ConfigurationCache(serverId);
                    _configurationCacheServers[serverId.Id] = cache;
                }

                return cache;
            }
        }

        /// <summary>
        /// Checks if environment has been established.
        /// </summary>
        private static void ThrowIfNoEnvironment()
        {
            // Callers that go through EnvironmentManager.Instance.MasterSite before reaching this
            // check fail with NullReferenceException instead of this exception.
            if (EnvironmentManager.Instance == null)
            {
                throw new DRARIVELException("DRARIVEL Environment not yet initialized");
            }
        }

        internal void Logoff()
        {
            // Only the configuration API connection is closed; the per-server caches and the DRARIVEL
            // support flag are kept.
            ConfigurationApiManager.Close();
        }
    }
}
