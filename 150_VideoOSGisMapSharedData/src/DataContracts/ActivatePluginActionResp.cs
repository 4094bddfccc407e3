/*
 * Response contract with no members of its own; anything it serializes comes from
 * UnsupportedRespBase.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "ActivatePluginActionResp", Namespace = GisMapCommand.NS)]
    public class ActivatePluginActionResp : UnsupportedRespBase
    {
    }
}
