/*
 * Registers the VideoOS.DeviceStartPlugin action for devices or device groups read from DeviceIds
 * and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.DeviceStartPlugin", "416888E8-E7B1-465e-999A-730FF3E0BBF4",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceStartPluginRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceStartPluginRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
