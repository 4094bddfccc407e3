/*
 * Creates DeviceStopRuleAction for the VideoOS.DeviceStop action on devices or device groups. No
 * parameters are read from the action node. The recorder comes from casting the data provider to
 * ISecretRecorderRuleActionDataProvider, which throws if the provider does not implement it.
 */
using System.Xml;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;


namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStop", "182FB842-A049-473F-9AAA-B3C087A31BC0", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStopRuleActionFactory : RuleActionFactoryBase
    {
        public DeviceStopRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceStopRuleAction(ruleEngine, recorder);
        }
    }
}
