/*
 * Response contract returning the deleted level's Guid in Id; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteLevelResp", Namespace = GisMapCommand.NS)]
    public class DeleteLevelResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
