/*
 * Request contract naming one layer to delete by its Guid Key.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLayerParams", Namespace = GisMapCommand.NS)]
    public class DeleteLayerParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Key { get; set; }
    }
}
