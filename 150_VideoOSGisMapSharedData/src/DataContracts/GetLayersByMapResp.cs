/*
 * Reply to a layers-by-map request with the layers as an array of MapLayerData; same shape as the
 * by-level reply but under its own contract name.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayersByMapResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLayersByMapResp : ParamsRespBase
    {
        [DataProperty]
        public MapLayerData[] Layers { get; set; }
        public GetLayersByMapResp()
        {
        }
    }
}
