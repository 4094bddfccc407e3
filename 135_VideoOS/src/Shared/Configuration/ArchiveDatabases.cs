using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml.Serialization;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Instances of ArchiveDatabases are used to get and set information
	/// about a collection of arbitrary Database instances.
	/// </summary>
	/// <seealso cref="ArchiveDatabase"/>
	public class ArchiveDatabases : DictionaryBase
	{
		ConfigurationManager _manager;
		ConfigurationDataSet.ArchiveDatabasesDataTable _table;

		/// <summary>
		/// Initialized an instance of ArchiveDatabases within the ConfigurationManager
		/// </summary>
		/// <param name="manager">The ConfigurationManager</param>
		/// <param name="IDRecorder">This id is used to filter the collection of archive databases. If Guid.Empty is used - then no filtering on recorderid is performed.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Is Guid type")]
		public ArchiveDatabases(ConfigurationManager manager, Guid IDRecorder)
		{
			_manager = manager;
			_table = _manager.Dataset.ArchiveDatabases;
			DataView dataView = new DataView(_table);
			string filter = string.Empty;
			// Guid.Empty means no row filter, so every archive database in the table is loaded.
			if (IDRecorder != Guid.Empty)
			{
				// The invariant culture gives the Guid text the same format on every machine, to
				// match the recorder ID column in the filter expression.
				filter = string.Format(CultureInfo.InvariantCulture, "IDRecorder = '{0}' ", IDRecorder.ToString());
				dataView.RowFilter = filter;
			}
			foreach (DataRowView dataRowView in dataView)
			{
				// The dictionary is keyed by IDArchiveDatabase. A second row with the same ID
				// makes Hashtable.Add throw an ArgumentException.
				Add((ConfigurationDataSet.ArchiveDatabasesRow)dataRowView.Row);
			}
		}
		/// <summary>
		/// The keys of the collection - note this collection has only one keys (type/keyID) per archive database
		/// </summary>
		public ICollection Keys
		{
			get { return base.Dictionary.Keys; }
		}
		/// <summary>
		/// The values of the collection of archive databases.
		/// </summary>
		public ICollection Values
		{
			get { return base.Dictionary.Values; }
		}

		/// <summary>
		/// The values of the collection of archive databases order by name of the databases.
		/// </summary>
		public ICollection ValuesByName
		{
			get 
			{ 
				// A new sorted list is built on every call. Changes to the collection afterwards
				// do not show in a list already returned.
				ArrayList list = new ArrayList(Values);
				list.Sort(new CollectionSortComparer());
				return list;
			}
		}

		/// <summary>
		/// Get the archive database for the specified DatabaseKeyID
		/// </summary>
		/// <param name="IDArchiveDatabase">The unique ID of the database</param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Is Guid type")]
		public ArchiveDatabase this[Guid IDArchiveDatabase] { get { return (ArchiveDatabase)base.Dictionary[IDArchiveDatabase]; } }

		/// <summary>
		/// Check to see if the collection of arbitrary Device instances contains an element with the specified key
		/// </summary>
		/// <param name="IDArchiveDatabase">The unique ID of the database</param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Is Guid type")]
		public bool Contains(Guid IDArchiveDatabase) { return base.Dictionary.Contains(IDArchiveDatabase); }

		/// <summary>
		/// Get ID of  the default ArchiveDatabase
		/// </summary>
		public Guid DefaultId
		{
			get
			{
				// Databases are searched in name order, so if several are marked default, the
				// first by name wins.
				foreach (ArchiveDatabase archiveDatabase in ValuesByName)
				{
					if (archiveDatabase.IsDefault)
					{
						return archiveDatabase.IDArchiveDatabase;
					}
				}
				// This throws both when the collection is empty and when no database is marked
				// default.
				throw new InvalidOperationException("Default database is not defined");
			}
		}
		/// <summary>
		/// Adds a new ArchiveDatabase to the collection
		/// </summary>
		/// <param name="row">The row from the ArchiveDatabase data table</param>
		/// <returns>The new ArchiveDatabase wrapper object.</returns>
		public ArchiveDatabase Add(ConfigurationDataSet.ArchiveDatabasesRow row)
		{
			ArchiveDatabase arcDatabase = new ArchiveDatabase(_manager, row);
			base.Dictionary.Add(arcDatabase.IDArchiveDatabase, arcDatabase);
			return arcDatabase;
		}
		/// <summary>
		/// Adds a new ArchiveDatabase to the collection
		/// </summary>
		/// <param name="IDArchiveDatabase">IDArchiveDatabase</param>
		/// <param name="IDRecorder">IDRecorder</param>
		/// <param name="name">Name without illegal characters</param>
		/// <param name="description">Preferables generated automatically unless the user modifies it.</param>
        /// <param name="archiveData">Archive data</param>
		/// <param name="isDefault">True if this is the default (first) archive database in the collection </param>
		/// <returns>The new ArchiveDatabase wrapper object.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Is Guid type")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Is Guid type")]
        public ArchiveDatabase Add(Guid IDArchiveDatabase, Guid IDRecorder, string name, string description, ArchiveData archiveData, bool isDefault)
		{
			// The row is stamped with the current UTC time and stores the IDs as strings. A null
			// archiveData throws when ToXml is called on it.
			ArchiveDatabase arcDatabase = new ArchiveDatabase(_manager, _table.AddArchiveDatabasesRow(DateTime.UtcNow, IDArchiveDatabase.ToString(), IDRecorder.ToString(), name, description, archiveData.ToXml(), isDefault));
			base.Dictionary.Add(arcDatabase.IDArchiveDatabase, arcDatabase);
			return arcDatabase;
		}
		/// <summary>
		/// Remove the specified archive database
		/// </summary>
		/// <param name="IDArchiveDatabase"></param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Is Guid type")]
		public void Remove(Guid IDArchiveDatabase)
		{
			// Removing an unknown ID is ignored.
			if (!Contains(IDArchiveDatabase))
				return;
			// The row must be fetched before the dictionary entry is removed, because the indexer
			// reads from the dictionary.
			ConfigurationDataSet.ArchiveDatabasesRow row = (((ConfigurationDataSet.ArchiveDatabasesRow)this[IDArchiveDatabase].DataRow));

			base.Dictionary.Remove(IDArchiveDatabase);
			// DataRow.Delete marks the row deleted. A row added since the last AcceptChanges is
			// detached at once instead.
			row.Delete();
		}
	}
}
