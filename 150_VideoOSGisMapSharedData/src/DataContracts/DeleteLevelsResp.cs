/*
 * Batch response returning the deleted level Guids in the Ids array.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLevelsResp", Namespace = GisMapCommand.NS)]
    public class DeleteLevelsResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Ids { get; set; }
    }
}
