/*
 * Batch form of AddItemParams: the single Key is replaced by a Keys array of MapItemData, other
 * shape unchanged.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddItemsParams", Namespace = GisMapCommand.NS)]
    public class AddItemsParams : ParamsRespBase
    {
        [DataProperty()]
        public MapItemData[] Keys { get; set; }
    }
}
