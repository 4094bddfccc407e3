/*
 * Registers the VideoOS.GotoDefaultPreset action for devices or device groups read from DeviceIds
 * and DeviceGroupIds; the inherited sealed CreateRuleAction returns a
 * GenericRecorderOnlyRuleAction, whose Execute body is empty.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Rules.Adapters.Services;

namespace VideoOS.Server.RuleActions
{
	[RuleActionFactory("VideoOS.GotoDefaultPreset", "41C10FB7-2647-4ecb-93C9-5E737BC3C4EA",
		ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
	internal sealed class GotoDefaultPresetRuleActionFactory : GenericRecorderOnlyRuleActionFactory
	{
		public GotoDefaultPresetRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
		{
		}
	}
}
