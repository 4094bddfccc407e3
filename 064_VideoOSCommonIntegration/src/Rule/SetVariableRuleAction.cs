/*
 * Creates and runs a rule action that writes a fixed text value into one rule variable. The
 * factory reads VariableInstanceId, VariableId and Text from the action XML, plus a delay from
 * ParseDelay in the base class. It builds a SetVariableRuleAction bound to the engine's
 * RuleVariableManager. Execute ignores its targets and trigger event and sets just that one
 * variable instance to the stored text.
 */
using System;
using System.Xml;

namespace VideoOS.Common.Integration.Rule
{
    [RuleActionFactory("VideoOS.SetVariable", "98089DBA-5F14-4de1-97F0-3CD27DB29679", ActionTargetType.Unspecified)]
    internal class SetVariableRuleActionFactory : RuleActionFactoryBase
    {
        public SetVariableRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }
        public override IRuleAction CreateRuleAction(SubRule subRule, XmlNode actionNode)
        {
            // Only VariableInstanceId is checked for presence, and its absence raises
            // RuleConfigurationException.
            XmlNode variableInstanceIdNode = GetActionParameterByName(actionNode, "VariableInstanceId");
            if (variableInstanceIdNode == null)
            {
                throw new RuleConfigurationException("VariableInstanceId parameter for SetVariable action was not found");
            }

            IRuleEngine ruleEngine = this.ruleActionDataProvider.RuleEngine;
            RuleVariableManager ruleVariableManager = this.ruleActionDataProvider.RuleEngine.RuleVariableManager;

            // Both ids are trimmed of surrounding whitespace, and text that is not a GUID throws
            // FormatException from the Guid constructor.
            Guid variableInstanceId = new Guid(variableInstanceIdNode.InnerText.Trim());
            Guid variableId = new Guid(GetActionParameterByName(actionNode, "VariableId").InnerText.Trim());
            // Trimming drops leading and trailing whitespace from the stored value, and an empty
            // Text element yields an empty string.
            string variableValue = GetActionParameterByName(actionNode, "Text").InnerText.Trim();
            TimeSpan delay = ParseDelay(actionNode);
            
            return new SetVariableRuleAction(ruleEngine, ruleVariableManager, variableInstanceId, variableId, variableValue, delay);
        }
    }

    internal class SetVariableRuleAction : RuleActionBase
    {
        RuleVariableManager ruleVariableManager;
        Guid variableInstanceId;
        Guid variableId;
        string variableValue;

        public SetVariableRuleAction(IRuleEngine ruleEngine, RuleVariableManager ruleVariableManager, Guid variableInstanceId, Guid variableId, string variableValue, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.ruleVariableManager = ruleVariableManager;
            this.variableInstanceId = variableInstanceId;
            this.variableId = variableId;
            this.variableValue = variableValue;
        }
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // Wraps the single instance id in a one-element array to match the manager's
            // multi-instance set.
            ruleVariableManager.SetVariables(new Guid[] { variableInstanceId }, variableId, variableValue);
        }
    }
}
