/*
 * Request contract with a single MapItemData in Key, serialized under the name AddItemParams in
 * the GisMapCommand.NS namespace.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddItemParams", Namespace = GisMapCommand.NS)]
    public class AddItemParams : ParamsRespBase
    {
        [DataProperty()]
        public MapItemData Key { get; set; }
    }
}
