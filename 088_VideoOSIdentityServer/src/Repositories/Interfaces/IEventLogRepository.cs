/*
 * Writes event-log entries and reads them back in pages set by skip and take, optionally filtered,
 * and deletes entries older than a cut-off.
 */
using VideoOS.IdentityServer.Entities;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface IEventLogRepository : IRepository
    {
        void CreateLog(EventLog log);
        /// <summary>
        /// The filter is an expression, so a query provider can translate it; skip and take choose
        /// the page.
        /// </summary>
        Task<IEnumerable<EventLog>> FilterLogs(Expression<Func<EventLog, bool>> filter, int skip, int take);
        Task<IEnumerable<EventLog>> GetLogs(int skip, int take);
        void DeleteLogsOlderThan(DateTimeOffset timeOffset);
    }
}
