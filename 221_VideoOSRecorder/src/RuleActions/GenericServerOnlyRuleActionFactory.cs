/*
 * Supplies a rule action that does nothing when executed and is built only from the rule engine.
 * The factory carries no RuleActionFactory attribute of its own, and its CreateRuleAction is
 * sealed, so any subclass keeps producing this no-op GenericServerOnlyRuleAction.
 */
using System.Xml;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    internal class GenericServerOnlyRuleActionFactory : RuleActionFactoryBase
    {
        public GenericServerOnlyRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public sealed override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new GenericServerOnlyRuleAction(ruleEngine);
        }
    }

    internal sealed class GenericServerOnlyRuleAction : RuleActionBase
    {
        public GenericServerOnlyRuleAction(IRuleEngine ruleEngine) : base(ruleEngine)
        {
        }
        /// <summary>
        /// Ignores both arguments, so even null targets or a null event pass without an exception.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
        }
    }
}
