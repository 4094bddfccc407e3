using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.DB;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// This class provides handling of the log maintenance work (log clean up) through the use of the database.
    /// </summary>
    internal class LogCleanupHandler : ILogCleanupHandler
    {
        /// <summary>
        /// Creates an instance of the LogCleanupHandler class.
        /// </summary>
        /// <param name="logger">The <see cref="ILog"/> to record diagnostics. </param>
        /// <param name="storedProcedureCommandHandler">The <see cref="IStoredProcedureCommandHandler"/> to use when accessing the database.</param>
        /// <exception cref="ArgumentNullException">If logger is null.</exception>
        /// <exception cref="ArgumentNullException">If storedProcedureCommandHandler is null.</exception>
        public LogCleanupHandler(ILog logger, IStoredProcedureCommandHandler storedProcedureCommandHandler)
        {
            if (logger is null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (storedProcedureCommandHandler is null)
            {
                throw new ArgumentNullException(nameof(storedProcedureCommandHandler));
            }

            _logger = logger;
            _storedProcedureCommandHandler = storedProcedureCommandHandler;
        }

        /// <summary>
        /// This method handles the removal of expired log messages.
        /// </summary>
        /// <param name="thresholdPercentage">The threshold percentage of expired messages in use before they are removed from the database.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task<bool> RemoveExpiredAsync(int thresholdPercentage)
        {
            // The value is sent as TinyInt, so callers must keep it between 0 and 255; this
            // service passes 0 to 100.
            var parameters = new[] 
            {
                new SqlParameter("@ThresholdPercentage", SqlDbType.TinyInt) { Value = thresholdPercentage },
                new SqlParameter("@DeletePerformed", SqlDbType.Bit) { Value = true },
            };

            try
            {
                // With the infinite timeout a large delete is never cut short by the client.
                return await _storedProcedureCommandHandler.ExecuteWithParameters<bool>("LogServer.DeleteExpiredMessageInstances", parameters, "@DeletePerformed", _storedProcedureCommandHandler.InfiniteTimeout);
            }
            catch (DatabaseException ex)
            {
                _logger.LogError("Failed to delete expired messages. Error: {0}", ex);
                return false; 
            }
        }

        /// <summary>
        /// This method handles the update of the expired log messages by updating timestamps, returns true if update was succesfull.
        /// </summary>
        /// <param name="logRetentionConfiguration">The threshold percentage of expired messages in use before they are removed from the database.</param>
        /// <returns>A task that represents the asynchronous interaction with the database.</returns>
        public async Task<bool> UpdateExpirationDatesAsync(ILogConfiguration logRetentionConfiguration)
        {
            // Retention values are sent as SmallInt, so days above 32767 cannot be represented.
            var parameters = new[] 
            {
                new SqlParameter("@SystemLogRetention", SqlDbType.SmallInt) { Value = logRetentionConfiguration.SystemLogRetention },
                new SqlParameter("@AuditLogRetention", SqlDbType.SmallInt) { Value = logRetentionConfiguration.AuditLogRetention },
                new SqlParameter("@RuleLogRetention", SqlDbType.SmallInt) { Value = logRetentionConfiguration.RuleLogRetention },
                new SqlParameter("@DeletePerformed", SqlDbType.Bit) { Value = true },
            };

            try
            {
                // Same stored procedure as removal, called here with retention parameters and no
                // threshold.
                return await _storedProcedureCommandHandler.ExecuteWithParameters<bool>("LogServer.DeleteExpiredMessageInstances", parameters, "@DeletePerformed", _storedProcedureCommandHandler.InfiniteTimeout);
            }
            catch (DatabaseException ex)
            {
                _logger.LogError("Failed to update expiration dates. Error: {0}", ex);
                return false;
            }
        }

        private readonly ILog _logger;
        private readonly IStoredProcedureCommandHandler _storedProcedureCommandHandler;
    }
}
