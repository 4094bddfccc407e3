using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Keyed by item ID and mirrors the sync table; every add or remove here also adds or deletes
    /// the matching dataset row, so the two stay in step.
    /// </summary>
    public class ActiveDirectorySyncronizationItems : DictionaryBase
    {
        /// <summary>
        /// DataTable used.
        /// </summary>
        private SecurityDataset.SecurityActiveDirectorySyncronizationDataTable _table;
        /// <summary>
        /// The SecurityManager instance used.
        /// </summary>
        protected SecurityManager _manager;
        /// <summary>
        /// Produce ActiveDirectorySyncronizationItems A collection of ActiveDirectorySyncronizationItem objects.
        /// </summary>
        /// <param name="manager">The SecurityManager instance to use.</param>
        public ActiveDirectorySyncronizationItems(SecurityManager manager)
        {
            _manager = manager;
            _table = manager.Dataset.SecurityActiveDirectorySyncronization;
            // Loads every row of the table; an unfiltered view skips rows already marked deleted.
            DataView view = new DataView(_table);
            foreach (DataRowView rowView in view)
                Add((SecurityDataset.SecurityActiveDirectorySyncronizationRow)rowView.Row);
        }

        /// <summary>
        /// The ActiveDirectorySyncronizationItems Indexer.
        /// </summary>
        public ActiveDirectorySyncronizationItem this[Guid ID]
        {
            get { return (ActiveDirectorySyncronizationItem)Dictionary[ID]; }
        }

        /// <summary>
        /// Get the ActiveDirectorySyncronizationItems KeyCollection.
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Get the ActiveDirectorySyncronizationItems ValueCollection.
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Adds a ActiveDirectorySyncronizationItem to the collection.
        /// </summary>
        public ActiveDirectorySyncronizationItem Add(SecurityDataset.SecurityActiveDirectorySyncronizationRow row)
        {
            ActiveDirectorySyncronizationItem item =
                new ActiveDirectorySyncronizationItem(row);
            // A row whose ID is already present throws, since Dictionary.Add rejects duplicate
            // keys.
            Dictionary.Add(item.ID, item);
            return item;
        }

        /// <summary>
        /// Adds a new ID to sync.
        /// </summary>
        public ActiveDirectorySyncronizationItem Add(Guid ID, string activeDirectoryPath, string displayName, bool isGroup)
        {
            // The new row is stamped with the current UTC time and its ID stored as a string; a
            // duplicate ID adds the row before the dictionary throws.
            ActiveDirectorySyncronizationItem item =
                new ActiveDirectorySyncronizationItem(_table.AddSecurityActiveDirectorySyncronizationRow(DateTime.UtcNow, ID.ToString(), activeDirectoryPath, displayName, isGroup));
            Dictionary.Add(ID, item);
            return item;
        }

        /// <summary>
        /// Checks if an id is in the collection.
        /// </summary>
        public bool Contains(Guid id)
        {
            return Dictionary.Contains(id);
        }
        /// <summary>
        /// Remove method
        /// </summary>
        /// <param name="id">GUID stored in DataRow in "id" column</param>
        public void Remove(Guid id)
        {
            ActiveDirectorySyncronizationItem item = this[id];
            // An unknown ID is ignored rather than raising.
            if (item == null) return;
            // The row is taken before removal because the item is no longer reachable afterwards.
            SecurityDataset.SecurityActiveDirectorySyncronizationRow row = item.DataRow;
            Dictionary.Remove(id);
            // Delete only marks the row; it leaves the table once changes are accepted.
            row.Delete();
        }

        /// <summary>
        /// Removes all items.
        /// </summary>
        public void Clear()
        {
            // Values are copied first because Remove changes the dictionary, which would break
            // enumeration over it.
            Array arr = new ActiveDirectorySyncronizationItem[Count];
            Values.CopyTo(arr, 0);
            foreach (ActiveDirectorySyncronizationItem item in arr)
                Remove(item.ID);
        }
    }
}
