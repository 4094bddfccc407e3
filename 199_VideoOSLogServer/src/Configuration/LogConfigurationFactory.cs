using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Configuration.Parser;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.WebService.DataContracts;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// This static class provides create methods for the log configuration logic.
    /// </summary>
    internal static class LogConfigurationFactory
    {
        /// <summary>
        /// Creates and returns an <see cref="ILogConfigurationHandler"/> instance.
        /// </summary>
        /// <param name="logger">The logging utility.</param>
        /// <param name="sqlConnectionManager">The manager handling the database connection string.</param>
        /// <returns>An<see cref="ILogConfigurationHandler"/> instance.</returns>
        public static ILogConfigurationHandler Create(ILog logger, ISqlConnectionManager sqlConnectionManager)
        {
            // One command handler is shared by the configuration and the cleanup handler.
            var storedProcedureCommandHandler = new StoredProcedureCommandHandler(logger, sqlConnectionManager);
            var storedProcedureQueryHandler = new StoredProcedureQueryHandler(logger, sqlConnectionManager);
            var timeoutConfiguration = new TimeoutConfiguration(logger);
            // Parsers are passed in so the row mapping stays apart from the database access.
            var logConfiguration = new LogConfiguration(logger, storedProcedureQueryHandler, storedProcedureCommandHandler, timeoutConfiguration, new LogTypeIntColumnParser(), new StringStringColumnParser());
            var logCleanupHandler = new LogCleanupHandler(logger, storedProcedureCommandHandler);
                        
            // Nothing is started here; the caller must call StartAsync to create the timers.
            return new LogConfigurationHandler(logger, logConfiguration, logCleanupHandler);
        }
    }
}
