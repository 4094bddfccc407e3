/*
 * Wraps one MediaDatabases row of the configuration data set and exposes its columns as typed
 * properties, so every read and write goes straight to that row.
 */
using System;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	public class MediaDatabase : ICollectionSort
	{
		private ConfigurationManager             _configurationManager;
		private ConfigurationDataSet.MediaDatabasesRow _datarow;

		public ConfigurationDataSet.MediaDatabasesRow DataRow { get { return _datarow; } }


		/// <summary>
		/// ID
		/// </summary>
		public Guid IDMediaDatabase
		{
			// The ID column holds text, so a value that is not a valid GUID string makes this
			// getter throw FormatException. The setter stores the hyphenated form that
			// Guid.ToString produces.
			get { return new Guid(_datarow.IDMediaDatabase);}
			set { _datarow.IDMediaDatabase = value.ToString();}
		}

		/// <summary>
		/// Set only when object was created
		/// </summary>
		public Guid IDRecorder
		{
			// There is no setter, so the recorder ID only comes from the row passed to the
			// constructor.
			get { return new Guid(_datarow.IDRecorder);}
		}

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// Description
		/// </summary>
		public string Description
		{
			get { return _datarow.Description; }
			set { _datarow.Description = value; }
		}

        /// <summary>
        /// URI/Path associated with this
        /// </summary>
        public string Path
        {
            get { return _datarow.Path; }
            set { _datarow.Path = value; }
        }

		/// <summary>
		/// IsDefault
		/// </summary>
		public bool IsDefault
		{
			get { return _datarow.IsDefault; }
			set { _datarow.IsDefault = value; }
		}


		#region ICollectionSort Members
		/// <summary>
		/// Sorting through ICollectionSort uses the Name column, so renaming a database changes its
		/// place in the order.
		/// </summary>
		public string DisplaySortKey
		{
			get { return Name; }
		}
		#endregion

		public MediaDatabase(ConfigurationManager manager, ConfigurationDataSet.MediaDatabasesRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
