/*
 * Registers the VideoOS.DeviceChangeSettings action for devices or device groups read from
 * DeviceIds and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceChangeSettings", "54D3F81B-9A9B-4daa-ACB3-5AA33B87889F",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceChangeSettingsRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceChangeSettingsRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
