/*
 * Response contract for a layer add that returns the layer as MapLayerBrowseData in AddedLayer,
 * not the MapLayerData type the request sent.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLayerResp", Namespace = GisMapCommand.NS)]
    public class AddLayerResp : UnsupportedRespBase
    {
        [DataProperty()]
        public MapLayerBrowseData AddedLayer { get; set; }
    }
}
