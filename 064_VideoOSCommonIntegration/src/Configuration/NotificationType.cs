/*
 * Wraps one notification-type row, exposing its ID, name and page name by reading and writing the
 * row's columns directly.
 */
using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationType
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.NotificationTypesRow _datarow;

        public ConfigurationDataSet.NotificationTypesRow DataRow
        {
            get { return _datarow; }
        }

        public Guid IDNotificationType
        {
            // The ID is stored as text in the row and parsed on every read.
            get { return new Guid(_datarow.IDNotificationType); }
            set { _datarow.IDNotificationType = value.ToString(); }
        }

        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        public string PageName
        {
            get { return _datarow.PageName; }
            set { _datarow.PageName = value; }
        }

        public string DisplaySortKey
        {
            get { return Name; }
        }

        public NotificationType(ConfigurationManager manager, ConfigurationDataSet.NotificationTypesRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        public override string ToString()
        {
            // Returning the name lets lists and other text displays show the type by its name.
            return Name;
        }
    }
}
