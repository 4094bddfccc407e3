/*
 * Registers VideoOS.DeviceStartStopPatrolling for devices or device groups but names only a
 * DeviceId parameter, with no group parameter; the inherited CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction whose Execute is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStartStopPatrolling", "AD0BBA03-E87B-49E6-A686-B008525EF9B6",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceId")]
    internal sealed class DeviceStartStopPatrollingRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceStartStopPatrollingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
