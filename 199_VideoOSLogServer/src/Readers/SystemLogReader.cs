/*
 * Reads system log lines for a session started through the base class, checking the requested line
 * type before querying. Unlike the other typed readers, it needs a logger, which it requires at
 * construction and passes to the new column parser it creates for each fetch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers.Data;

namespace VideoOS.LogServer.Readers
{
    internal class SystemLogReader : LogReaderBase
    {
        private readonly ILog _logger;

        public SystemLogReader(
            IStoredProcedureQueryHandler storedProcedureQueryHandler,
            IPerformanceCountersHandler performanceCountersHandler,
            ITimeoutConfiguration timeoutConfiguration,
            ILog logger
        ): base(storedProcedureQueryHandler, performanceCountersHandler, timeoutConfiguration)
        {
            // Checked here because the base constructor validates only its own three dependencies.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public override async Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset)
        {
            if (typeof(T) != typeof(SystemLogline))
            {
                throw new InvalidLogTypeException(string.Format(CultureInfo.InvariantCulture, "Expected log type to be '{0}', but found '{1}'", typeof(SystemLogline), typeof(T)));
            }

            return (IEnumerable<T>)await FetchLoglinesAsync<SystemLogline>(batchSize, offset, new SystemLogColumnParser(_logger)).ConfigureAwait(false);
        }
    }
}
