using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Internal;


namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// This class handles adding and removing members from Rule groups.
	/// </summary>
	public class RuleGroupMembers : GroupMembersBase
	{
		/// <summary>
		/// Create a RuleGroupMembers object for the specified Rule group.
		/// </summary>
		/// <param name="manager">Configuration manager that this group belongs to.</param>
		/// <param name="group">The manager rule group.</param>
		public RuleGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
			: base(group, manager.Rules, manager.Dataset.RuleGroupMembers, "IDRuleGroup", "IDRule")
		{
		}
	}
}
