/*
 * System log line that adds an event type and a log level to the shared LoglineBase fields.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SystemLogline : LoglineBase
    {
        [DataMember]
        public string EventType { get; set; }

        [DataMember]
        public LogLevel LogLevel { get; set; }
    }
}
