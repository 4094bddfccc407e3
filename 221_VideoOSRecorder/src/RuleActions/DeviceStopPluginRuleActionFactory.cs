/*
 * Creates DeviceStopPluginRuleAction for the VideoOS.DeviceStopPlugin action on devices or device
 * groups. It parses the PluginIds action parameter into a GUID array and takes the recorder from
 * the data provider through a cast. Unlike the start-plugin factory, it needs no logger.
 */
using System.Xml;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel.Database;


namespace VideoOS.Recorder.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStopPlugin", "B3366D2A-ADD8-49ef-8019-209B698281D1", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStopPluginRuleActionFactory : RuleActionFactoryBase
    {
        public DeviceStopPluginRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var pluginIds = BuildGuidArray(GetActionParameterByName(actionNode, "PluginIds"));
            var recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            var ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DeviceStopPluginRuleAction(ruleEngine, recorder, pluginIds);
        }
    }
}
