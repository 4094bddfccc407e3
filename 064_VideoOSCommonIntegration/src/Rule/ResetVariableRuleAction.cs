/*
 * Creates and runs a rule action that resets one rule variable. The factory reads
 * VariableInstanceId and VariableId from the action XML and gets a delay from ParseDelay in the
 * base class. It then passes these and the engine's RuleVariableManager to
 * ResetVariableRuleAction. Execute ignores its targets and trigger event and resets just that one
 * variable instance.
 */
using System;
using System.Xml;

namespace VideoOS.Common.Integration.Rule
{
    [RuleActionFactory("VideoOS.ResetVariable", "E79399D0-242C-4374-B417-91F856863212", ActionTargetType.Unspecified)]
    internal class ResetVariableRuleActionFactory : RuleActionFactoryBase
    {
        public ResetVariableRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(SubRule subRule, XmlNode actionNode)
        {
            // A missing VariableInstanceId raises RuleConfigurationException before any other
            // parameter is read.
            XmlNode variableInstanceIdNode = GetActionParameterByName(actionNode, "VariableInstanceId");
            if (variableInstanceIdNode == null)
            {
                throw new RuleConfigurationException("VariableInstanceId parameter for ResetVariable action was not found");
            }

            IRuleEngine ruleEngine = this.ruleActionDataProvider.RuleEngine;
            RuleVariableManager ruleVariableManager = this.ruleActionDataProvider.RuleEngine.RuleVariableManager;

            // Text is trimmed of surrounding whitespace first, and text that is not a GUID throws
            // FormatException from the Guid constructor.
            Guid variableInstanceId = new Guid(variableInstanceIdNode.InnerText.Trim());
            Guid variableId = new Guid(GetActionParameterByName(actionNode, "VariableId").InnerText.Trim());
            TimeSpan delay = ParseDelay(actionNode);

            return new ResetVariableRuleAction(ruleEngine, ruleVariableManager, variableInstanceId, variableId, delay);
        }
    }

    internal class ResetVariableRuleAction : RuleActionBase
    {
        RuleVariableManager ruleVariableManager;
        Guid variableInstanceId;
        Guid variableId;

        public ResetVariableRuleAction(IRuleEngine ruleEngine, RuleVariableManager ruleVariableManager, Guid variableInstanceId, Guid variableId, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.ruleVariableManager = ruleVariableManager;
            this.variableInstanceId = variableInstanceId;
            this.variableId = variableId;
        }
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // Wraps the single instance id in a one-element array to match the manager's
            // multi-instance reset.
            ruleVariableManager.ResetVariables(new Guid[] { variableInstanceId }, variableId);
        }
    }
}
