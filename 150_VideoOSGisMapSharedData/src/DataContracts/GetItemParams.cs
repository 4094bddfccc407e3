/*
 * Request contract naming one item to fetch by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetItemParams", Namespace = GisMapCommand.NS)]
    public class GetItemParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
