/*
 * Reply listing the levels of a building as an array of MapLevelData under Levels, which
 * ParamsRespBase packs into its DataProperties list when serializing.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLevelsByBuildingResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLevelsByBuildingResp : ParamsRespBase
    {
        [DataProperty]
        public MapLevelData[] Levels { get; set; }
        public GetLevelsByBuildingResp()
        {
        }
    }
}
