/*
 * Request carrying one MapBuildingData as Key, as data contract UpdateBuildingParams in the
 * MapCommand XML namespace.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateBuildingParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateBuildingParams : ParamsRespBase
    {
        [DataProperty]
        public MapBuildingData Key { get; set; }
    }
}
