/*
 * Registers VideoOS.GotoPreset for devices or device groups but names only a DeviceId parameter,
 * with no group parameter; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction whose Execute is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Rules.Adapters.Services;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.GotoPreset", "868297FB-D739-4BB8-AA17-04667E37334C",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceId")]
    internal sealed class GotoPresetRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public GotoPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }
    }
}
