namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// NotificationProfileGroupMembers represents a collection of NotificationProfiles in a specific NotificationProfileGroup.
	/// </summary>
	public class NotificationProfileGroupMembers : GroupMembersBase	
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
		public NotificationProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
			: base(group, manager.NotificationProfiles, manager.Dataset.NotificationProfileGroupMembers, "IDNotificationProfileGroup", "IDNotificationProfile")
		{
        }
	}
}
