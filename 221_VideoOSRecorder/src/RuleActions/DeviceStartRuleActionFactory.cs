/*
 * Creates DeviceStartRuleAction for the VideoOS.DeviceStart action on devices or device groups. It
 * reads no parameters from the action node and only passes on the rule engine and the recorder,
 * which it gets by casting the data provider.
 */
using System.Xml;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStart", "19081FB0-FAF9-45f8-96FF-6A9B4D26B442", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartRuleActionFactory : RuleActionFactoryBase
    {
        public DeviceStartRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceStartRuleAction(ruleEngine, recorder);
        }
    }
}
