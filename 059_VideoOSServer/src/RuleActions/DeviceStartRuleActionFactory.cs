/*
 * Registers the VideoOS.DeviceStart action for devices or device groups read from DeviceIds and
 * DeviceGroupIds; the inherited sealed CreateRuleAction returns a GenericRecorderOnlyRuleAction,
 * whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStart", "19081FB0-FAF9-45f8-96FF-6A9B4D26B442",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceStartRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
