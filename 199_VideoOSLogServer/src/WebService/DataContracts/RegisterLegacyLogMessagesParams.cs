/*
 * Request that registers a batch of legacy message definitions, each with a string id.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class RegisterLegacyLogMessagesParams
    {
        [DataMember]
        public IEnumerable<LegacyLogMessage> LogMessages { get; set; }
    }
}
