/*
 * Batch delete request carrying a Keys array of item Guids instead of a single Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteItemsParams", Namespace = GisMapCommand.NS)]
    public class DeleteItemsParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Keys { get; set; }
    }
}
