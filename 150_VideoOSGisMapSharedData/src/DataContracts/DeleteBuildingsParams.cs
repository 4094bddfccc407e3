/*
 * Batch delete request: a Keys array of building Guids instead of a single Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteBuildingsParams", Namespace = GisMapCommand.NS)]
    public class DeleteBuildingsParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Keys { get; set; }
    }
}
