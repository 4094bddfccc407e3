/*
 * Abstract base holding the fields shared by the audit, rule and system log line variants: the
 * client timestamp in UTC, message text, category, source type and source name.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class LoglineBase
    {
        [DataMember]
        public DateTime ClientTimestampUtc { get; set; }

        [DataMember]
        public string MessageText { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string SourceType { get; set; }

        [DataMember]
        public string SourceName { get; set; }
    }
}
