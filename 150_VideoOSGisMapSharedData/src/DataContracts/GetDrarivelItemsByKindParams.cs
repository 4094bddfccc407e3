/*
 * Request naming one Drarivel item Kind by Guid; the value travels inside the DataProperties list
 * that the base class builds when serializing.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemsByKindParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemsByKindParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Kind { get; set; }
        public GetDrarivelItemsByKindParams()
        {
        }
    }
}
