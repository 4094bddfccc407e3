/*
 * Empty reply to a reorder-levels request, with no properties of its own beyond what the base
 * class sends.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="ReorderLevelsResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class ReorderLevelsResp : ParamsRespBase
    {
        public ReorderLevelsResp()
        {
        }
    }
}
