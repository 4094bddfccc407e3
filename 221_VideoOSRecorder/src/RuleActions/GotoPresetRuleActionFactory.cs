/*
 * Creates GotoPresetRuleAction for the VideoOS.GotoPreset action, which takes a single DeviceId
 * target. A missing PresetId parameter raises RuleConfigurationException while the rule is being
 * built, so a misconfigured rule fails here and not at execution.
 */
using System;
using System.Xml;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.GotoPreset", "868297FB-D739-4BB8-AA17-04667E37334C", ActionTargetType.Device, "DeviceId")]
    internal sealed class GotoPresetRuleActionFactory : RuleActionFactoryBase
    {
        public GotoPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var presetIdNode = GetActionParameterByName(actionNode, "PresetId");
            if (presetIdNode == null)
                throw new RuleConfigurationException("PresetId parameter for GotoPreset action was not found");

            // Trimming removes surrounding whitespace from the XML text, so a preset id written
            // with line breaks around it still yields the bare key.
            var presetKey = presetIdNode.InnerText.Trim();
            TimeSpan delay = ParseDelay(actionNode);
            int priority = ParsePriority(actionNode);

            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new GotoPresetRuleAction(ruleEngine, recorder, presetKey, priority, delay);
        }
    }
}
