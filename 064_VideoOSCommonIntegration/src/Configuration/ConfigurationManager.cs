/*
 * Wraps rows of a shared configuration dataset in collection objects. MediaDatabases holds the
 * media database entries of one recorder, keyed by id. It keeps dataset rows and the recorder's
 * LastModified stamp in step when entries are added, removed or cleared. GroupMembersBase treats a
 * link table as the member list of one group, rebuilding its dictionary from the table on each
 * query and resolving member ids through a separate item collection. UpdateHelper writes dataset
 * changes to SQL Server through a data adapter under a given transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Xml.Serialization;
using VideoOS.Common;
using VideoOS.Common.Integration.Notification;
using System.Data.SqlClient;
using VideoOS.Common.Utilities;
using System.Collections.Generic;
using VideoOS.Common.Integration.DirectoryCache;

namespace VideoOS.Common.Integration.Configuration
{
	#region MediaDatabases
	/// <summary>
	/// Dictionary of MediaDatabase objects keyed by their Guid id; each value wraps a row of the
	/// dataset's MediaDatabases table, so removing or clearing entries here also deletes their
	/// rows.
	/// </summary>
	public class MediaDatabases : DictionaryBase
	{
		private ConfigurationManager _manager = null;
		private ConfigurationDataSet.MediaDatabasesDataTable _table;
        private Recorder _recorder;
        public Recorder Recorder { get { return _recorder; } }
        
        public MediaDatabases(ConfigurationManager manager, Recorder recorder)
		{
			_manager = manager;
			_table = _manager.Dataset.MediaDatabases;
            _recorder = recorder;
			DataView view = new DataView(_table);
            // Only rows whose IDRecorder matches this recorder are loaded. A duplicate id among
            // them makes Add throw, because Hashtable keys must be unique.
            view.RowFilter = string.Format(CultureInfo.InvariantCulture, "IDRecorder = '{0}' ", _recorder.ID);
			foreach(DataRowView rowview in view)
				Add((ConfigurationDataSet.MediaDatabasesRow)rowview.Row);
		}

		// Keys is an ICollection containing the keys of the Dictionary.
		public ICollection Keys { get { return Dictionary.Keys; } }
		// Values is an ICollection containing the values of the Dictionary.
		public ICollection Values { get { return Dictionary.Values; } }
		/// <summary>
		/// Builds a new sorted list on each read, so callers can change it without touching the
		/// dictionary.
		/// </summary>
		public ICollection ValuesByName 
		{
			get
			{
				ArrayList list = new ArrayList(Values);
				list.Sort(new CollectionSortComparer());
				return list;
			}
		}

		// Indexer, allows values to be retrieved using the syntax cam(IDMediaDatabase).
		public MediaDatabase this[Guid IDMediaDatabase] 
		{
			// The underlying Hashtable yields null for an unknown id, so this returns null rather
			// than throwing.
			get { return (MediaDatabase)Dictionary[IDMediaDatabase]; }
		}

		public bool Contains(Guid IDMediaDatabase)
		{
			return Dictionary.Contains(IDMediaDatabase);
		}
        /// <summary>
        /// Return the default Database.  If no database has been defined a runtime error will be thrown
        /// </summary>
        public Guid DefaultId
        {
            get
            {
                // Scans in the order ValuesByName gives and returns the first entry marked
                // default, so if several are marked, the sort order decides which one wins.
                foreach (MediaDatabase mdb in ValuesByName)
                {
                    if (mdb.IsDefault)
                        return mdb.IDMediaDatabase;
                }
                throw new InvalidOperationException(@"Default database is not defined");
            }
        }

		// Add - Add an item to the dictionary
		public MediaDatabase Add(ConfigurationDataSet.MediaDatabasesRow row)
		{
			// Wraps an existing row without touching the table or LastModified; the constructor
			// uses this to load rows already present.
			MediaDatabase obj = new MediaDatabase(_manager,row);
			Dictionary.Add(obj.IDMediaDatabase, obj);
			return obj;
		}
        public MediaDatabase Add(Guid IDMediaDatabase, string name, string description, string path, bool isDefault)
        {
            // The recorder is stamped first. A new table row is then created with the current UTC
            // time and this recorder's id, wrapped and indexed.
            _recorder.LastModified = DateTime.UtcNow;
            MediaDatabase obj = new MediaDatabase(_manager,
                    _table.AddMediaDatabasesRow(DateTime.UtcNow, IDMediaDatabase.ToString(), _recorder.ID.ToString(), 
                    name, description, path, isDefault));
            Dictionary.Add(obj.IDMediaDatabase, obj);
            return obj;
		}

		public void Remove(Guid IDMediaDatabase)
		{
			// Unknown ids are ignored and leave LastModified unchanged.
			if (!Contains(IDMediaDatabase)) return;
            _recorder.LastModified = DateTime.UtcNow;
            // The row is fetched before the dictionary entry is removed, because the indexer
            // returns null once the entry is gone.
            ConfigurationDataSet.MediaDatabasesRow editRow = this[IDMediaDatabase].DataRow;
			Dictionary.Remove(IDMediaDatabase);
			// Delete marks a stored row as Deleted so that a later adapter update removes it; a
			// row still in the Added state leaves the table at once.
			editRow.Delete();
		}

		protected override void OnClear()
		{
			// DictionaryBase.Clear calls this before emptying the inner hashtable, so the entries
			// and their rows are still reachable here. An empty collection leaves LastModified
			// alone.
			if (Dictionary.Count > 0)
			{
                _recorder.LastModified = DateTime.UtcNow;
                foreach (MediaDatabase mdb in Dictionary.Values)
				{
                    ConfigurationDataSet.MediaDatabasesRow editRow = this[mdb.IDMediaDatabase].DataRow;
					editRow.Delete();
				}
			}
			base.OnClear();
		}
	}
	#endregion
	#region GroupMembersBase
	/// <summary>
	/// Member list of one group, backed by a link table whose rows pair a group id column with a
	/// member id column. The column names are passed in, so one class serves several group types.
	/// </summary>
	public class GroupMembersBase : MembersBase, IConfigurationGroupMembers
	{
		private IConfigurationGroup _group;
		private DataTable _tbl;
		private string _IDName;
		private string _IDNameGroup;
        private IConfigurationCollection _coll;


        public GroupMembersBase(IConfigurationGroup group, IConfigurationCollection coll, DataTable tbl, string IDNameGroup, string IDName)
		{
			_tbl = tbl;
			_group = group;
			_IDName = IDName;
			_IDNameGroup = IDNameGroup;
            _coll = coll;
		}

		protected override Hashtable BuildDictionary()
		{
            Hashtable hashCollection = new Hashtable(); 
            DataView view = new DataView(_tbl);

            // The dictionary is rebuilt from the table on every call, so it reflects rows added or
            // deleted since the last call; the filter keeps rows whose group column equals this
            // group's id.
            view.RowFilter = _IDNameGroup + "='" + _group.ID.ToString() + "'";
			foreach(DataRowView rowview in view)
			{
				DataRow row = rowview.Row;
                // Ids that the item collection cannot resolve are skipped instead of failing.
                IConfigurationItem item = _coll.GetItem(new Guid(row[_IDName] as string));
                if (item != null)
                {
                    hashCollection.Add(item.ID, item);
                }
			}
			return hashCollection;
		}

		public string DisplayList
		{
			get
			{
				// Joins member names in ValuesByName order, then strips the trailing separator;
				// members A and B give "A, B", and no members give an empty string.
				string ss = "";
				string sep = ", ";
				foreach (IConfigurationItem item in ValuesByName)
				{
					ss = ss + item.Name + sep;
				}
				if (ss != "") ss = ss.Remove(ss.Length - sep.Length, sep.Length);
				return ss;
			}
		}

		public  ICollection ValuesByName
		{
			get
			{
				return Sort(BuildDictionary().Values);
			}
		}

		private DataRow FindRow(IConfigurationGroup group, IConfigurationItem item)
		{
			// Rows.Find needs the table's primary key to be the group column followed by the
			// member column, with values passed in that order; it returns null when no row
			// matches.
			return _tbl.Rows.Find(new Object[]{group.ID.ToString(), item.ID.ToString()});
		}

		public virtual  void Add(IConfigurationItem item)
		{
			// Adding a member that already has a row does nothing, so repeated calls are harmless.
			DataRow row = FindRow(_group, item);
			if (row == null)
			{
				row = _tbl.NewRow();
				row[_IDNameGroup] = _group.ID.ToString();
				row[_IDName] = item.ID.ToString();
                // Only link tables that have a LastModified column get the timestamp.
                if (row.Table.Columns.Contains(@"LastModified"))
                    row[@"LastModified"] = DateTime.UtcNow;
                _tbl.Rows.Add(row);
			}
		}

		public bool Contains(IConfigurationItem item)
		{
			return BuildDictionary().Contains(item.ID);
		}

		public virtual void Remove(IConfigurationItem item)
		{
			DataRow row = FindRow(_group, item);
			if (row == null)
				return;
			// Delete marks the row, and the membership drops out of later BuildDictionary results
			// because a DataView leaves out deleted rows by default.
			row.Delete();
		}

        public virtual void Clear()
        {
            BuildDictionary();
            foreach (IConfigurationItem item in Values)
            {
                Remove(item);
            }
        }
    }
	#endregion
	#region UpdateHelper
	internal static class UpdateHelper
	{
		/// <summary>
		/// Runs Update with all three commands bound to the given transaction, then detaches the
		/// transaction so the adapter can be used again without it. All three commands must be set,
		/// or the assignments throw before Update runs.
		/// </summary>
		public static void UpdateDataAdapter(SqlDataAdapter sqlDataAdapter, DataSet value, SqlTransaction transaction)
		{
			// !! Important: For some reason, then we assign the Transaction to the command objects
			// !! the Update method cannot determine the status of the table (Unchanged)
			// !! If it becomes necessary for UpdateCommands to run in transactions, the call 
			// !! would have to detect whether the table was updated in ActiveDirectory or not, and 
			// !! only in that case update the local Sql database...

			sqlDataAdapter.UpdateCommand.Transaction		= transaction;
			sqlDataAdapter.DeleteCommand.Transaction		= transaction;
			sqlDataAdapter.InsertCommand.Transaction		= transaction;

			// Update sends an insert, update or delete for each changed row, chosen by the row's
			// RowState.
			sqlDataAdapter.Update(value);

			sqlDataAdapter.UpdateCommand.Transaction		= null;
			sqlDataAdapter.DeleteCommand.Transaction		= null;
			sqlDataAdapter.InsertCommand.Transaction		= null;
		}
    }
	#endregion
}
