/*
 * Response contract returning the matched maps as a GisMapBrowseData array; it derives from
 * ParamsRespBase, not UnsupportedRespBase.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "BrowseMapsResp", Namespace = GisMapCommand.NS)]
    public class BrowseMapsResp : ParamsRespBase
    {
        [DataProperty()]
        public GisMapBrowseData[] Maps { get; set; }
    }
}
