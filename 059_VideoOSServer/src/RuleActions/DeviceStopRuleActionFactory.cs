/*
 * Registers the VideoOS.DeviceStop action for devices or device groups read from DeviceIds and
 * DeviceGroupIds; the inherited sealed CreateRuleAction returns a GenericRecorderOnlyRuleAction,
 * whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStop", "182FB842-A049-473F-9AAA-B3C087A31BC0",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStopRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceStopRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
