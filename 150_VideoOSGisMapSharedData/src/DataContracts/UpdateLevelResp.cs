/*
 * Single-level update result: one Guid Id plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLevelResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLevelResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid Id { get; set; }
    }
}
