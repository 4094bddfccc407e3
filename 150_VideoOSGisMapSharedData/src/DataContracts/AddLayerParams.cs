/*
 * Request contract holding one MapLayerData in Key, serialized with the explicit name
 * AddLayerParams under GisMapCommand.NS.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLayerParams", Namespace = GisMapCommand.NS)]
    public class AddLayerParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLayerData Key { get; set; }
    }
}
