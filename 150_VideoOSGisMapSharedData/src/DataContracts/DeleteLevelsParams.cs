/*
 * Batch delete request carrying a Keys array of level Guids instead of a single Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLevelsParams", Namespace = GisMapCommand.NS)]
    public class DeleteLevelsParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid[] Keys { get; set; }
    }
}
