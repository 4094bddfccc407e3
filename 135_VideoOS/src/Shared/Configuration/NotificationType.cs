using System;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Thin wrapper whose properties read and write the NotificationTypes dataset row directly; it
    /// holds no state of its own.
    /// </summary>
    public class NotificationType : ICollectionSort
    {  
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.NotificationTypesRow _datarow;

        public ConfigurationDataSet.NotificationTypesRow DataRow
        {
            get
            {
                return _datarow;
            }
        }



        public Guid IDNotificationType
        {
            get
            {
                // Throws FormatException if the stored string is not a valid Guid and
                // ArgumentNullException if it is null.
                return new Guid(_datarow.IDNotificationType);
            }
            set
            {
                // Stored as a string in the "D" format, matching how other tables filter on Guid
                // columns.
                _datarow.IDNotificationType = value.ToString();
            }
        }


        /// <summary>
        /// Name of the NotificationType.
        /// Must be unique.
        /// </summary>
        public string Name
        {
            set
            {
                _datarow.Name = value;
            }
            get
            {
                return _datarow.Name;
            }
        }

        /// <summary>
        /// The page name that should be used to present the Properties for this NotificationType.
        /// Empty string indicates that no Properties are required.
        /// If null, use a default properties editor
        /// </summary>
        public string PageName
        {
            set
            {
                _datarow.PageName = value;
            }
            get
            {
                return _datarow.PageName;
            }
        }

        /// <summary>
        /// Initialize a new instance
        /// </summary>
        public NotificationType(ConfigurationManager manager, ConfigurationDataSet.NotificationTypesRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        #region ICollectionSort Members

        /// <summary>
        /// Used by the ICollectionSort implementation
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting and display use Name, so duplicate names would sort and display
            // indistinguishably.
            get { return Name; }
        }

        #endregion
        public override string ToString()
        {
            return Name;
        }
    }
}
