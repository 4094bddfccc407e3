/*
 * Reply to a by-kind query that holds just one flag, AnyItemsOnMap, rather than the items
 * themselves, carried in the base class's DataProperties list.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemsByKindResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemsByKindResp : ParamsRespBase
    {
        [DataProperty]
        public bool AnyItemsOnMap { get; set; }
        public GetDrarivelItemsByKindResp()
        {
        }
    }
}
