/*
 * Registers the VideoOS.DeviceRecording action for devices or device groups read from DeviceIds
 * and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceRecording", "37C1780F-34CC-43C4-BA21-6DFAE3A4F93F",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordingRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceRecordingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
