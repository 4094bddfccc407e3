/*
 * Response contract returning one fetched item as MapItemData; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetItemResp", Namespace = GisMapCommand.NS)]
    public class GetItemResp : ParamsRespBase
    {
        [DataProperty()]
        public MapItemData Item { get; set; }
    }
}
