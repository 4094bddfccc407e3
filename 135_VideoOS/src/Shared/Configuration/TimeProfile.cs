using System;
using System.Data;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// This class represents a TimeProfile. The DataLayer will create an instance per 
    /// row in the Time Profiles table.
    /// </summary>
    public class TimeProfile : ICollectionSort, IConfigurationItemRow, IConfigurationItem
    {
        private ConfigurationManager _configurationManager;

        /// <summary>
        /// All properties read and write this row directly, so changes land in the data set without
        /// a separate save step.
        /// </summary>
        ConfigurationDataSet.TimeProfilesRow _datarow;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationManager">Link to configuration manager</param>
        /// <param name="row">Time profile row in DataLayer</param>
        public TimeProfile(ConfigurationManager configurationManager, ConfigurationDataSet.TimeProfilesRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// DataRow property
        /// </summary>
        public DataRow DataRow { get { return _datarow; } }

        /// <summary>
        /// Gets / sets ID for this Time Profile.
        /// </summary>
        public Guid ID
        {
            // The row stores the ID as text; a null or malformed value throws when read.
            get { return new Guid(_datarow.IDTimeProfile); }
            set { _datarow.IDTimeProfile = value.ToString(); }
        }

        /// <summary>
        /// Gets / sets Name for this Time Profile.
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Gets / sets Description for this Time Profile.
        /// </summary>
        public string Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// Gets / sets Definition for this Time Profile.
        /// </summary>
        public string Definition
        {
            get { return _datarow.Definition; }
            set { _datarow.Definition = value; }
        }

        /// <summary>
        /// DisplaySortKey property
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting by display key orders time profiles by name, so equal names sort together in
            // no fixed order.
            get { return Name; }
        }
    }
}
