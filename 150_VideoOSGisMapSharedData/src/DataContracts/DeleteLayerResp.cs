/*
 * Response contract returning the deleted layer's Guid in Id; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLayerResp", Namespace = GisMapCommand.NS)]
    public class DeleteLayerResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
