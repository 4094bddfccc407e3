/*
 * Registers the VideoOS.DevicePauseResumePatrolling action for devices or device groups read from
 * DeviceIds and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction with an empty Execute body.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DevicePauseResumePatrolling", "DDA4E41F-1CBC-4C55-AE44-1A8A73E40CAC",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DevicePauseResumePatrollingRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DevicePauseResumePatrollingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
