/*
 * Request carrying one MapItemData as Key, as data contract UpdateItemParams in the MapCommand
 * namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateItemParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateItemParams : ParamsRespBase
    {
        [DataProperty]
        public MapItemData Key { get; set; }
    }
}
