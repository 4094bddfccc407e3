/*
 * Batch response returning the deleted layer Guids in the Ids array.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLayersResp", Namespace = GisMapCommand.NS)]
    public class DeleteLayersResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Ids { get; set; }
    }
}
