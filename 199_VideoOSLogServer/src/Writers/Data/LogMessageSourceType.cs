/*
 * Source type id with its per-language texts, registered through the writer's source type table.
 */
using System.Collections.Generic;

namespace VideoOS.LogServer.Writers.Data
{
    internal class LogMessageSourceType
    {
        public string Id { get; set; }

        public IEnumerable<LogMessageSourceTypeText> LogMessageSourceTypeTexts { get; set; }
    }
}
