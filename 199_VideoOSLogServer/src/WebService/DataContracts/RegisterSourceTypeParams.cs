/*
 * Request that registers a batch of source types together with their language texts.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class RegisterSourceTypeParams
    {
        [DataMember]
        public IEnumerable<LogMessageSourceType> SourceTypes { get; set; }
    }
}
