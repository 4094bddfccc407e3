using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Describes a notification profile group configuration item
	/// </summary>
	public class NotificationProfileGroup : GroupBase
    {
        /// <summary>
        /// Create a <see cref="NotificationProfileGroup"/> instance.
        /// </summary>
        /// <param name="configurationManager">
        /// The configuration manager for other configuration objects referenced in the dataset row
        /// such as parent groups, objects punished by permissions and similar.
        /// </param>
        /// <param name="row">The dataset row defining the configuration group</param>
        public NotificationProfileGroup(ConfigurationManager configurationManager, DataRow row) :
            base(
            configurationManager,
            row, 
            configurationManager.NotificationProfileGroups,
            "IDNotificationProfileGroup",
            "IDParentNotificationProfileGroup")
		{
		}

        /// <summary>
        /// implements <see cref="Configuration.GroupBase.GetInstanceMembers"/>
        /// </summary>
        /// <param name="manager"></param>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Each group supplies its own member collection; the base class only knows the
            // interface.
            return new NotificationProfileGroupMembers(manager, this);
        }

        /// <summary>
        /// implements <see cref="Configuration.GroupBase.GetArray"/>
        /// </summary>
        /// <param name="count"></param>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // Typed arrays let the base class return NotificationProfile[] instead of a generic
            // interface array.
            return new NotificationProfile[count];
        }

        /// <summary>
        /// implements <see cref="Configuration.GroupBase.GetGroupArray"/>
        /// </summary>
        /// <param name="count"></param>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new NotificationProfileGroup[count];
        }

        /// <summary>
        /// implements <see cref="Configuration.GroupBase.GetGroupInstance"/>
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups are built as the same type so a tree of groups stays one kind.
            return new NotificationProfileGroup(manager, row);
        }
    }
}
