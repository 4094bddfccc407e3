/*
 * Writes, pages and prunes event log entries in the application database. GetLogs hands off to
 * FilterLogs with no filter, so both share the same argument checks and the same ordering by Id,
 * which keeps page boundaries stable between calls. Create and delete calls only stage changes,
 * and SaveChangesAsync commits them. Saving requires the context to be the concrete
 * ApplicationDbContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Repositories
{
    public class EventLogRepository : IEventLogRepository
    {
        private readonly IApplicationDbContext _dbContext;

        public EventLogRepository(IApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public void CreateLog(EventLog log)
        {
            _dbContext.EventLogs.Add(log);
        }

        public Task<IEnumerable<EventLog>> GetLogs(int skip, int take)
        {
            return FilterLogs(null, skip, take);
        }

        public async Task<IEnumerable<EventLog>> FilterLogs(Expression<Func<EventLog, bool>> filter, int skip, int take)
        {
            // Negative skip or take throws before any query is built, while a take of zero is
            // accepted.
            if (skip < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(skip));
            }

            if (take < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(take));
            }

            if (filter == null)
            {
                // Ordering by Id comes before Paginate, so skip counts rows in a fixed order
                // rather than in whatever order the database returns.
                var logs = await _dbContext.EventLogs.OrderBy(e => e.Id).Paginate(skip, take)
                    .ToListAsync();
                return logs;
            }

            var filteredLogs = await _dbContext.EventLogs.Where(filter).OrderBy(e => e.Id)
                .Paginate(skip, take).ToListAsync();
            return filteredLogs;
        }

        public void DeleteLogsOlderThan(DateTimeOffset timeOffset)
        {
            // The query is not run here; RemoveRange enumerates it, loading the matching rows so
            // they are tracked for deletion at the next save. Entries whose timestamp equals
            // timeOffset are kept, because the comparison is strict.
            var logsOlderThanDate = _dbContext.EventLogs.Where(l => l.TimeStamp < timeOffset);
            _dbContext.EventLogs.RemoveRange(logsOlderThanDate);
        }

        public async Task SaveChangesAsync()
        {
            if (_dbContext is ApplicationDbContext applicationDbContext)
            {
                await applicationDbContext.SaveChangesAsync();
            }
            else
            {
                throw new NotSupportedException("SaveChangesAsync is only supported for ApplicationDbContext");
            }
        }
    }
}
