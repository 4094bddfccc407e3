/*
 * Registers two device or device-group actions for edge storage retrieval, each under its own name
 * and GUID, and both reading DeviceIds and DeviceGroupIds.
 */
using VideoOS.Common.Integration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    [RuleActionFactory("VideoOS.RetrieveEdgeStorageRecording", "CF47BDC9-DDCE-4E2F-BE2D-2A5AA730262B",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceEdgeRetrievalRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceEdgeRetrievalRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }

     /// <summary>
     /// Differs from the factory above only in name and GUID; both inherit the sealed
     /// CreateRuleAction, which returns a GenericRecorderOnlyRuleAction with an empty Execute body.
     /// </summary>
     [RuleActionFactory("VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata", "8BD18946-9F8F-4B0F-A62C-CD6EC00AF3EE",
        ActionTargetType.DeviceOrDeviceGroup, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        public DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        { }
    }
}
