/*
 * Registers the VideoOS.CreateSNMPTrap rule action with no action targets and builds a
 * SendSNMPTrapRuleAction from the rule engine and the recorder, ignoring the sub-rule and the
 * action XML.
 */
using System.Xml;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.CreateSNMPTrap", "FC317806-7975-4d5a-94C3-CAD4D7F0D7A8", ActionTargetType.None)]
    internal sealed class SendSNMPTrapRuleActionFactory : RuleActionFactoryBase
    {
        public SendSNMPTrapRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        #region RuleActionFactoryBase implementation

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // The cast throws InvalidCastException when the data provider does not implement
            // ISecretRecorderRuleActionDataProvider.
            Recorder recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SendSNMPTrapRuleAction(ruleEngine, recorder);
        }

        #endregion RuleActionFactoryBase implementation
    }
}
