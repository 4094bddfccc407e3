/*
 * Response to adding a map, returning an AddedLayers array of MapLayerBrowseData, so one map add
 * can report several layers.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddMapResp", Namespace = GisMapCommand.NS)]
    public class AddMapResp : UnsupportedRespBase
    {
        [DataProperty()]
        public MapLayerBrowseData[] AddedLayers { get; set; }
    }
}
