/*
 * Reply carrying the Drarivel items found for a kind-and-area query as an array of
 * DrarivelItemData, sent through the class-data property mechanism rather than as a data member.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemsByKindAndAreaResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemsByKindAndAreaResp : UnsupportedRespBase
    {
        [DataProperty]
        public DrarivelItemData[] Items { get; set; }
        public GetDrarivelItemsByKindAndAreaResp()
        {
        }
    }
}
