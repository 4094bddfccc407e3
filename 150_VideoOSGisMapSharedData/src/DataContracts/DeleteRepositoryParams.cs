/*
 * Request contract naming one repository to delete by its Guid Key, serialized as
 * DeleteRepositoryParams.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using System.Runtime.Serialization;
using System;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteRepositoryParams", Namespace = GisMapCommand.NS)]
    public class DeleteRepositoryParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
