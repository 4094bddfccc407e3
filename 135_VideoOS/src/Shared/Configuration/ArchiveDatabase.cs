/*
 * Exposes one row of the configuration dataset's archive database table as typed properties that
 * read and write the row's columns directly, so every change lands in the dataset at once.
 * Identifiers are kept as text in the row and converted to and from Guid on each access. The
 * Definition text is turned into an ArchiveData object on demand, and Name doubles as the sort key
 * used by CollectionSortComparer.
 */
using System;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Class that represent an archive database.
	/// </summary>
	public class ArchiveDatabase : ICollectionSort
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.ArchiveDatabasesRow _datarow;

		/// <summary>
		/// The underlying dataset row.
		/// </summary>
		public ConfigurationDataSet.ArchiveDatabasesRow DataRow
		{
			get {return _datarow;}
		}
		/// <summary>
		/// ID of archive database.
		/// </summary>
		public Guid IDArchiveDatabase
		{
			// Parses the stored text on every read; a value that is not a valid Guid string makes
			// the Guid constructor throw FormatException.
			get {return new Guid(_datarow.IDArchiveDatabase);}
			set {_datarow.IDArchiveDatabase = value.ToString();}
		}
		/// <summary>
		/// ID of recorder holding this archive database.
		/// </summary>
		public Guid IDRecorder
		{
			// Read-only here, so the recorder link can be read but not changed through this
			// wrapper.
			get {return new Guid(_datarow.IDRecorder);}
		}
		/// <summary>
		/// Name of archive database.
		/// </summary>
		public string Name
		{
			get {return _datarow.Name;}
			set {_datarow.Name = value;}
		}
		/// <summary>
		/// Description of archive database.
		/// </summary>
		public string Description
		{
			get {return _datarow.Description;}
			set {_datarow.Description = value;}
		}
		internal string Definition
		{
			get {return _datarow.Definition;}
			set {_datarow.Definition = value;}
		}
		/// <summary>
		/// Is this archive database the storage default database.
		/// </summary>
		public bool IsDefault
		{
			get {return _datarow.IsDefault;}
			set {_datarow.IsDefault = value;}
		}
		/// <summary>
		/// The key that this object should be sorted by.
		/// </summary>
		public string DisplaySortKey
		{
			get {return Name;}
		}
		/// <summary>
		/// Gets/Sets the archive data for this archive database using the ArchiveData class.
		/// </summary>
		public ArchiveData ArchiveData
		{
			// Parses Definition anew on every read, so the row's Definition changes only when an
			// ArchiveData is assigned back through the setter, which stores its ToXml() output.
			get {return ArchiveData.FromDefinition(Definition);}
			set {Definition = value.ToXml();}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="manager">The <see cref="ConfigurationManager">configuration manager</see> holding this archive database.</param>
		/// <param name="row">The underlying dataset row.</param>
		public ArchiveDatabase(ConfigurationManager manager, ConfigurationDataSet.ArchiveDatabasesRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
