/*
 * Batch delete request carrying a Keys array of layer Guids instead of a single Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLayersParams", Namespace = GisMapCommand.NS)]
    public class DeleteLayersParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Keys { get; set; }
    }
}
