/*
 * Request contract naming one building to delete by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteBuildingParams", Namespace = GisMapCommand.NS)]
    public class DeleteBuildingParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
