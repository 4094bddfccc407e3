/*
 * Request contract naming one building to fetch by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetBuildingParams", Namespace = GisMapCommand.NS)]
    public class GetBuildingParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
