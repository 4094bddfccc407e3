/*
 * Request for the menu actions of one Drarivel item, named by Id and Kind, with a Language string;
 * these [DataProperty] values reach the wire only through the base class's DataProperties list.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemMenuActionsParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemMenuActionsParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Id { get; set; }
        [DataProperty]
        public Guid Kind { get; set; }
        [DataProperty]
        public string Language { get; set; }
        public GetDrarivelItemMenuActionsParams()
        {
        }
    }
}
