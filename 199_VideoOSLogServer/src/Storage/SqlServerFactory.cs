/*
 * Builds SQL Server backed log readers, filter value readers and log writers. Each call creates a
 * fresh stored-procedure handler and TimeoutConfiguration. The logger, performance counters
 * handler and connection manager passed to the constructor are shared by every object produced.
 * Readers use a query handler and the writer uses a command handler.
 */
using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.WebService.DataContracts;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers;
using VideoOS.LogServer.Writers;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.Storage
{
    /// <summary>
    /// Factory providing SQL Server reader and writer implementations.
    /// </summary>
    internal class SqlServerFactory: IReaderFactory, IWriterFactory
    {
        private readonly ILog _logger;
        private readonly IPerformanceCountersHandler _performanceCountersHandler;
        private readonly ISqlConnectionManager _connectionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerFactory"/> class.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="performanceCountersHandler">Performance counters handler instance.</param>
        /// <param name="sqlConnectionManager">Sql connection manager instance.</param>
        public SqlServerFactory(ILog logger, IPerformanceCountersHandler performanceCountersHandler, ISqlConnectionManager sqlConnectionManager)
        {
            // All three dependencies are required; a null one fails construction at once, not
            // later when a reader or writer is built.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _performanceCountersHandler = performanceCountersHandler ?? throw new ArgumentNullException(nameof(performanceCountersHandler));
            _connectionManager = sqlConnectionManager ?? throw new ArgumentNullException(nameof(sqlConnectionManager));
        }

        /// <inheritdoc/>
        public ILogReader CreateLogReader(LogType logType)
        {
            // The handler and timeout configuration are built before the switch, so they are
            // created even when the log type turns out to be unknown.
            var queryHandler = new StoredProcedureQueryHandler(_logger, _connectionManager);
            var timeoutConfiguration = new TimeoutConfiguration(_logger);
            switch (logType)
            {
                case LogType.Audit:
                    return new AuditLogReader(queryHandler, _performanceCountersHandler, timeoutConfiguration);
                case LogType.System:
                    // Only the system log reader also receives the logger.
                    return new SystemLogReader(queryHandler, _performanceCountersHandler, timeoutConfiguration, _logger);
                case LogType.Rule:
                    return new RuleLogReader(queryHandler, _performanceCountersHandler, timeoutConfiguration);
                default:
                    // Any value outside Audit, System and Rule ends here, including an
                    // out-of-range integer cast to LogType.
                    throw new InvalidLogTypeException("Cannot create a log reader of unknown log type");
            }
        }

        /// <inheritdoc/>
        public IFilterValueReader CreateFilterValueReader()
        {
            var queryHandler = new StoredProcedureQueryHandler(_logger, _connectionManager);
            var timeoutConfiguration = new TimeoutConfiguration(_logger);
            // Unlike the log readers, the filter value reader receives no performance counters
            // handler.
            return new FilterValueReader(queryHandler, timeoutConfiguration);
        }

        /// <inheritdoc/>
        public ILogWriter CreateLogWriter()
        {
            // Writing uses a command handler rather than the query handler used for reading.
            var commandHandler = new StoredProcedureCommandHandler(_logger, _connectionManager);
            var timeoutConfiguration = new TimeoutConfiguration(_logger);
            return new SqlServerLogWriter(commandHandler, _performanceCountersHandler, timeoutConfiguration, _logger);
        }
    }
}
