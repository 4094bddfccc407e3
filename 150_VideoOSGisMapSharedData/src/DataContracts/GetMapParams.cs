/*
 * Request for one map by Guid Key together with a Language string; both are [DataProperty] values
 * that travel inside the base class's DataProperties list.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetMapParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetMapParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Key { get; set; }

        [DataProperty]
        public string Language { get; set; }
        public GetMapParams()
        {
        }
    }
}
