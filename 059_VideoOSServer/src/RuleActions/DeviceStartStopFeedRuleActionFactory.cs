/*
 * Registers the VideoOS.DeviceStartStopFeed action for devices or device groups read from
 * DeviceIds and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStartStopFeed", "2E0DACDD-7457-4a99-AC68-1F2298DE57ED",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartStopFeedRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceStartStopFeedRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
