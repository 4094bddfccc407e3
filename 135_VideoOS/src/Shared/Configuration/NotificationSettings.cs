/*
 * Wraps rows of the shared configuration dataset's NotificationSettings table as
 * NotificationSetting objects, held in a dictionary keyed by IDNotificationSetting. The
 * constructors fill the dictionary from a DataView of that table, filtered by profile and type, by
 * profile alone, or not at all. The Add overloads either wrap an existing row or first create a
 * new row stamped with the current UTC time, and then index it. Remove drops the dictionary entry
 * and deletes the row, so the change reaches the shared dataset. Rows added to the table by other
 * code only show up in a collection built afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using VideoOS.Shared.Configuration.DataSet;
namespace VideoOS.Shared.Configuration
{
    public class NotificationSettings : DictionaryBase
    {
        private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.NotificationSettingsDataTable _table;

        private ConfigurationManager _configurationManager;

        public NotificationSettings(ConfigurationManager manager)
            : this(manager, Guid.Empty, Guid.Empty)
        {
        }

        public NotificationSettings(ConfigurationManager manager, Guid IDNotificationProfile, Guid IDNotificationType)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.NotificationSettings;
            string filter = string.Empty;
            // The filter is used only when both IDs are non-empty. If either one is Guid.Empty,
            // every row in the table is loaded, not just the rows that match the other ID.
            if (IDNotificationProfile != Guid.Empty && IDNotificationType != Guid.Empty)
            {
                // The IDs are quoted as strings in the RowFilter expression, which matches how the
                // Add overloads store them using Guid.ToString().
                filter = string.Format(CultureInfo.InvariantCulture, @"IDNotificationProfile = '{0}' AND IDNotificationType = '{1}' ",
                    IDNotificationProfile.ToString(), IDNotificationType.ToString()
                    );
            }
            DataView view = new DataView(_table);
            if (filter.Length > 0)
                view.RowFilter = filter;
            foreach (DataRowView rowView in view)
                Add((ConfigurationDataSet.NotificationSettingsRow)rowView.Row);
        }
        public NotificationSettings(ConfigurationManager manager, Guid IDNotificationProfile)
        {
            _configurationManager = manager;
            _table = _configurationManager.Dataset.NotificationSettings;
            DataView view = new DataView(_table);
            string filter = string.Empty;
            // Guid.Empty leaves the view unfiltered, so the whole table is loaded.
            if (IDNotificationProfile != Guid.Empty)
            {
                filter = string.Format(CultureInfo.InvariantCulture, @"IDNotificationProfile = '{0}' ",
                    IDNotificationProfile.ToString()
                    );

                view.RowFilter = filter;
            }
            foreach (DataRowView rowView in view)
                Add((ConfigurationDataSet.NotificationSettingsRow)rowView.Row);
        }
        /// <summary>
        /// Get the NotificationSetting KeyCollection.
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Get the NotificationSetting ValueCollection.
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }
        /// <summary>
        /// Scans the values in order and returns the first match, or null. Hashtable order is not
        /// fixed, so if several settings share the same profile and type pair, which one comes back
        /// is not fixed either.
        /// </summary>
        public NotificationSetting this[Guid notificationProfile, Guid notificationType]
        {
            get
            {
                foreach (NotificationSetting indexValue in Values)
                {
                    if (indexValue.IDNotificationProfile == notificationProfile
                       && indexValue.IDNotificationType == notificationType)
                        return indexValue;
                }
                return null;
            }

        }
        /// <summary>
        /// The NotificationSettings Indexer.
        /// </summary>
        public NotificationSetting this[Guid IDNotificationSetting]
        {
            // Returns null for an unknown ID, because the underlying Hashtable returns null for a
            // missing key.
            get { return (NotificationSetting)Dictionary[IDNotificationSetting]; }
        }

        /// <summary>
        /// Checks if an NotificationSetting is in the collection
        /// </summary>
        public bool Contains(Guid IDNotificationSetting)
        {
            return Dictionary.Contains(IDNotificationSetting);
        }
        public NotificationSetting Add(ConfigurationDataSet.NotificationSettingsRow row)
        {
            NotificationSetting item =
                new NotificationSetting(_configurationManager, row);

            Dictionary.Add(item.IDNotificationSetting, item);
            return item;
        }
        public NotificationSetting Add(Guid IDNotificationSetting, string profileSettings,
            Guid IDNotificationType, Guid IDNotificationProfile)
        {
            // The row is added to the table before the dictionary entry is made. If the ID is
            // already a key, Dictionary.Add throws, and the new row stays in the table with no
            // wrapper in this collection.
            NotificationSetting item =
                new NotificationSetting(_configurationManager,
                    _table.AddNotificationSettingsRow(DateTime.UtcNow, IDNotificationSetting.ToString(), profileSettings, IDNotificationType.ToString(), IDNotificationProfile.ToString()));
            Dictionary.Add(item.IDNotificationSetting, item);
            return item;
        }
        public NotificationSetting Add(Guid IDNotificationSetting, Guid IDNotificationType, Guid IDNotificationProfile)
        {

            // Same as the overload above, except that profileSettings is stored as null.
            NotificationSetting item =
                new NotificationSetting(_configurationManager,
                     _table.AddNotificationSettingsRow(DateTime.UtcNow, IDNotificationSetting.ToString(), null, IDNotificationType.ToString(), IDNotificationProfile.ToString()));
            Dictionary.Add(item.IDNotificationSetting, item);
            return item;
        }

        /// <summary>
        /// Remove NotificationSetting from NotificationSettings
        /// </summary>
        /// <param name="IDNotificationSetting">The ID of the NotificationSetting</param>
        public void Remove(Guid IDNotificationSetting)
        {
            // An unknown ID returns without doing anything.
            if (this[IDNotificationSetting] == null) return;
            ConfigurationDataSet.NotificationSettingsRow row = this[IDNotificationSetting].DataRow;
            Dictionary.Remove(IDNotificationSetting);

            // DataRow.Delete detaches a row that was added but never accepted. Any other row is
            // only marked Deleted until the dataset accepts its changes.
            row.Delete();
        }

        public void Remove(Guid IDNotificationProfile, Guid IDNotificationType)
        {
            // Only the first matching setting is removed. Returning right after the removal also
            // keeps the loop from going on over a Hashtable that has just changed, which would
            // throw InvalidOperationException.
            foreach (NotificationSetting item in Values)
            {
                if (IDNotificationProfile == item.IDNotificationProfile && IDNotificationType == item.IDNotificationType)
                {
                    ConfigurationDataSet.NotificationSettingsRow row = this[item.IDNotificationSetting].DataRow;
                    Dictionary.Remove(item.IDNotificationSetting);
                    row.Delete();
                    return;
                }
            }
        }

    }
}
