/*
 * Message type definition keyed by a Guid, whose language texts the SQL writer expands into one
 * registration row each.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.LogServer.Writers.Data
{
    using WebService.DataContracts;

    internal struct LogMessage
    {
        public Guid Id { get; set; }

        public LogType LogType { get; set; }

        public string Category { get; set; }

        public string SourceType { get; set; }

        public IEnumerable<LogMessageText> MessageTexts { get; set; }
    }
}
