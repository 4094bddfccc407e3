/*
 * Request contract naming one item to delete by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteItemParams", Namespace = GisMapCommand.NS)]
    public class DeleteItemParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
