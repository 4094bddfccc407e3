/*
 * Base for the update responses: an array typed as UnsupportedData, so UnsupportedProperty and
 * UnsupportedType instances fit in it too.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UnsupportedRespBase", Namespace = MapCommand.XmlNamespace)]
    public class UnsupportedRespBase : ParamsRespBase
    {
        [DataProperty]
        public UnsupportedData[] UnsupportedData { get; set; }
    }
}
