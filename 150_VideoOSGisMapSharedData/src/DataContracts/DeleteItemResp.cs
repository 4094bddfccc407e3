/*
 * Response contract returning the deleted item's Guid in Id; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteItemResp", Namespace = GisMapCommand.NS)]
    public class DeleteItemResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
