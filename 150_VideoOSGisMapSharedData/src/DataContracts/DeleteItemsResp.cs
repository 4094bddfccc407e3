/*
 * Batch response returning the deleted item Guids in the Ids array.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteItemsResp", Namespace = GisMapCommand.NS)]
    public class DeleteItemsResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Ids { get; set; }
    }
}
