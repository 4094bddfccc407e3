/*
 * Message definition keyed by a Guid, with log type, category, source type and its texts, each
 * tagged with a language code.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class LogMessage
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string SourceType { get; set; }

        /// <summary>
        /// Each LogMessageText pairs a language code with the message text in that language.
        /// </summary>
        [DataMember]
        public IEnumerable<LogMessageText> MessageTexts { get; set; }
    }
}
