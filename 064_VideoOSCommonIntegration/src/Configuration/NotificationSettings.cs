/*
 * Collection of notification settings over the data set's NotificationSettings table, optionally
 * limited to one profile. A setting is found either by its own ID or by a profile and type pair.
 * The pair lookup and removal scan the values one by one.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationSettings : CollectionBase
    {
        public NotificationSettings(ConfigurationManager manager)
            : this(manager, Guid.Empty)
        {
        }

        public NotificationSettings(ConfigurationManager manager, Guid notificationProfileId) : base(manager, manager.Dataset.NotificationSettings)
        {
            // Guid.Empty means no filter. If profile A is given and the table has rows for
            // profiles A and B, the B entries are removed from Dictionary and only A's remain. The
            // loop walks the table rows, not the dictionary it changes.
            if (notificationProfileId != Guid.Empty) // Any profile
            {
                // If not empty we remove any profiles not valid
                foreach (ConfigurationDataSet.NotificationSettingsRow row in _table.Rows)
                {
                    if (notificationProfileId != new Guid(row.IDNotificationProfile))
                    {
                        Dictionary.Remove(new Guid(row.IDNotificationSetting));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the notification setting object of the specified identifier. If none is found null will be returned.
        /// </summary>
        public NotificationSetting this[Guid id]
        {
            get { return base[id] as NotificationSetting; }
        }

        public NotificationSetting Add(Guid notificationSettingId, string profileSettings, Guid notificationTypeId, Guid notificationProfileId)
        {
            // The row is stamped with the current UTC time, and all IDs are stored as text.
            return Add(_configurationManager.Dataset.NotificationSettings.AddNotificationSettingsRow(DateTime.UtcNow, 
                notificationSettingId.ToString(), profileSettings, notificationTypeId.ToString(), notificationProfileId.ToString())) as NotificationSetting;
        }


        protected override IConfigurationItem GetInstance(System.Data.DataRow row)
        {
            return new NotificationSetting(_configurationManager, (row as ConfigurationDataSet.NotificationSettingsRow));
        }

        public NotificationSetting this[Guid notificationProfile, Guid notificationType]
        {
            get
            {
                // A linear scan that returns the first setting whose two IDs both match, or null
                // if none does.
                foreach (NotificationSetting setting in this.Values)
                {
                    if (setting.IDNotificationProfile == notificationProfile && setting.IDNotificationType == notificationType)
                        return setting;
                }
                return null;
            }
        }

        public void Remove(Guid notificationProfileId, Guid notificationTypeId)
        {
            foreach(NotificationSetting setting in this.Values)
            {
                if (notificationProfileId == setting.IDNotificationProfile && notificationTypeId == setting.IDNotificationType)
                {
                    // Only the first match is removed. Returning at once means the enumeration
                    // never resumes after the collection has changed, and if nothing matches
                    // nothing happens.
                    base.Remove(setting.IDNotificationSetting);
                    return;
                }
            }
        }
    }
}
