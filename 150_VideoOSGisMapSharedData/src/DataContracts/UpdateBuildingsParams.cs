/*
 * Request carrying an array of MapBuildingData as Keys, as data contract UpdateBuildingsParams in
 * the MapCommand namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateBuildingsParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateBuildingsParams : ParamsRespBase
    {
        [DataProperty]
        public MapBuildingData[] Keys { get; set; }
    }
}
