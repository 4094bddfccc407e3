/*
 * Collects audit entries in memory: AddAuditLogEntry appends each entry in the order it arrives,
 * duplicates included, and SessionLogs exposes that same list without locking.
 */
using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    internal sealed class SessionLogger : ILogAuditLogger
    {
        private readonly List<LogEntryAudit> sessionLogs = new List<LogEntryAudit>();

        public ICollection<LogEntryAudit> SessionLogs
        {
            get { return sessionLogs; }
        }

        public void AddAuditLogEntry(LogEntryAudit logEntryAudit)
        {
            sessionLogs.Add(logEntryAudit);
        }
    }
}
