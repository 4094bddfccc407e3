/*
 * Legacy message type definition keyed by a string id, with an optional log level and per-language
 * texts, each flattened into one row by the writer.
 */
using System.Collections.Generic;

namespace VideoOS.LogServer.Writers.Data
{
    using WebService.DataContracts;

    internal struct LegacyLogMessage
    {
        public string Id { get; set; }

        public LogType LogType { get; set; }

        public string Category { get; set; }

        public string SourceType { get; set; }

        public LogLevel? LogLevel { get; set; }

        public IEnumerable<LogMessageText> MessageTexts { get; set; }
    }
}
