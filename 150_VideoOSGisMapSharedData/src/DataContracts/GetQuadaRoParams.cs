/*
 * Request for QuadaRo data that carries only a Language string, sent through the base class's
 * DataProperties list.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetQuadaRoParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetQuadaRoParams : ParamsRespBase
    {
        [DataProperty]
        public string Language { get; set; }
        public GetQuadaRoParams()
        {
        }
    }
}
