/*
 * Ties group membership to event types by using the event-type membership table and resolving its
 * IDEventType values through the manager's EventTypes.
 */
namespace VideoOS.Shared.Configuration
{
    public class EventTypeGroupMembers : GroupMembersBase
    {
        public EventTypeGroupMembers(ConfigurationManager manager, IConfigurationGroup group) 
            : base(group, manager.EventTypes, manager.Dataset.EventTypeGroupMembers, "IDEventTypeGroup", "IDEventType")
        {
        }
    }
}
