/*
 * Single-map update result: one Guid Id plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateMapResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateMapResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid Id { get; set; }
    }
}
