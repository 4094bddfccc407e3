/*
 * Fields shared by both write requests: client timestamp, source, user and location, rule, service
 * and event type, permission type, log level and named parameters; each subclass adds only its
 * MessageId type.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class WriteLoglineParamsBase
    {
        [DataMember]
        public DateTime ClientTimestamp { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string UserLocation { get; set; }

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string EventType { get; set; }

        [DataMember]
        public PermissionType PermissionType { get; set; }

        /// <summary>
        /// The legacy service casts each entry's Severity straight to this LogLevel enum, so the
        /// two value sets must line up.
        /// </summary>
        [DataMember]
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Name-to-value pairs; the legacy service builds its matching dictionary from each entry's
        /// MessageVariables.
        /// </summary>
        [DataMember]
        public IDictionary<string, string> Parameters { get; set; }
    }
}
