/*
 * Batch delete response returning the building Guids as an Ids array; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteBuildingsResp", Namespace = GisMapCommand.NS)]
    public class DeleteBuildingsResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Ids { get; set; }
    }
}
