/*
 * Request for the layers of one map, where Key is a GisMapBrowseData object rather than a Guid,
 * plus a Language string, both carried as [DataProperty] values.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayersByMapParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLayersByMapParams : ParamsRespBase
    {
        [DataProperty]
        public GisMapBrowseData Key { get; set; }

        [DataProperty]
        public string Language { get; set; }
        public GetLayersByMapParams()
        {
        }
    }
}
