/*
 * Reply holding a single map layer as MapLayerData; Layer is a [DataProperty], so the class-data
 * property mechanism writes it, not DataContractSerializer directly.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayerResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLayerResp : UnsupportedRespBase
    {
        [DataProperty]
        public MapLayerData Layer { get; set; }
        public GetLayerResp()
        {
        }
    }
}
