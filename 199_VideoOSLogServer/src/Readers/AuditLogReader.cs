/*
 * Reads audit log lines for a query session whose filters and language the base class stored when
 * the session started. The single override checks that the caller asked for audit lines. It then
 * passes the paging arguments to the shared base fetch, together with a parser that turns result
 * rows into audit lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.WebService.DataContracts;
using AuditLogline = VideoOS.LogServer.Readers.Data.AuditLogline;

namespace VideoOS.LogServer.Readers
{
    internal class AuditLogReader : LogReaderBase
    {
        public AuditLogReader(
            IStoredProcedureQueryHandler storedProcedureQueryHandler,
            IPerformanceCountersHandler performanceCountersHandler,
            ITimeoutConfiguration timeoutConfiguration
        ) : base(storedProcedureQueryHandler, performanceCountersHandler, timeoutConfiguration)
        {
        }

        public override async Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset)
        {
            // The type must match exactly, so a subtype or another line type is rejected before
            // the database is touched.
            if (typeof(T) != typeof(AuditLogline))
            {
                throw new InvalidLogTypeException(string.Format(CultureInfo.InvariantCulture, "Expected log type to be '{0}', but found '{1}'", typeof(AuditLogline), typeof(T)));
            }

            return (IEnumerable<T>)await this.FetchLoglinesAsync<AuditLogline>(batchSize, offset, new AuditLogColumnParser()).ConfigureAwait(false);
        }
    }
}
