/*
 * Ties group membership to notification profiles by filtering their membership table on
 * IDNotificationProfileGroup and resolving the IDs through the manager's NotificationProfiles.
 */
namespace VideoOS.Shared.Configuration
{
    public class NotificationProfileGroupMembers : GroupMembersBase
    {
        public NotificationProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group) 
            : base(group, manager.NotificationProfiles, manager.Dataset.NotificationProfileGroupMembers, "IDNotificationProfileGroup", "IDNotificationProfile")
        {
        }
    }
}
