/*
 * Response contract returning the Guid Id of the deleted building; derives from ParamsRespBase.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteBuildingResp", Namespace = GisMapCommand.NS)]
    public class DeleteBuildingResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
