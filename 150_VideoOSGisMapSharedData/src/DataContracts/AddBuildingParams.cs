/*
 * Request contract holding one MapBuildingData in Key; the explicit contract name keeps the wire
 * name fixed even if the class is renamed.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddBuildingParams", Namespace = GisMapCommand.NS)]
    public class AddBuildingParams : ParamsRespBase
    {
        [DataProperty()]
        public MapBuildingData Key { get; set; }
    }
}
