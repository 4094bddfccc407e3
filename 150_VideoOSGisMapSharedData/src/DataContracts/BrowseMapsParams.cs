/*
 * Request contract for listing maps, carrying a NamePattern string and a MaxResults limit typed as
 * long.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "BrowseMapsParams", Namespace = GisMapCommand.NS)]
    public class BrowseMapsParams : ParamsRespBase
    {
        [DataProperty()]
        public string NamePattern { get; set; }

        [DataProperty()]
        public long MaxResults { get; set; }
    }
}
