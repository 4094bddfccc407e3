namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Use this class to manipulate membership in groups.
    /// </summary>
    public class RuleGroupMembers : GroupMembersBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">ConfigurationManager</param>
        /// <param name="group">RuleGroup</param>
        public RuleGroupMembers(ConfigurationManager manager, IConfigurationGroup group)
        :
        base(group, manager.Rules, manager.Dataset.RuleGroupMembers, "IDRuleGroup", "IDRule")
        {
        }

    }
}
