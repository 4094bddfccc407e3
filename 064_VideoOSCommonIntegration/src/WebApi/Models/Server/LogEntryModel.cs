/*
 * Fields shared by system, rule and audit log entry models, copied to and from log entries by the
 * converter's two generic helpers.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class LogEntryModel
    {
        public IEnumerable<string> Arguments { get; set; }
        public DateTime TimestampLocal { get; set; }
        public DateTime TimestampUtc { get; set; }
        public int LogId { get; set; }
        [Obsolete("Property is no longer used - always null")]
        public string LogIdString { get; set; }
        /// <summary>
        /// LogLevel and LogLevelValue are carried separately, and nothing here keeps them in step.
        /// </summary>
        public LogLevel LogLevel { get; set; }
        public string LogLevelValue { get; set; }
        public Guid SourceId { get; set; }
        public string SourceTypeValue { get; set; }
        public string SourceName { get; set; }
        public string Description { get; set; }
        public string MigratedLogDescription { get; set; }
        /// <summary>
        /// When non-null, the converter builds system and audit entries from this definition
        /// instead of from LogId.
        /// </summary>
        public LogEntryDefinition LogEntryDefinition { get; set; }
    }
}
