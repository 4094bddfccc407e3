/*
 * Registers the hardware password change rule action with no action targets and adds nothing to
 * the generic server-only factory it derives from.
 */
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.ChangeHardwarePassword", "34730CB9-C464-4732-8214-DE28B08ECD0B", ActionTargetType.None)]
    internal sealed class ChangeHardwarePasswordRuleActionFactory : GenericServerOnlyRuleActionFactory
    {
        public ChangeHardwarePasswordRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider) { }
    }
}
