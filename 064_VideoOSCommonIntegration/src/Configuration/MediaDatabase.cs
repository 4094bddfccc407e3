using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// One entry in an archive (MediaDatabase) location configuration, see ConfigurationManager.ArchiveLocationCatalog
    /// </summary>
    public class MediaDatabase : ICollectionSort
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.MediaDatabasesRow _datarow;

        /// <summary>
        /// get datarow
        /// </summary>
        public ConfigurationDataSet.MediaDatabasesRow DataRow
        {
            // Exposes the live row, so writes through it change the dataset directly.
            get { return _datarow; }
        }

        /// <summary>
        /// Internal ID of the Media Database (archive location)
        /// </summary>
        public Guid IDMediaDatabase
        {
            // The ID is stored as a string; the Guid constructor throws FormatException on
            // malformed text and ArgumentNullException on null.
            get { return new Guid(_datarow.IDMediaDatabase); }
            // Written in Guid's default "D" form, for example 8-4-4-4-12 hex digits with hyphens.
            set { _datarow.IDMediaDatabase = value.ToString(); }
        }

        /// <summary>
        /// Name of the media database (folder name)
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }
        
        /// <summary>
        /// User configurable description of this Media Database
        /// </summary>
        public string Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// File system path to the archive (for historical storage of media data)
        /// </summary>
        public string Path
        {
            get { return _datarow.Path; }
            set { _datarow.Path = value; }
        }
        
        /// <summary>
        /// TRUE if this instance is the default archive (where to archive new media)
        /// </summary>
        public bool IsDefault
        {
            // Nothing here clears IsDefault on other rows, so keeping a single default is up to
            // the caller.
            get { return _datarow.IsDefault; }
            set { _datarow.IsDefault = value; }
        }

        /// <summary>
        /// Recorder object responsible for this Media Database (archive location)
        /// </summary>
        public Recorder Recorder
        {
            // Resolved on every read; the value depends on how Recorders handles an ID it does not
            // know.
            get { return _configurationManager.Recorders[new Guid(_datarow.IDRecorder)]; }
        }

        #region ICollectionSort Members

        /// <summary>
        /// Attribute used for Sorting (method from ICollectionSort)
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting is by Name, so entries with the same name have no defined relative order.
            get { return Name ; }
        }
        #endregion

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public MediaDatabase(ConfigurationManager manager, ConfigurationDataSet.MediaDatabasesRow row)
        {
            // No copy of the row is made; the instance is a view over the manager's dataset row.
            _configurationManager = manager;
            _datarow = row;
        }

    }
}
