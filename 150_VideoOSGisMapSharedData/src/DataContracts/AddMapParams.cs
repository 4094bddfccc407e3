/*
 * Request contract holding one GisMapData in Key, serialized with the explicit name AddMapParams
 * under GisMapCommand.NS.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddMapParams", Namespace = GisMapCommand.NS)]
    public class AddMapParams : ParamsRespBase
    {
        [DataProperty()]
        public GisMapData Key { get; set; }
    }
}
