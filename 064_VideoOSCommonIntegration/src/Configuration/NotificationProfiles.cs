/*
 * Collection of notification profiles over the data set's NotificationProfiles table, building a
 * NotificationProfile for each row through GetInstance. Removing a profile first removes its
 * settings for every known notification type.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationProfiles : CollectionBase
    {
        public NotificationProfiles(ConfigurationManager manager) : base(manager, manager.Dataset.NotificationProfiles)
        {
        }

        /// <summary>
        /// Returns the notification profile object of the specified identifier. If none is found null will be returned.
        /// </summary>
        public NotificationProfile this[Guid id]
        {
            get { return base[id] as NotificationProfile; }
        }

        public NotificationProfile Add(Guid notificationProfileId, string name, string description)
        {
            // The new table row is stamped with the current UTC time and handed to the base Add.
            // The as cast yields null if the result is not a NotificationProfile.
            return Add(_configurationManager.Dataset.NotificationProfiles.AddNotificationProfilesRow(DateTime.UtcNow, notificationProfileId.ToString(), name, description)) as NotificationProfile;
        }

        protected override IConfigurationItem GetInstance(System.Data.DataRow row)
        {
            return new NotificationProfile(_configurationManager, row as ConfigurationDataSet.NotificationProfilesRow);
        }        

        public override void Remove(Guid IDNotificationProfile)
        {
            // At most one matching setting is removed for each type, and types with no setting for
            // this profile are skipped. The profile itself is removed last.
            foreach(NotificationType notificationType in _configurationManager.NotificationTypes.Values)
            {
                _configurationManager.NotificationSettings.Remove(IDNotificationProfile, notificationType.IDNotificationType);
            }
            base.Remove(IDNotificationProfile);
        }
    }
}
