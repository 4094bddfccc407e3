using System.Collections;
using System.Data;
using System.Globalization;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// A collection of Database span configurations for the recorder
    /// </summary>
    public class ArchiveDatabases : DictionaryBase
    {
        /// <summary>
        /// Holds one recorder's archive databases keyed by Guid. Entries wrap rows in the shared
        /// ArchiveDatabases table.
        /// </summary>
        private ConfigurationManager _manager;
        private ConfigurationDataSet.ArchiveDatabasesDataTable _table;
        private Recorder _recorder;

        /// <summary>
        /// The recorder this collection belongs to
        /// </summary>
        public Recorder Recorder
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return _recorder; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="recorder">Recorder</param>
        public ArchiveDatabases(ConfigurationManager manager, Recorder recorder)
        {
            _manager = manager;
            _table = _manager.Dataset.ArchiveDatabases;
            _recorder = recorder;

            DataView view = new DataView(_table);
            // Only rows that belong to this recorder are loaded. The Guid is formatted with the
            // invariant culture so the filter text is the same on every locale.
            view.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRecorder = '{0}' ", _recorder.ID);
            foreach (DataRowView rowView in view)
            {
                Add((ConfigurationDataSet.ArchiveDatabasesRow)rowView.Row);
            }
        }

        /// <summary>
        /// Returns a dictionary key collection
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Returns a dictionary value collection
        /// ArchiveDatabase objects
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Values sorted by name
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                ArrayList list = new ArrayList(Values);
                // Sorts a copy by DisplaySortKey, which is the name, and leaves the dictionary
                // itself unchanged.
                list.Sort(new CollectionSortComparer());
                return list;
            }
        }

        /// <summary>
        /// Gets the ArchiveDatabase for this ID
        /// </summary>
        public ArchiveDatabase this[System.Guid IDArchiveDatabase]
        {
            get { return Dictionary[IDArchiveDatabase] as ArchiveDatabase; }
        }

        /// <summary>
        /// Check for existance
        /// </summary>
        /// <param name="IDArchiveDatabase">ID</param>
        /// <returns>true for existance of collection</returns>
        public bool Contains(System.Guid IDArchiveDatabase)
        {
            return Dictionary.Contains(IDArchiveDatabase);
        }

        /// <summary>
        /// Gets Id of default database
        /// </summary>
        public System.Guid DefaultId
        {
            get
            {
                // Walks the list in name order, so if several databases are marked default the one
                // whose name sorts first is returned.
                foreach (var item in ValuesByName)
                {
                    var archiveDatabase = (ArchiveDatabase) item;

                    if (archiveDatabase.IsDefault)
                        return archiveDatabase.IDArchiveDatabase;
                }
                // Throws, rather than returning Guid.Empty, when no database has IsDefault set.
                throw new System.InvalidOperationException("Default database is not defined");
            }
        }

        /// <summary>
        /// Add an ArchiveDatabase for an existing data row
        /// </summary>
        /// <param name="row">Data row</param>
        public ArchiveDatabase Add(ConfigurationDataSet.ArchiveDatabasesRow row)
        {
            // Wraps a row that already exists, so the recorder's LastModified is left untouched.
            ArchiveDatabase stc = new ArchiveDatabase(_manager, row);
            Dictionary.Add(stc.IDArchiveDatabase, stc);
            return stc;
        }

        /// <summary>
        /// Add an ArchiveDatabase
        /// </summary>
        /// <param name="IDArchiveDatabase">ID for the archive database</param>
        /// <param name="name">Name</param>
        /// <param name="description">Description</param>
        /// <param name="archiveData">The details of the archiving settings</param>
        /// <param name="isDefault">If this is the default database or not</param>
        public ArchiveDatabase Add(System.Guid IDArchiveDatabase, string name, string description, ArchiveData archiveData, bool isDefault)
        {
            // The recorder is stamped as modified because a new database changes its
            // configuration.
            _recorder.LastModified = System.DateTime.UtcNow;
            // archiveData must not be null; it is written to the row as XML.
            ArchiveDatabase stc = new ArchiveDatabase(_manager, _table.AddArchiveDatabasesRow(System.DateTime.UtcNow, IDArchiveDatabase.ToString(), _recorder.ID.ToString(), name, description, archiveData.ToXml(), isDefault));
            Dictionary.Add(stc.IDArchiveDatabase, stc);
            return stc;
        }

        /// <summary>
        /// Remove a ArchiveDatabase
        /// </summary>
        /// <param name="IDArchiveDatabase">ID</param>
        public void Remove(System.Guid IDArchiveDatabase)
        {
            if (!Contains(IDArchiveDatabase))
                return;

            _recorder.LastModified = System.DateTime.UtcNow;
            // The row is fetched before the dictionary entry is removed, because the indexer can
            // no longer find it afterwards.
            ConfigurationDataSet.ArchiveDatabasesRow row = this[IDArchiveDatabase].DataRow;
            Dictionary.Remove(IDArchiveDatabase);
            // Delete marks the row as deleted in the dataset so the change can be saved later.
            row.Delete();
        }

        /// <summary>
        /// Override on clear (already to delete all rows from database)
        /// </summary>
        protected override void OnClear()
        {
            // LastModified is only touched when there is actually something to clear.
            if (Dictionary.Count > 0)
            {
                _recorder.LastModified = System.DateTime.UtcNow;
                foreach (ArchiveDatabase stc in Dictionary.Values)
                {
                    ConfigurationDataSet.ArchiveDatabasesRow row = this[stc.IDArchiveDatabase].DataRow;
                    row.Delete();
                }
            }
            // The base call lets DictionaryBase go on to empty the inner dictionary after the rows
            // have been deleted.
            base.OnClear();
        }

    }
}
