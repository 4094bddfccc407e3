/*
 * Legacy message definition with a string Id, where LogMessage uses a Guid, plus log type,
 * category, source type and per-language texts.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class LegacyLogMessage
    {
        /// <summary>
        /// String id, matching the string MessageId in WriteLegacyLoglineParams.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string SourceType { get; set; }

        [DataMember]
        public IEnumerable<LogMessageText> MessageTexts { get; set; }
    }
}
