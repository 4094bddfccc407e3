using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.NameResolver;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Rules.Utility;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Generic rule action that totally uses base class functionality - works for all rule actions that should be active on Recorder only, no matter what targets it has
    /// </summary>
    internal class GenericRecorderOnlyRuleActionFactory : RuleActionFactoryBase
    {
        public GenericRecorderOnlyRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Sealed so that derived factories differ only by their attribute; the action node and
        /// subrule are ignored.
        /// </summary>
        public override sealed IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new GenericRecorderOnlyRuleAction(ruleEngine);
        }
    }

    /// <summary>
    /// Generic rule action that totally uses base class functionality - works for all rule actions that should be active on Recorder only, no matter what targets it has
    /// </summary>
    internal sealed class GenericRecorderOnlyRuleAction : RuleActionBase
    {
        public GenericRecorderOnlyRuleAction(IRuleEngine ruleEngine) : base(ruleEngine)
        {
        }
        /// <summary>
        /// Intentionally empty: on this server the action does nothing, whatever the targets or
        /// trigger.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
        }
    }
}
