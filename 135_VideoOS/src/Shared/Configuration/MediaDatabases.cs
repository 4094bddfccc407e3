using System;
using System.Collections;
using System.Globalization;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Represents media DB collection
    /// </summary>
    public class MediaDatabases : DictionaryBase
    {
        private ConfigurationManager _manager;
        private ConfigurationDataSet.MediaDatabasesDataTable _table;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Configuration Mananger</param>
        /// <param name="IDRecorder">Recorder ID</param>
        public MediaDatabases(ConfigurationManager manager, Guid IDRecorder)
        {
            _manager = manager;
            _table = _manager.Dataset.MediaDatabases;
            // The view reads the shared data set table, so the collection holds wrappers for rows
            // already present when it is built.
            System.Data.DataView dv = new System.Data.DataView(_table);

            string filter = String.Empty;
            // An empty recorder ID means no filter, so every media database of every recorder is
            // loaded.
            if (IDRecorder != Guid.Empty)
            {
                filter = string.Format(CultureInfo.InvariantCulture, "IDRecorder = '{0}' ", IDRecorder.ToString());
                dv.RowFilter = filter;
            }

            foreach (System.Data.DataRowView rowView in dv)
                Add(((ConfigurationDataSet.MediaDatabasesRow)rowView.Row));
        }

        /// <summary>
        /// Keys
        /// </summary>
        public ICollection Keys
        {
            get { return (Dictionary.Keys); }
        }

        /// <summary>
        /// Values
        /// </summary>
        public ICollection Values
        {
            get { return (Dictionary.Values); }
        }
        /// <summary>
        /// ValuesByName
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                ArrayList al = new ArrayList(Values);
                // A new sorted copy is built on each read, so changes to the returned list do not
                // affect the dictionary.
                al.Sort(new CollectionSortComparer());
                return al;
            }
        }

        /// <summary>
        /// Searches for a specific media DB
        /// </summary>
        public MediaDatabase this[Guid IDMediaDatabase]
        {
            get { return ((MediaDatabase)(Dictionary[IDMediaDatabase])); }
        }

        /// <summary>
        /// Checks if media DB exists
        /// </summary>
        /// <param name="IDMediaDatabase">Media DB ID</param>
        /// <returns></returns>
        public bool Contains(Guid IDMediaDatabase)
        {
            return (Dictionary.Contains(IDMediaDatabase));
        }

        /// <summary>
        /// Gets default database ID
        /// </summary>
        public Guid DefaultId
        {
            get
            {
                // Walks in name order, so if several rows are marked default the one whose name
                // sorts first wins.
                foreach (MediaDatabase mdb in ValuesByName)
                {
                    if (mdb.IsDefault)
                        return mdb.IDMediaDatabase;
                }
                // Throws rather than returning Guid.Empty, so callers must handle a missing
                // default.
                throw new InvalidOperationException("Default database is not defined");
            }
        }

        /// <summary>
        /// Adds a media DB for an existing row
        /// </summary>
        /// <param name="row">Media DB row</param>
        /// <returns></returns>
        public MediaDatabase Add(ConfigurationDataSet.MediaDatabasesRow row)
        {
            MediaDatabase t = new MediaDatabase(_manager, row);
            // Dictionary.Add throws on a duplicate ID, so the same row cannot be wrapped twice.
            Dictionary.Add(t.IDMediaDatabase, t);
            return t;
        }

        /// <summary>
        /// Adds a new media DB
        /// </summary>
        /// <param name="IDMediaDatabase">Media DB ID</param>
        /// <param name="IDRecorder">Recorder ID</param>
        /// <param name="name">Media DB name</param>
        /// <param name="description">Media DB description</param>
        /// <param name="path">Media DB path</param>
        /// <param name="isDefault">Media DB as default item</param>
        /// <returns></returns>
        public MediaDatabase Add(Guid IDMediaDatabase, Guid IDRecorder, string name, string description, string path, bool isDefault)
        {
            // The row is added to the data set before the dictionary; if the ID already exists in
            // the dictionary, the row is still left in the table.
            MediaDatabase md = new MediaDatabase(_manager, _table.AddMediaDatabasesRow(DateTime.UtcNow, IDMediaDatabase.ToString(), IDRecorder.ToString(), name, description, path, isDefault));
            Dictionary.Add(md.IDMediaDatabase, md);
            return md;
        }

        /// <summary>
        /// Removes a media DB
        /// </summary>
        /// <param name="IDMediaDatabase">Media DB ID</param>
        public void Remove(Guid IDMediaDatabase)
        {
            // Removing an unknown ID is a silent no-op.
            if (!Contains(IDMediaDatabase))
                return;

            // The row is taken before the dictionary entry is removed, since the lookup needs the
            // entry.
            ConfigurationDataSet.MediaDatabasesRow row = this[IDMediaDatabase].DataRow;
            Dictionary.Remove(IDMediaDatabase);
            // Marks the row deleted in the data set; it stays until changes are accepted.
            row.Delete();
        }
    }
}
