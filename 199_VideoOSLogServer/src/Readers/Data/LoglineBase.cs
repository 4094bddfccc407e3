/*
 * Fields shared by the audit, rule and system log line classes, each of which adds its own values.
 */
using System;

namespace VideoOS.LogServer.Readers.Data
{
    internal abstract class LoglineBase
    {
        public DateTime ClientTimestampUtc { get; set; }

        public string MessageText { get; set; }

        public string Category { get; set; }

        public string SourceType { get; set; }

        public string SourceName { get; set; }
    }
}
