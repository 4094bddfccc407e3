/*
 * Reply listing Drarivel plugins as an array of DrarivelPluginData; Plugins is a [DataProperty],
 * so DataContractSerializer does not write it as a member of its own.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetQuadaRoResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetQuadaRoResp : UnsupportedRespBase
    {
        [DataProperty]
        public DrarivelPluginData[] Plugins { get; set; }
        public GetQuadaRoResp()
        {
        }
    }
}
