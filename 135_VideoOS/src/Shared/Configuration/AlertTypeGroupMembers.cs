namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// The class used to manage members of <see cref="AlertTypeGroup"/>s.
	/// </summary>
	public class AlertTypeGroupMembers : GroupMembersBase
	{
		/// <summary>
		/// Constructor.
		/// Use the <see cref="GroupMembersBase.Members">AlertTypeGroup.Members</see> to get an instance of this class.
		/// </summary>
		/// <param name="manager">The configuration manager that owns this object.</param>
		/// <param name="group">The group type that this members class manages.</param>
		public AlertTypeGroupMembers(ConfigurationManager manager, IConfigurationGroup group) : base(
			group, manager.AlertTypes, manager.Dataset.AlertTypeGroupMembers, "IDAlertTypeGroup", "IDAlertType"
			)
		{
		}
	}
}
