using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

// These classes are 'helper' classes for the ConfigurationManager class, not intended for reuse
// outside the library.

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Strongly-typed collection of configuration items keyed by their string id.
    /// </summary>
    public abstract class CollectionBaseString : DictionaryBase
    {
        /// <summary>The parent configuration manager which owns this collection</summary>
        protected ConfigurationManager _configurationManager;

        /// <summary>The database table this collection is reading data from</summary>
        protected DataTable _table;

        private bool _modified;
        private List<IConfigurationItemString> _deletedItems;

        /// <summary>
        /// GetInstance() should return a specialized instance for the CollectionBaseString type from a
        /// DataRow of the proper type
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract IConfigurationItemString GetInstance(DataRow row);

        /// <summary>
        /// Initializes a new instance of the CollectionBaseString class.
        /// </summary>
        public CollectionBaseString(ConfigurationManager manager, DataTable table)
        {
            // The subscriptions are made before the rows are loaded, so that this collection
            // follows every accept or reject raised by the manager for its whole lifetime.
            _configurationManager = manager;
            _deletedItems = new List<IConfigurationItemString>();

            _configurationManager.ChangesAccepted += _configurationManager_ChangesAccepted;
            _configurationManager.ChangesRejected += _configurationManager_ChangesRejected;

            _table = table;
            // The table is made sure to be filled before it is enumerated. Otherwise the
            // collection could start out empty even though the database holds rows.
            _configurationManager.EnsureTableDataLoaded(_table);
            foreach (DataRow row in _table.Rows)
            {
                AddInternal(row);
            }
            // AddInternal sets _modified for every row it adds. Resetting it here means the rows
            // loaded at start-up are not treated as pending changes.
            _modified = false;
        }

        public IConfigurationItemString this[string id]
        {
            // DictionaryBase is backed by a Hashtable, so an unknown id returns null here and does
            // not throw.
            get { return (IConfigurationItemString)Dictionary[id]; }
        }

        /// <summary>
        /// Returns a collection containing the keys in the dictionary.
        /// </summary>
        public System.Collections.ICollection Keys
        {
            get { return (Dictionary.Keys); }
        }

        /// <summary>
        /// Returns a collection containing the values in the dictionary.
        /// </summary>
        public System.Collections.ICollection Values
        {
            get { return (Dictionary.Values); }
        }

        public IEnumerator GetEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        public bool Contains(string id)
        {
            return Dictionary.Contains(id);
        }

        protected virtual IConfigurationItemString Add(DataRow row)
        {
            return AddInternal(row);
        }

        /// <summary>
        /// This throws ArgumentException when an item with the same ID is already present. In that
        /// case _modified is left unchanged.
        /// </summary>
        protected IConfigurationItemString AddInternal(DataRow row)
        {
            IConfigurationItemString instance = GetInstance(row);
            Dictionary.Add(instance.ID, instance);
            _modified = true;
            return instance;
        }

        public virtual void Remove(string id)
        {
            // An unknown id gives null, so calling Remove with a missing or already removed id
            // does nothing.
            IConfigurationItemString instance = this[id];
            if (instance != null)
            {
                Dictionary.Remove(id);
                // The row is only marked deleted, not dropped from the table. This lets a later
                // reject restore it, and the removed item is kept in _deletedItems so that it can
                // be put back into the dictionary.
                instance.DataRow.Delete();
                _deletedItems.Add(instance);
                _modified = true;
            }
        }

        public void Clear()
        {
            // Remove each item in the loop
            ArrayList idsToRemove = new ArrayList();
            // The ids are copied first because Remove changes the dictionary. Removing items while
            // enumerating Values directly would throw.
            foreach (IConfigurationItemString item in Values)
            {
                idsToRemove.Add(item.ID);
            }
            foreach (string id in idsToRemove)
            {
                Remove(id);
            }
        }

        /// <summary>
        /// At 'reject changes' we need to remove any objects that are 'new', and reinstate any objects that are 'deleted'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _configurationManager_ChangesRejected(object sender, EventArgs e)
        {
            // Nothing is done when no add or remove has happened since the last accept or reject.
            if (_modified)
            {
                List<string> deletedIds = new List<string>();

                foreach (DictionaryEntry entry in Dictionary)
                {
                    // Rejecting changes on a data table detaches rows that were added since the
                    // last accept. Items whose rows are now Detached are the new ones to forget.
                    if (((IConfigurationItemString)entry.Value).DataRow.RowState == DataRowState.Detached)
                        deletedIds.Add((string)entry.Key);
                }

                // Forget new objects
                deletedIds.ForEach(delegate(string i) { Dictionary.Remove(i); });

                // Undelete removed objects
                _deletedItems.ForEach(delegate(IConfigurationItemString di) { if (di.DataRow.RowState != DataRowState.Detached) Dictionary.Add(di.ID, di); });

                // The new items are dropped before the deleted ones are put back. This avoids a
                // duplicate-key exception when a new item reused the ID of a removed item.
                _deletedItems.Clear();
                _modified = false;
            }
        }

        /// <summary>
        /// At 'accept changes' we need to purge our local lists of items.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _configurationManager_ChangesAccepted(object sender, EventArgs e)
        {
            if (_modified)
            {
                // Once accepted, the deleted rows are final, so the items kept to undo their
                // removal are let go.
                _deletedItems.Clear();
                _modified = false;
            }
        }
    }
}
