/*
 * Wraps one notification-profile row as a configuration item, reading and writing the row's
 * columns directly without keeping a copy.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationProfile : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.NotificationProfilesRow _datarow;

        public DataRow DataRow
        {
            [DebuggerStepThrough]
            get { return _datarow; }
        }

        public Guid ID
        {
            // The row holds the ID as text, which is parsed again on every read; a value that is
            // not a GUID makes new Guid throw.
            [DebuggerStepThrough]
            get { return new Guid(_datarow.IDNotificationProfile); }
            [DebuggerStepThrough]
            set { _datarow.IDNotificationProfile = value.ToString(); }
        }

        public string Name
        {
            [DebuggerStepThrough]
            get { return _datarow.Name; }
            [DebuggerStepThrough]
            set { _datarow.Name = value; }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get { return _datarow.Description; }
            [DebuggerStepThrough]
            set { _datarow.Description = value; }
        }

        public string DisplaySortKey
        {
            // Profiles sort by Name, so renaming a profile changes its sort position.
            [DebuggerStepThrough]
            get { return Name; }
        }

        public NotificationProfile(ConfigurationManager manager, ConfigurationDataSet.NotificationProfilesRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
}
