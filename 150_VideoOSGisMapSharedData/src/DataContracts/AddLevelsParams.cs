/*
 * Batch form of AddLevelParams: a Keys array of MapLevelData replaces the single Key, other
 * contract details unchanged.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLevelsParams", Namespace = GisMapCommand.NS)]
    public class AddLevelsParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLevelData[] Keys { get; set; }
    }
}
