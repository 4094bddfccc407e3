/*
 * Request contract naming one level to delete by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLevelParams", Namespace = GisMapCommand.NS)]
    public class DeleteLevelParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
