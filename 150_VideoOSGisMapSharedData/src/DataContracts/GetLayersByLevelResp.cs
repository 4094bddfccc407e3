/*
 * Reply to a layers-by-level request, listing the layers as an array of MapLayerData under Layers,
 * carried through the base class's DataProperties list.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayersByLevelResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLayersByLevelResp : ParamsRespBase
    {
        [DataProperty]
        public MapLayerData[] Layers { get; set; }
        public GetLayersByLevelResp()
        {
        }
    }
}
