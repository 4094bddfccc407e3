/*
 * Response contract with no declared members, relying entirely on UnsupportedRespBase for what it
 * serializes.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddItemResp", Namespace = GisMapCommand.NS)]
    public class AddItemResp : UnsupportedRespBase
    {
    }
}
