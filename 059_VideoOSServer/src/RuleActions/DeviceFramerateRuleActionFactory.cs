/*
 * Registers the VideoOS.DeviceFramerate action for devices or device groups read from DeviceIds
 * and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceFramerate", "9B37CEB2-58FC-4960-A716-B2F1527C7E38",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceFramerateRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceFramerateRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
