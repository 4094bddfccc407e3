/*
 * Creates GotoDefaultPresetRuleAction for the VideoOS.GotoDefaultPreset action on devices or
 * device groups. The base class helpers parse the delay and priority from the action node. The
 * delay goes to the action's base constructor and the priority goes to each GotoPreset call.
 */
using System;
using System.Xml;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.GotoDefaultPreset", "41C10FB7-2647-4ecb-93C9-5E737BC3C4EA", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class GotoDefaultPresetRuleActionFactory : RuleActionFactoryBase
    {
        public GotoDefaultPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            TimeSpan delay = ParseDelay(actionNode);
            int priority = ParsePriority(actionNode);

            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new GotoDefaultPresetRuleAction(ruleEngine, recorder, priority, delay);
        }
    }
}
