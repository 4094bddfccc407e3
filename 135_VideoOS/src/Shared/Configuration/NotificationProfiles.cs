using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Contains a collection of <see cref="VideoOS.Shared.Configuration.NotificationProfile">NotificationProfiles</see>.
    /// </summary>
    public class NotificationProfiles : CollectionBase
    {
        /// <summary>
        /// Creates a new instance of
        /// <see cref="VideoOS.Shared.Configuration.NotificationProfiles"/>.
        /// </summary>
        public NotificationProfiles(ConfigurationManager manager)
            : base(manager, manager.Dataset.NotificationProfiles, manager.NotificationProfileGroups)
        {
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Shared.Configuration.NotificationProfiles"/> that has the specified ID.
        /// </summary>
        public NotificationProfile this[Guid ID]
        {
            get { return base[ID] as NotificationProfile; }
        }

        /// <summary>
        /// Adds the NotificationProfile with the specified parameters to the collection.
        /// </summary>
        public NotificationProfile Add(Guid IDNotificationProfile, string name, string description)
        {
            return Add(_configurationManager.Dataset.NotificationProfiles.AddNotificationProfilesRow(DateTime.UtcNow, IDNotificationProfile.ToString(), name, description)) as NotificationProfile;
        }

        /// <summary>
        /// Gets an instance of the parameter CollectionMemberType.
        /// </summary>
        /// <param name="row">The row containing the data necessary to build a CollectionMemberType.</param>
        /// <returns>An instance of CollectionMemberType.</returns>
        public override IConfigurationItem GetInstance(DataRow row)
        {
            return new NotificationProfile(_configurationManager, row as ConfigurationDataSet.NotificationProfilesRow);
        }

        /// <summary>
        /// Removes the CollectionMemberType with the specified ID.
        /// </summary>
        /// <param name="IDNotificationProfile">The ID.</param>
        public override void Remove(Guid IDNotificationProfile)
        {
            // Settings for every notification type are removed first, so none are left pointing at
            // a deleted profile.
            foreach (NotificationType nt in _configurationManager.NotificationTypes.Values)
            {
                _configurationManager.NotificationSettings.Remove(IDNotificationProfile, nt.IDNotificationType);
            }
            // The profile itself is removed only after its settings are gone.
            base.Remove (IDNotificationProfile);
        }

    }
}
