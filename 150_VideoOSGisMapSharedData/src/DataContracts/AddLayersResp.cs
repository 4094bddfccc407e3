/*
 * Batch response that returns an AddedLayers array of MapLayerBrowseData, the browse form rather
 * than the full MapLayerData sent in.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLayersResp", Namespace = GisMapCommand.NS)]
    public class AddLayersResp : UnsupportedRespBase
    {
        [DataProperty()]
        public MapLayerBrowseData[] AddedLayers { get; set; }
    }
}
