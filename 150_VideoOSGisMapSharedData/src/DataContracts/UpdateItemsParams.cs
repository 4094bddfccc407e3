/*
 * Request carrying an array of MapItemData as Keys, as data contract UpdateItemsParams in the
 * MapCommand namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateItemsParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateItemsParams : ParamsRespBase
    {
        [DataProperty]
        public MapItemData[] Keys { get; set; }
    }
}
