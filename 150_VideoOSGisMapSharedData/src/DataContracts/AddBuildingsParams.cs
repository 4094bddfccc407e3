/*
 * Batch form of the single-building add request: Key becomes the Keys array of MapBuildingData,
 * otherwise the same contract shape.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddBuildingsParams", Namespace = GisMapCommand.NS)]
    public class AddBuildingsParams : ParamsRespBase
    {
        [DataProperty()]
        public MapBuildingData[] Keys { get; set; }
    }
}
