/*
 * Request that registers a batch of message definitions, each with a Guid id.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class RegisterLogMessagesParams
    {
        [DataMember]
        public IEnumerable<LogMessage> LogMessages { get; set; }
    }
}
