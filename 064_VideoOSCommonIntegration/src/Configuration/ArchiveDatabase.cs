namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Configuration of where and how this device should store video.
    /// </summary>
    public class ArchiveDatabase : ICollectionSort
    {
        /// <summary>
        /// A thin wrapper: every property reads from and writes to the data row directly, with
        /// nothing cached.
        /// </summary>
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.ArchiveDatabasesRow _datarow;

        #region "Public properties"

        /// <summary>
        /// Gets datarow
        /// </summary>
        public ConfigurationDataSet.ArchiveDatabasesRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Gets or sets ID for the Database span
        /// </summary>
        public System.Guid IDArchiveDatabase
        {
            // Throws if the stored ID is not a valid Guid string.
            get { return new System.Guid(_datarow.IDArchiveDatabase); }
            // Changing the ID here does not update the key under which ArchiveDatabases stores
            // this object.
            set { _datarow.IDArchiveDatabase = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Gets or sets description
        /// </summary>
        public string Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// Gets or sets Definition
        /// </summary>
        internal string Definition
        {
            get { return _datarow.Definition; }
            set { _datarow.Definition = value; }
        }

        /// <summary>
        /// Returns true if this is the default database
        /// </summary>
        public bool IsDefault
        {
            // The collection does not stop several rows from being marked default; DefaultId picks
            // the first by name.
            get { return _datarow.IsDefault; }
            set { _datarow.IsDefault = value; }
        }
        #endregion

        /// <summary>
        /// Return the recorder, which the database belongs to
        /// </summary>
        public Recorder Recorder
        {
            // Looked up on every call, so it gives null if the recorder is not present in the
            // manager.
            get { return _configurationManager.Recorders[new System.Guid(_datarow.IDRecorder)]; }
        }

        #region ICollectionSort Members

        /// <summary>
        /// Implements the ICollectionSort interface to allow naive sorting of a collection of <see cref="ArchiveDatabase"/> objects
        /// based on the <see cref="Name"/> property.
        /// <seealso cref="CollectionSortComparer"/>
        /// </summary>
        public string DisplaySortKey
        {
            get { return Name; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the data required by the service on a device
        /// </summary>
        public ArchiveData ArchiveData
        {
            // Each get parses the XML again and returns a new object, so changes to it are lost
            // until they are assigned back.
            get { return ArchiveData.FromDefinition(Definition); }
            // Assigning null throws, because ToXml is called on the value.
            set { Definition = value.ToXml(); }
        }

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="row">ConfigurationDataSet.ArchiveDatabasesRow</param>
        public ArchiveDatabase(ConfigurationManager manager, ConfigurationDataSet.ArchiveDatabasesRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
        #endregion
    }
}
