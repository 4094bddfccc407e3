/*
 * Request carrying one MapLayerData as Key, as data contract UpdateLayerParams in the MapCommand
 * namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLayerParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLayerParams : ParamsRespBase
    {
        [DataProperty]
        public MapLayerData Key { get; set; }
    }
}
