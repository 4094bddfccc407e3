/*
 * Category id with its per-language texts, registered through the writer's category table.
 */
using System.Collections.Generic;

namespace VideoOS.LogServer.Writers.Data
{
    internal class LogMessageCategory
    {
        public string Id { get; set; }

        public IEnumerable<LogMessageCategoryText> LogMessageCategoryTexts { get; set; }
    }
}
