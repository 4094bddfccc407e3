/*
 * Response contract returning the buildings found for a map as a MapBuildingData array; derives
 * from ParamsRespBase.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetBuildingsByMapResp", Namespace = GisMapCommand.NS)]
    public class GetBuildingsByMapResp : ParamsRespBase
    {
        [DataProperty()]
        public MapBuildingData[] Buildings { get; set; }
    }
}
