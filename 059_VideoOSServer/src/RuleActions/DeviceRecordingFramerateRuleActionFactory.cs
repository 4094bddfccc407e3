/*
 * Registers the VideoOS.DeviceRecordingFramerate action for devices or device groups read from
 * DeviceIds and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceRecordingFramerate", "6F3434A7-5C76-477e-8C16-B519417D17A4",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordingFramerateRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceRecordingFramerateRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
