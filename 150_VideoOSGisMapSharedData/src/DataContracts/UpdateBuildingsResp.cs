/*
 * Multi-building update result: an array of Guid Ids plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateBuildingsResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateBuildingsResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid[] Ids { get; set; }
    }
}
