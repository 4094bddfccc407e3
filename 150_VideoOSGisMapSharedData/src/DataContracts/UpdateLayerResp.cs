/*
 * Single-layer update result: one Guid Id plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLayerResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLayerResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid Id { get; set; }
    }
}
