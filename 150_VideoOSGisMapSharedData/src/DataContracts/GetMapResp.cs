/*
 * Reply holding one map as GisMapData under Map, a [DataProperty] that ParamsRespBase packs into
 * its DataProperties list on serialization.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetMapResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetMapResp : ParamsRespBase
    {
        [DataProperty]
        public GisMapData Map { get; set; }
        public GetMapResp()
        {
        }
    }
}
