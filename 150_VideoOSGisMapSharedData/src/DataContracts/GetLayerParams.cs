/*
 * Request contract selecting one layer by a MapLayerBrowseData Key rather than a bare Guid.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayerParams", Namespace = GisMapCommand.NS)]
    public class GetLayerParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLayerBrowseData Key { get; set; }
    }
}
