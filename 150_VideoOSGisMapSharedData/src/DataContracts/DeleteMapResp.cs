/*
 * Response contract returning only the deleted map's Guid in Id, not the GisMapBrowseData the
 * request sent.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DeleteMapResp", Namespace = GisMapCommand.NS)]
    public class DeleteMapResp : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }
    }
}
