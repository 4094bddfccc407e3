/*
 * Request contract holding one MapLevelData in Key, serialized under the explicit name
 * AddLevelParams in GisMapCommand.NS.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLevelParams", Namespace = GisMapCommand.NS)]
    public class AddLevelParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLevelData Key { get; set; }
    }
}
