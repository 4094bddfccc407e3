/*
 * Multi-item update result: an array of Guid Ids plus the inherited UnsupportedData array.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateItemsResp", Namespace = MapCommand.XmlNamespace)]
    public class UpdateItemsResp : UnsupportedRespBase
    {
        [DataProperty]
        public Guid[] Ids { get; set; }
    }
}
