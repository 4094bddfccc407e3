/*
 * Request carrying one GisMapData as Key, as data contract UpdateMapParams in the MapCommand
 * namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateMapParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateMapParams : ParamsRespBase
    {
        [DataProperty]
        public GisMapData Key { get; set; }
    }
}
