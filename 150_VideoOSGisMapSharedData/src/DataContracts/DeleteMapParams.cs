/*
 * Request contract naming the map to delete by a GisMapBrowseData Key, not a bare Guid like the
 * other delete requests.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteMapParams", Namespace = GisMapCommand.NS)]
    public class DeleteMapParams : ParamsRespBase
    {
        [DataProperty()]
        public GisMapBrowseData Key { get; set; }
    }
}
