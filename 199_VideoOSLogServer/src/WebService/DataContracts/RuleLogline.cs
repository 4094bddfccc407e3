/*
 * Rule log line that adds the event type, rule name and service name to the shared LoglineBase
 * fields.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RuleLogline : LoglineBase
    {
        [DataMember]
        public string EventType { get; set; }

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public string ServiceName { get; set; }
    }
}
