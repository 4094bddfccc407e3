using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The folder that holds the DRARIVEL items of one kind, or the child items of one DRARIVEL item.
    /// The items read are kept per server and folder until they change through this class or a
    /// cache is cleared.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DRARIVELItemFolder : IConfigurationItem
    {
        private static readonly Dictionary<string, List<DRARIVELItem>> _itemCache = new Dictionary<string, List<DRARIVELItem>>();

        /// <summary>
        /// Creates an instance of the DRARIVELItemFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="drarivelItemFolder">Wrapped configuration item</param>
        public DRARIVELItemFolder(ServerId serverId, ConfigurationItem drarivelItemFolder) : base(serverId, drarivelItemFolder) { }

        /// <summary>
        /// Creates an instance of the DRARIVELItemFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public DRARIVELItemFolder(ServerId serverId, string path) : base(serverId, path) { }

        private string CacheKey
        {
            get { return ServerId.Id.ToString() + "|" + Path.ToUpperInvariant(); }
        }

        /// <summary>
        /// Gets the DRARIVEL items of the folder.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<DRARIVELItem> DRARIVELItems
        {
            get
            {
                lock (_itemCache)
                {
                    List<DRARIVELItem> items;
                    if (!_itemCache.TryGetValue(CacheKey, out items))
                    {
                        items = Wrapper.Children()
                            .Where(child => child.ItemType == Factory.DrarivelItemType)
                            .Select(child => new DRARIVELItem(ServerId, child))
                            .ToList();
                        _itemCache[CacheKey] = items;
                    }
                    return new List<DRARIVELItem>(items);
                }
            }
        }

        /// <summary>
        /// Forgets the items read from the folders of the given kind.
        /// </summary>
        public static void ClearCaches(Guid kind)
        {
            string kindText = kind.ToString().ToUpperInvariant();
            lock (_itemCache)
            {
                foreach (string key in _itemCache.Keys.Where(k => k.Contains(kindText)).ToList())
                {
                    _itemCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// Forgets all items read.
        /// </summary>
        public static void ClearAllCaches()
        {
            lock (_itemCache)
            {
                _itemCache.Clear();
            }
        }

        private void ClearCache()
        {
            lock (_itemCache)
            {
                _itemCache.Remove(CacheKey);
            }
        }

        /// <summary>
        /// Gets the item with the given id.
        /// </summary>
        /// <exception cref="PathNotFoundDRARIVELException">The folder has no such item.</exception>
        public Item GetItem(Guid objectId)
        {
            return Factory.ConvertDRARIVELItemToItem(FindItem(objectId));
        }

        /// <summary>
        /// Creates the item in the folder.
        /// </summary>
        public void AddItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("AddDRARIVELItem", null);
            parameters.SetProperty("Name", item.Name);
            ServerTask task = new ServerTask(parameters.ExecuteMethod("AddDRARIVELItem", null));
            ClearCache();
            if (task.State == ServerTask.StateEnum.Failed)
                throw new ArgumentDRARIVELException(task.ErrorText);
            DRARIVELItem created = new DRARIVELItem(ServerId, task.Path);
            WriteItem(created, item);
        }

        /// <summary>
        /// Writes the item over the one with the same id in the folder.
        /// </summary>
        /// <exception cref="PathNotFoundDRARIVELException">The folder has no such item.</exception>
        public void UpdateItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            DRARIVELItem existing = FindItem(item.FQID.ObjectId);
            ClearCache();
            WriteItem(existing, item);
        }

        /// <summary>
        /// Removes the item with the same id from the folder.
        /// </summary>
        public void RemoveDRARIVELItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            DRARIVELItem existing = FindItem(item.FQID.ObjectId);
            ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("RemoveDRARIVELItem", null);
            parameters.SetProperty("ItemSelection", existing.Path);
            parameters.ExecuteMethod("RemoveDRARIVELItem", null);
            ClearCache();
        }

        /// <summary>
        /// Starts the method 'AddDRARIVELItem'; the caller sets its parameters and executes it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        public AddDRARIVELItemServerTask AddDRARIVELItem()
        {
            ClearCache();
            return new AddDRARIVELItemServerTask(Wrapper.ExecuteMethod("AddDRARIVELItem", null));
        }

        /// <summary>
        /// Starts the method 'RemoveDRARIVELItem'; the caller sets its parameters and executes it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        public RemoveDRARIVELItemServerTask RemoveDRARIVELItem()
        {
            ClearCache();
            return new RemoveDRARIVELItemServerTask(Wrapper.ExecuteMethod("RemoveDRARIVELItem", null));
        }

        private DRARIVELItem FindItem(Guid objectId)
        {
            foreach (DRARIVELItem child in DRARIVELItems)
            {
                Guid id;
                if (Guid.TryParse(child.Properties.GetValue("Id"), out id) && id == objectId)
                    return child;
            }
            throw new PathNotFoundDRARIVELException(string.Format(CultureInfo.InvariantCulture, "{0}/DRARIVELItem[{1}]", Path, objectId));
        }

        /// <summary>
        /// Stores the item in the properties that <see cref="Factory.ConvertDRARIVELItemToItem(DRARIVELItem)"/>
        /// reads back, and saves it.
        /// </summary>
        private static void WriteItem(DRARIVELItem target, Item item)
        {
            FQID fqid = item.FQID;
            target.Enabled = item.Enabled;
            target.Properties.SetValue("Name", item.Name);
            target.Properties.SetValue("Id", fqid.ObjectId.ToString());
            target.Properties.SetValue("FQID.Kind", fqid.Kind.ToString());
            target.Properties.SetValue("FQID.ParentId", fqid.ParentId.ToString());
            target.Properties.SetValue("FQID.ServerId", fqid.ServerId.Id.ToString());
            target.Properties.SetValue("FQID.Scheme", fqid.ServerId.ServerScheme);
            target.Properties.SetValue("FQID.Host", fqid.ServerId.ServerHostname);
            target.Properties.SetValue("FQID.Port", fqid.ServerId.Serverport.ToString(CultureInfo.InvariantCulture));
            target.Properties.SetValue("FQID.Type", fqid.ServerId.ServerType);
            foreach (KeyValuePair<string, string> property in item.Properties)
            {
                target.Properties.SetValue(property.Key, property.Value);
            }
            target.Save();
        }
    }
}
