/*
 * Reads rule log lines for a session whose criteria the base class stored at start. The override
 * rejects any line type other than RuleLogline; otherwise it pages through the shared base fetch
 * with a rule column parser.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers.Data;

namespace VideoOS.LogServer.Readers
{
    internal class RuleLogReader : LogReaderBase
    {
        public RuleLogReader(
            IStoredProcedureQueryHandler storedProcedureQueryHandler,
            IPerformanceCountersHandler performanceCountersHandler,
            ITimeoutConfiguration timeoutConfiguration
        ) : base(storedProcedureQueryHandler, performanceCountersHandler, timeoutConfiguration)
        {
        }

        public override async Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset)
        {
            if (typeof(T) != typeof(RuleLogline))
            {
                throw new InvalidLogTypeException(string.Format(CultureInfo.InvariantCulture, "Expected log type to be '{0}', but found '{1}'", typeof(RuleLogline), typeof(T)));
            }

            // The cast holds because T was just checked to be exactly RuleLogline.
            return (IEnumerable<T>)await FetchLoglinesAsync<RuleLogline>(batchSize, offset, new RuleLogColumnParser()).ConfigureAwait(false);
        }
    }
}
