/*
 * Request contract selecting a layer by a MapLayerBrowseData Key so that the items on that layer
 * can be listed.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetItemsByLayerParams", Namespace = GisMapCommand.NS)]
    public class GetItemsByLayerParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLayerBrowseData Key { get; set; }
    }
}
