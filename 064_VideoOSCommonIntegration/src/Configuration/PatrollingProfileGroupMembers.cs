namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// PatrollingProfileGroupMembers represents a collection of PatrolingProfiles in a specific PatrollingProfileGroup.
	/// </summary>
	public class PatrollingProfileGroupMembers : GroupMembersBase	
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
		public PatrollingProfileGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
			: base(group, manager.PatrollingProfiles, manager.Dataset.PatrollingProfileGroupMembers, "IDPatrollingProfileGroup", "IDPatrollingProfile")
		{
        }
	}
}
