using System.Collections.Generic;

namespace VideoOS.Platform
{
    /// <summary>
    /// Represents and item in the Configuration, that can have child items.
    /// </summary>
    public class ConfigItem : Item
    {
        /// <summary>
        /// Constructs a new instance with default values.
        /// </summary>
        public ConfigItem()
        {
        }

        /// <summary>
        /// Constructs a new instance corresponding to the given FQID and Name values.
        /// </summary>
        /// <param name="fqid">Fully qualified ID object for the item.</param>
        /// <param name="name">Name of the item.</param>
        public ConfigItem(FQID fqid, string name) : base(fqid, name)
        {
        }

        /// <summary>
        /// Constructs a new server instance corresponding to the given ServerId and Name values.
        /// </summary>
        /// <param name="serverId">Server ID for the item.</param>
        /// <param name="name">Name of the item.</param>
        public ConfigItem(ServerId serverId, string name) : base(serverId, name)
        {
        }

        /// <summary>
        /// Constructs a new instance corresponding to parameter values.
        /// </summary>
        /// <param name="serverId">ID of server hosting the item.</param>
        /// <param name="name">Name og the item.</param>
        /// <param name="folderType">Type of folder. </param>
        /// <param name="kind">Kind of the item.</param>
        public ConfigItem(ServerId serverId, string name, FolderType folderType, System.Guid kind) : base(serverId, name, folderType, kind)
        {
        }

        /// <summary>
        /// Returns a typed list of child items.
        /// </summary>
        /// <returns>List of child items.</returns>
        public override List<Item> GetChildren()
        {
            // Returns the live backing list rather than a copy, so callers that add to or remove
            // from it change this item's children directly and do not set _isChildrenUsed.
            return _children;
        }

        /// <summary>
        /// Adds a child item.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>Same instance.</returns>
        public virtual ConfigItem AddChild(ConfigItem item)
        {
            // The same instance is added without a duplicate check; adding an item twice leaves it
            // in the list twice.
            _children.Add(item);
            // Set after every add so the base class can tell that children were assigned
            // explicitly; removing children never clears it again.
            _isChildrenUsed = true;
            return item;
        }

        /// <summary>
        /// Add a List of items to the list of children.
        /// </summary>
        /// <param name="items">The items to add.</param>
        public virtual void AddRangeChild(ICollection<ConfigItem> items)
        {
            // Items are added one at a time because an ICollection<ConfigItem> cannot be passed to
            // AddRange on a List<Item> in .NET Framework 4.5. A null collection throws before
            // anything is added.
            foreach (ConfigItem item in items)
            {
                _children.Add(item);
            }

            // Set even when the collection is empty, so an empty range still marks the children as
            // used.
            _isChildrenUsed = true;
        }

        /// <summary>
        /// Adds a child item.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>Same instance.</returns>
        public virtual Item AddChild(Item item)
        {
            _children.Add(item);
            _isChildrenUsed = true;
            return item;
        }

        /// <summary>
        /// Add a List of items to the list of children.
        /// </summary>
        /// <param name="items">The items to add.</param>
        public virtual void AddRangeChild(ICollection<Item> items)
        {
            // AddRange copies the references in enumeration order; duplicates and null entries are
            // kept as given.
            _children.AddRange(items);
            _isChildrenUsed = true;
        }

        /// <summary>
        /// Adds a generic child item from the given arguments.
        /// </summary>
        /// <param name="fqid">Fully qualified ID object for the item.</param>
        /// <param name="name">Name of the item.</param>
        /// <returns>Newly added child item.</returns>
        public virtual ConfigItem AddChild(FQID fqid, string name)
        {
            // The new child is always a plain ConfigItem, whatever the runtime type of this
            // instance.
            ConfigItem item = new ConfigItem(fqid, name);
            _children.Add(item);
            _isChildrenUsed = true;
            return item;
        }

        /// <summary>
        /// Adds a generic child item from the given arguments.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="kind">Kind of the new item.</param>
        /// <param name="folderType">Folder type of the new item.</param>
        /// <returns>Newly added child item.</returns>
        public virtual ConfigItem AddChild(string name, System.Guid kind, FolderType folderType)
        {
            // The child takes the server of this item, so a child built this way always lives on
            // the same server as its parent. This item's FQID must be set or this line throws.
            return AddChild(new FQID(this.FQID.ServerId, folderType, kind), name);
        }

        /// <summary>
        /// Removes the specified child item from the list of children.
        /// </summary>
        /// <param name="childItem">Item to remove.</param>
        public virtual void RemoveChild(Item childItem)
        {
            // Remove only drops the first match, so an item that was added twice stays in the list
            // once. Removing never resets _isChildrenUsed.
            if (_children.Contains(childItem))
                _children.Remove(childItem);
        }

        /// <summary>
        /// This method is called from the environment to check if the configuration item belongs any where. 
        /// </summary>
        public virtual void PropertiesModified()
        {
        }
    }
}
