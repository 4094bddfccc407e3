namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// EventTypeGroupMembers represents a collection of EventTypes in one specific EventTypeGroup.
	/// </summary>
	public class EventTypeGroupMembers : GroupMembersBase	
	{

		/// <summary>
		/// Create the GroupMembers collection object.
		/// </summary>
		/// <remarks>
		/// Generally called automatically through the <see cref="ConfigurationItems.GetMembers"/> method.
		/// </remarks>
		/// <param name="manager">Manager object associated with this collection</param>
		/// <param name="group">Configuration group object associated with this collection</param>
		/// <seealso cref="ConfigurationItems"/>
		public EventTypeGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
			: base(group, manager.EventTypes, manager.Dataset.EventTypeGroupMembers, "IDEventTypeGroup", "IDEventType")
		{
		}
	}
}
