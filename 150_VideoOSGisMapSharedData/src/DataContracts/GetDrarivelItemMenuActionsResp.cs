/*
 * Reply listing menu actions for a Drarivel item in PluginActions; because it is a [DataProperty]
 * rather than a [DataMember], DataContractSerializer does not write the array as a member of its
 * own.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemMenuActionsResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemMenuActionsResp : UnsupportedRespBase
    {
        [DataProperty]
        public DrarivelItemMenuActionsData[] PluginActions { get; set; }
        public GetDrarivelItemMenuActionsResp()
        {
        }
    }
}
