/*
 * Caches every notification type of the data set in a Guid-keyed DictionaryBase. The constructor
 * asks the manager to make sure the NotificationTypes table is loaded, then wraps each row. After
 * that, types can be wrapped from existing rows or created together with a new table row. The
 * table is read only once, so rows added to it outside this class do not appear here.
 */
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationTypes : DictionaryBase
    {
        public static class WellKnownIds
        {
            public static readonly Guid Email = new Guid("74E649D7-D6F6-47DB-8828-9A6CCFE95204");
        }

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.NotificationTypesDataTable _table;

        public NotificationTypes(ConfigurationManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");

            _configurationManager = manager;
            _table = _configurationManager.Dataset.NotificationTypes;
            // This must run before the loop below, which sees only rows already in the table.
            _configurationManager.EnsureTableDataLoaded(_table);

            // Add to hashtable
            foreach (DataRow row in _table)
            {
                Add((ConfigurationDataSet.NotificationTypesRow)row);
            }
        }

        /// <summary>
        /// Gets an ICollection containing the id of the NotificationTypes in the hashtable.
        /// </summary>
        public ICollection Keys
        {
            // The order follows the inner Hashtable and is not defined; the same holds for Values.
            get { return Dictionary.Keys; }
        }

        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Returns the NotificationType with the specified identifier.
        /// </summary>
        public NotificationType this[Guid notificationTypeId]
        {
            // A missing ID gives null, since the inner Hashtable returns null for it and casting
            // null succeeds.
            get { return (NotificationType)Dictionary[notificationTypeId]; }
        }

        public NotificationType Add(ConfigurationDataSet.NotificationTypesRow row)
        {
            NotificationType instance = new NotificationType(_configurationManager, row);
            // Wraps an existing row without adding it to the table. A duplicate ID makes the
            // Hashtable throw ArgumentException.
            Dictionary.Add(instance.IDNotificationType, instance);
            return instance;
        }

        public NotificationType Add(Guid notificationTypeId, string name, string pageName)
        {
            // Creates both the table row, stamped with the current UTC time, and its wrapper.
            NotificationType instance = new NotificationType(_configurationManager, _table.AddNotificationTypesRow(DateTime.UtcNow, notificationTypeId.ToString(), name, pageName));
            Dictionary.Add(instance.IDNotificationType, instance);
            return instance;
        }
    }
}
