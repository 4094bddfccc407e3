/*
 * Keeps a Guid-keyed dictionary of configuration items and keeps it in step with the
 * ConfigurationManager when it accepts or rejects pending dataset changes. Each item wraps one row
 * of a DataTable. Subclasses supply GetInstance to turn a row into an item. The constructor loads
 * every existing row, Add wraps new rows and may let them join automatic groups, and Remove
 * deletes the row while remembering the item. On a rejection, items whose rows became detached are
 * dropped and removed items whose rows came back are restored; on an accept, the removed items are
 * simply forgotten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Base class for configuration model collections
    /// </summary>
    public abstract class CollectionBase : DictionaryBase, IConfigurationCollection
    {
        /// <summary>
        /// Builds the item wrapper for one row; every load and add goes through it, and the item's
        /// ID becomes the dictionary key.
        /// </summary>
        abstract protected IConfigurationItem GetInstance(DataRow row);

        protected ConfigurationManager _configurationManager;
        protected DataTable _table;

        /// <summary>
        /// Set by any add or remove, and cleared after loading or after the manager accepts or
        /// rejects changes; both handlers do nothing while it is false.
        /// </summary>
        private bool _modified;
        /// <summary>
        /// Items removed since the last accept or reject, kept so that a rejection can put back the
        /// ones whose rows the dataset restores.
        /// </summary>
        private List<IConfigurationItem> _deletedItems;

        /// <summary>
        /// The groups of these items (device, hardware or alert type groups), for the collections
        /// whose new items join the groups that insert new members automatically.
        /// </summary>
        protected IEnumerable _groups;

        /// <summary>
        /// For a filtered collection, whose constructor sets the manager, table and groups and loads
        /// only the rows that it selects.
        /// </summary>
        protected CollectionBase()
        {
            // Only the removed-items list is made here; this constructor loads no rows and
            // subscribes to no manager events.
            _deletedItems = new List<IConfigurationItem>();
        }

        public CollectionBase(ConfigurationManager manager, DataTable table, IEnumerable groups)
            : this(manager, table)
        {
            _groups = groups;
        }

        public CollectionBase(ConfigurationManager manager, DataTable table)
        {
            _configurationManager = manager;
            _deletedItems = new List<IConfigurationItem>();

            _configurationManager.ChangesAccepted += _configurationManager_ChangesAccepted;
            _configurationManager.ChangesRejected += _configurationManager_ChangesRejected;

            _table = table;
            // Ensures the table is filled before its rows are enumerated below.
            _configurationManager.EnsureTableDataLoaded(_table);

            // load all items
            foreach (DataRow row in _table.Rows)
            {
                AddInternal(row);
            }
            // Loading went through AddInternal, which marks the collection modified; the flag is
            // reset so that rows loaded from the store count as unchanged.
            _modified = false;
        }

        public IConfigurationItem this[Guid id]
        {
            get
            {
                // The underlying Hashtable returns null for a missing key, so an unknown id yields
                // null rather than throwing.
                return (IConfigurationItem)(Dictionary[id]);
            }
        }

        /// <summary>
        /// The item with the given id, or null.
        /// </summary>
        public IConfigurationItem GetItem(Guid id)
        {
            return this[id];
        }

        /// <summary>
        /// The items sorted by name (in natural order, so "Cam 2" comes before "Cam 10").
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                // Copies the items into a new list on each call, so sorting never reorders the
                // dictionary and the caller gets a snapshot.
                var list = new List<IConfigurationItem>();
                foreach (IConfigurationItem item in Values)
                    list.Add(item);
                list.Sort((x, y) => StringLogicalComparer.Compare(x.Name, y.Name));
                return list;
            }
        }

        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Hides DictionaryBase's enumerator, which yields DictionaryEntry pairs, so a foreach over
        /// the collection gives the items themselves.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        public bool Contains(Guid id)
        {
            return Dictionary.Contains(id);
        }

        virtual protected IConfigurationItem Add(DataRow row)
        {
            // Used for rows newly created in the dataset, so the item is also offered to the
            // automatic groups.
            return AddInternal(row, true);
        }

        /// <summary>
        /// Adds the item of a row; a new item (autoGroupAdd) also joins the automatic groups.
        /// </summary>
        protected IConfigurationItem AddInternal(DataRow row, bool autoGroupAdd)
        {
            IConfigurationItem item = AddInternal(row);
            if (autoGroupAdd && _groups != null)
            {
                // Only reached when groups were supplied; subclasses override CheckAutoGroupAdd to
                // do the joining.
                CheckAutoGroupAdd(item);
            }
            return item;
        }

        /// <summary>
        /// Adds the item of a row that was loaded into the dataset, not created there.
        /// </summary>
        internal IConfigurationItem AddLoaded(DataRow row)
        {
            return AddInternal(row, false);
        }

        /// <summary>
        /// Lets a new item join the groups that insert new members automatically.
        /// </summary>
        protected virtual void CheckAutoGroupAdd(IConfigurationItem item)
        {
        }

        protected IConfigurationItem AddInternal(DataRow row)
        {
            IConfigurationItem item = GetInstance(row);

            // Throws ArgumentException if an item with the same ID is already present.
            Dictionary.Add(item.ID, item);

            _modified = true;

            return item;
        }

        virtual public void Remove(Guid id)
        {
            IConfigurationItem item = this[id];

            if (item != null)
            {
                // After this step, a row that existed before is marked Deleted and kept until
                // changes are accepted, while a row added since the last accept is detached at
                // once.
                Dictionary.Remove(id);

                // remove dataset
                item.DataRow.Delete();

                // The item is remembered so that a rejection can restore it if its row is
                // restored.
                _deletedItems.Add(item);
                _modified = true;
            }
        }

        public void Clear()
        {
            // The ids are copied first because Remove changes the dictionary, which would break
            // enumeration of Values.
            ArrayList ids = new ArrayList();
            foreach (IConfigurationItem item in Values)
            {
                ids.Add(item.ID);
            }

            foreach (Guid id in ids)
            {
                Remove(id);
            }
        }

        private void _configurationManager_ChangesRejected(object sender, EventArgs e)
        {
            if (_modified)
            {
                List<Guid> removeList = new List<Guid>();
                // remove items for rows that are newly created and have no row in the DataSet anymore
                foreach (System.Collections.DictionaryEntry de in Dictionary)
                {
                    // Rejecting changes detaches rows that were added since the last accept, so
                    // their items no longer have a row.
                    if (((IConfigurationItem)de.Value).DataRow.RowState == DataRowState.Detached)
                        removeList.Add((Guid)de.Key);
                }
                // Removal happens after the loop because the dictionary cannot change while it is
                // being enumerated.
                removeList.ForEach(i => Dictionary.Remove(i));

                // move deleted items back to the collection dict (in case they were rejected)
                _deletedItems.FindAll(di => di.DataRow.RowState != DataRowState.Detached).ForEach(di => Dictionary.Add(di.ID, di)); // re-add
                // The re-add above covers removed items whose rows existed before, which the
                // rejection restores. A row that was added and then removed was detached by Delete
                // and stays out. Either way, the list starts empty again.
                _deletedItems.Clear();
                
                _modified = false;
            }
        }

        private void _configurationManager_ChangesAccepted(object sender, EventArgs e)
        {
            if (_modified)
            {
                // Accepted deletions are final, so the removed items are no longer needed.
                _deletedItems.Clear();
                _modified=false;
            }
        }
    }
}
