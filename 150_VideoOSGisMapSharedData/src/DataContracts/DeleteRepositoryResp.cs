/*
 * Response contract returning the deleted repository's Guid in Id; derives from ParamsRespBase.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using System.Runtime.Serialization;
using System;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteRepositoryResp", Namespace = GisMapCommand.NS)]
    public class DeleteRepositoryResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
