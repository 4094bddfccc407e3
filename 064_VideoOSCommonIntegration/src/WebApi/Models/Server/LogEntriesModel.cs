/*
 * Groups audit, system and rule log entries in three separate sequences, each of which may be null
 * because none is validated.
 */
using System.Collections.Generic;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class LogEntriesModel
    {
        public IEnumerable<LogEntryAuditModel> AuditLogEntries { get; set; }
        public IEnumerable<LogEntrySystemModel> SystemLogEntries { get; set; }
        public IEnumerable<LogEntryRuleModel> RuleLogEntries { get; set; }
    }
}
