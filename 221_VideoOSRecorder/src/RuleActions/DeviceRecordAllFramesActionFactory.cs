/*
 * Factory for the record-all-frames rule action. It reads the State parameter, where only trimmed
 * text exactly "On" enables recording of all frames and any other value disables it, together with
 * the delay. It passes these, with the owning rule's ID and the DeviceStateManager, to
 * DeviceRecordAllFramesRuleAction. A missing State throws RuleConfigurationException when the rule
 * is loaded.
 */
using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Defines a factory that creates DeviceRecordAllFramesRuleAction actions for rules.
    /// </summary>
    [RuleActionFactory("VideoOS.RecordAllFrames", "F7FCF9A5-A50F-4572-A985-AFA80D5E9DB1", ActionTargetType.DeviceIds, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordAllFramesActionFactory : RuleActionFactoryBase
    {
        public DeviceRecordAllFramesActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException(nameof(subRule));

            XmlNode state = GetActionParameterByName(actionNode, "State");
            if (state == null)
                throw new RuleConfigurationException("State parameter for Device Record All Frames Rule Action was not found");

            var recordAllFramesState = (state.InnerText.Trim() == "On") ? true : false;

            // Read the delay interval
            TimeSpan delay = ParseDelay(actionNode);

            // The cast requires the data provider to implement
            // ISecretRecorderRuleActionDataProvider; any other provider raises
            // InvalidCastException here.
            DeviceStateManager deviceStateManager = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).DeviceStateManager;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceRecordAllFramesRuleAction(ruleEngine, deviceStateManager, subRule.ParentRule.ID, recordAllFramesState, delay);
        }
    }
}
