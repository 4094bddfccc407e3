using System.Collections;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Same a an ArrayList, but has all ConfigurationItems as members, and can
    /// generate events when the members changes.
    /// </summary>
    public partial class ConfigurationItemList : ArrayList
    {
        public delegate void ConfigurationItemListEventHandler(object sender, ConfigurationItemListEventArgs args);

        /// <summary>
        /// Every item added or inserted gets this item as its Parent.
        /// </summary>
        private ConfigurationItemBase _parentConfigurationItem;

        /// <summary>
        /// Creates a new instance of the object
        /// </summary>
        /// <param name="parentConfigurationItem">The parent ConfigurationItem to this sublist</param>
        public ConfigurationItemList(ConfigurationItemBase parentConfigurationItem)
        {
            _parentConfigurationItem = parentConfigurationItem;
        }
        public event ConfigurationItemListEventHandler AddItem;
        public event ConfigurationItemListEventHandler RemoveItem;

        /// <summary>
        /// Adds a configurationItem to the end of the list
        /// </summary>
        /// <param name="obj">the the added configurationItem</param>
        /// <returns></returns>
        public override int Add(object obj)
        {
            // Items that are not ConfigurationItemBase, null included, are not added and return -1
            // instead of an index.
            ConfigurationItemBase cfb = obj as ConfigurationItemBase;
            if (cfb != null)
            {
                cfb.Parent = _parentConfigurationItem;
                int listIndex = base.Add(obj);
                if (AddItem != null)
                    AddItem(this, new ConfigurationItemListEventArgs(cfb, _parentConfigurationItem));
                return listIndex;
            }
            else
                return -1;
        }


        /// <summary>
        /// Removes the indicated ConfigurationItem from the list
        /// </summary>
        /// <param name="obj">the ConfigurationItem</param>
        public override void Remove(object obj)
        {
            ConfigurationItemBase cfb = obj as ConfigurationItemBase;
            if (cfb != null)
            {
                // Parent is cleared and RemoveItem fires even when the item was not in the list.
                cfb.Parent = null;
                base.Remove(cfb);
                if (RemoveItem != null)
                    RemoveItem(this, new ConfigurationItemListEventArgs(cfb, _parentConfigurationItem));
            }
        }

        /// <summary>
        /// Inserts a new ConfigurationItem at the indicated index
        /// </summary>
        /// <param name="index">the location to insert the ConfigurationItem</param>
        /// <param name="obj">the ConfigurationItem</param>
        public override void Insert(int index, object obj)
        {
            // Items that are not ConfigurationItemBase are ignored and nothing is inserted.
            ConfigurationItemBase cfb = obj as ConfigurationItemBase;
            if (cfb != null)
            {
                cfb.Parent = _parentConfigurationItem;
                base.Insert(index, cfb);
                if (AddItem != null)
                    AddItem(this, new ConfigurationItemListEventArgs(cfb, _parentConfigurationItem));
            }
        }

        /// <summary>
        /// replaces the ConfigurationItem at the indicated index location with a new one
        /// </summary>
        /// <param name="index">index location</param>
        /// <param name="obj">the new ConfigurationItem</param>
        public void ReplaceAt(int index, object obj)
        {
            // Removes by value, so if the same item is also at an earlier index, that copy is
            // removed instead and the insert goes one place off. RemoveItem fires, then AddItem.
            ConfigurationItemBase cfb = obj as ConfigurationItemBase;
            if (cfb != null)
            {
                ConfigurationItemBase existing = (ConfigurationItemBase)base[index];
                OnReplacing(index, existing, cfb);
                Remove(existing);
                Insert(index, cfb);
            }
        }

        /// <summary>
        /// Called before the item at <paramref name="index"/> is replaced (the client keeps the item that a temporary one replaces).
        /// </summary>
        partial void OnReplacing(int index, ConfigurationItemBase existing, ConfigurationItemBase replacement);

        /// <summary>
        /// The index accessor of the array
        /// </summary>
        /// <param name="index">the index location</param>
        /// <returns>ConfigurationItem at the index location</returns>
        public override object this[int index]
        {
            get
            {
                return (base[index]);
            }
            // Assigning through the indexer replaces via ReplaceAt so the events fire; values that
            // are not items are ignored.
            set
            {
                ReplaceAt(index, value);
            }
        }

        /// <summary>
        /// Event argument class for all the event in the ConfigurationItemList
        /// </summary>
        public class ConfigurationItemListEventArgs : System.EventArgs
        {
            ConfigurationItemBase _configurationItem;

            /// <summary>
            /// Creates a new instance of the object
            /// </summary>
            /// <param name="configurationItem">the configurationItem related to the event.</param>
            /// <param name="parentConfigurationItem">the item that owns the list (none: an empty ParentId).</param>
            public ConfigurationItemListEventArgs(ConfigurationItemBase configurationItem, ConfigurationItemBase parentConfigurationItem = null)
            {
                _configurationItem = configurationItem;
                ParentId = parentConfigurationItem?.Id ?? System.Guid.Empty;
            }

            /// <summary>
            /// The Id of the item that owns the list.
            /// </summary>
            public System.Guid ParentId { get; }

            /// <summary>
            /// Retrieves the ConfigurationItem related to the event.
            /// </summary>
            public ConfigurationItemBase Item
            {
                get
                {
                    return (_configurationItem);
                }
            }

        }

    }
}
