/*
 * Request carrying an array of MapLevelData as Keys, as data contract UpdateLevelsParams in the
 * MapCommand namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLevelsParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLevelsParams : ParamsRespBase
    {
        [DataProperty]
        public MapLevelData[] Keys { get; set; }
    }
}
