using System;

namespace VideoOS.Shared.Configuration
{
    #region ViewGroup
    /// <summary>
    /// Represents a single ViewGroup
    /// </summary>
    public class ViewGroup : ICollectionSort
    {
        ConfigurationManager _configurationManager;
        /// <summary>
        /// Every property reads and writes this row directly, so changes go into the dataset with
        /// no copy in between.
        /// </summary>
        DataSet.ConfigurationDataSet.ViewGroupsRow _datarow;

        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.ViewGroupsRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// The DataBase id of the viewGroup
        /// </summary>
        public Guid IDViewGroup
        {
            // The row keeps the id as a string; a malformed value makes this getter throw.
            get { return new Guid(_datarow.IDViewGroup); }
            set { _datarow.IDViewGroup = value.ToString(); }
        }

        /// <summary>
        /// The name of the viewGroup
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        public int Type
        {
            get
            {
                return _datarow.Type;
            }
            set { _datarow.Type = value; }
        }

        public string OwnerSid
        {
            get
            {
                // A database null reads as an empty string, so callers cannot tell null from
                // empty; setting an empty string stores empty, not null.
                if(_datarow.IsOwnerSIDNull())
                {
                    return string.Empty;
                }

                return _datarow.OwnerSID;
            }
            set
            {
                _datarow.OwnerSID = value;
            }
        }

        /// <summary>
        /// The value used in sorting
        /// </summary>
        public string DisplaySortKey
        {
            get { return Name; }
        }

        /// <summary>
        /// Creates a new ViewGroup
        /// </summary>
        /// <param name="row">Specific DataRow</param>
        public ViewGroup(DataSet.ConfigurationDataSet.ViewGroupsRow row)
        {
            // A ViewGroup made with this constructor has no ConfigurationManager.
            _configurationManager = null;
            _datarow = row;
        }

        /// <summary>
        /// Creates a new ViewGroup
        /// </summary>
        /// <param name="manager">The current ConfigurationManager</param>
        /// <param name="row">Specific DataRow</param>
        public ViewGroup(ConfigurationManager manager, DataSet.ConfigurationDataSet.ViewGroupsRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
    #endregion
}
