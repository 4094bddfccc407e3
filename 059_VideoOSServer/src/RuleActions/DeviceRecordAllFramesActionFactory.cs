/*
 * Registers the VideoOS.RecordAllFrames action for devices or device groups read from DeviceIds
 * and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.RecordAllFrames", "F7FCF9A5-A50F-4572-A985-AFA80D5E9DB1",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordAllFramesActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceRecordAllFramesActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
