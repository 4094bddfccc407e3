/*
 * Source type definition: a string Id plus its display texts, each tagged with a language code.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class LogMessageSourceType
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public IEnumerable<LogMessageSourceTypeText> LogMessageSourceTypeTexts { get; set; }
    }
}
