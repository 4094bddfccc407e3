/*
 * Response contract returning a layer's items as a MapItemData array; unlike GetItemResp it
 * derives from UnsupportedRespBase.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetItemsByLayerResp", Namespace = GisMapCommand.NS)]
    public class GetItemsByLayerResp : UnsupportedRespBase
    {
        [DataProperty()]
        public MapItemData[] Items { get; set; }
    }
}
