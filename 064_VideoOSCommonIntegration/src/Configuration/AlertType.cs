using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Alert Type External API
    /// </summary>
    public class AlertType : ICollectionSort, IConfigurationItemRow, IConfigurationItem
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.AlertTypesRow _datarow;

        /// <summary>sql datarow instance</summary>
        public DataRow DataRow
        {
            // The typed row is returned as a plain DataRow to satisfy IConfigurationItemRow.
            get { return _datarow; }
        }

        /// <summary>
        /// get/set internal id
        /// </summary>
        public Guid ID
        {
            // The string ID is parsed on every read; malformed text throws FormatException.
            get { return new Guid(_datarow.IDAlertType); }
            set { _datarow.IDAlertType = value.ToString(); }
        }

        /// <summary>
        /// get/set name
        /// </summary>
        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }


        /// <summary>
        /// get/set comment
        /// </summary>
        public string Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        #region ICollectionSort Members

        /// <summary>
        /// Attribute used for Sorting (method from ICollectionSort)
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting is by Name, so names must be comparable by CollectionSortComparer.
            get { return Name; }
        }
        #endregion

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public AlertType(ConfigurationManager manager, ConfigurationDataSet.AlertTypesRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
}
