/*
 * Request carrying one MapLevelData as Key, as data contract UpdateLevelParams in the MapCommand
 * namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLevelParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLevelParams : ParamsRespBase
    {
        [DataProperty]
        public MapLevelData Key { get; set; }
    }
}
