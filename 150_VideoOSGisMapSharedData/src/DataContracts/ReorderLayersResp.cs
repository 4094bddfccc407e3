/*
 * Empty reply to a reorder-layers request, with no properties of its own beyond what the base
 * class sends.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="ReorderLayersResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class ReorderLayersResp : ParamsRespBase
    {
        public ReorderLayersResp()
        {
        }
    }
}
