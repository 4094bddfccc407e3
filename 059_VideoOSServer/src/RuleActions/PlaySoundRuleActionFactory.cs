using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will handle the ActionPlaySound Rule.
    /// </summary>
    [RuleActionFactory("VideoOS.ActionPlaySound", "B8E40A14-5F8B-4999-AD29-021287F271B8", ActionTargetType.DeviceItem, "DeviceIds", "DeviceGroupIds")]
    internal sealed class PlaySoundRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        /// <summary>
        /// All behaviour comes from GenericRecorderOnlyRuleActionFactory; this class only binds it
        /// to the play-sound action id and device parameters.
        /// </summary>
        public PlaySoundRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }
    }
}
