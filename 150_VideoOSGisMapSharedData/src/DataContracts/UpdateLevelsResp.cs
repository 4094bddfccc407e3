/*
 * Multi-level update result: an array of Guid Ids plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateLevelsResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateLevelsResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid[] Ids { get; set; }
    }
}
