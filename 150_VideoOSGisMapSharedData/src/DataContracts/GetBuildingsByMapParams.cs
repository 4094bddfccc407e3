/*
 * Request contract selecting a map by a GisMapBrowseData Key so that the buildings on that map can
 * be listed.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetBuildingsByMapParams", Namespace = GisMapCommand.NS)]
    public class GetBuildingsByMapParams : ParamsRespBase
    {
        [DataProperty()]
        public GisMapBrowseData Key { get; set; }
    }
}
