using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Notification Profile Group External API
    /// </summary>
    public class NotificationProfileGroup : GroupBase
    {
        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        public NotificationProfileGroup(ConfigurationManager configurationManager, DataRow row) : base(configurationManager, row, configurationManager.NotificationProfileGroups, "IDNotificationProfileGroup", "IDParentNotificationProfileGroup")
        {
        }

        /// <summary>
        /// Get the member-collection object for this instance
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <returns>group members</returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Each group gets its own member collection bound to this manager and this group.
            return new NotificationProfileGroupMembers(manager, this);
        }

        /// <summary>
        /// Get the array of members objects for this instance
        /// </summary>
        /// <param name="count">member count</param>
        /// <returns>array of member instances</returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // The array is typed as NotificationProfile, so only notification profiles can be
            // stored in it.
            return new NotificationProfile[count];
        }

        /// <summary>
        /// Get the array of group instances
        /// </summary>
        /// <param name="count">group count</param>
        /// <returns>array of group instances</returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            // The array is typed as NotificationProfileGroup, so child groups stay the same type.
            return new NotificationProfileGroup[count];
        }

        /// <summary>
        /// Get a group instance for a specific item
        /// </summary>
        /// <param name="manager">Configuration manager</param>
        /// <param name="row">data row</param>
        /// <returns>group instance</returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups are created as NotificationProfileGroup, so the hierarchy stays one
            // type.
            return new NotificationProfileGroup(manager, row);
        }
    }
}
