/*
 * Request for the layers of one level, given by its Guid Key; the value travels in the base
 * class's DataProperties list, not as a data member.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLayersByLevelParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLayersByLevelParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Key { get; set; }   // Building (Level) to retrieve layers for..
        public GetLayersByLevelParams()
        {
        }
    }
}
