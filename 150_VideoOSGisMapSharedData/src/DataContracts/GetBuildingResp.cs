/*
 * Response contract returning the fetched building as a single MapBuildingData; derives from
 * ParamsRespBase.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetBuildingResp", Namespace = GisMapCommand.NS)]
    public class GetBuildingResp : ParamsRespBase
    {
        [DataProperty()]
        public MapBuildingData Building { get; set; }
    }
}
