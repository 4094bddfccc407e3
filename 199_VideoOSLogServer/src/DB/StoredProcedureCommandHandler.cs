/*
 * Runs a stored procedure that returns no rows, optionally reading one output parameter
 * afterwards. All public overloads funnel into ExecuteAndGetSQlParameters. That method opens a
 * fresh connection for each attempt, retries once after a deadlock, and turns SQL and client
 * errors into SqlQueryTimeoutException or DatabaseException after logging them. The caller's
 * SqlParameter array is attached to each attempt's command and detached again in the finally
 * block, so the same array can be reused on retry.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Exceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.DB
{
    internal class StoredProcedureCommandHandler : IStoredProcedureCommandHandler
    {
        private readonly ILog _logger;
        private readonly ISqlConnectionManager _connectionManager;
        /// <summary>
        /// For SqlCommand.CommandTimeout, zero means no time limit.
        /// </summary>
        public int InfiniteTimeout => 0;

        public StoredProcedureCommandHandler(ILog logger, ISqlConnectionManager connectionManager)
        {
            // Both dependencies are required; null throws at construction.
            _logger = logger ?? throw new ArgumentNullException("logger");
            _connectionManager = connectionManager ?? throw new ArgumentNullException("connectionManager");
        }

        public async Task ExecuteWithParameters(string procedureName, SqlParameter[] sqlParameters)
        {
            await ExecuteWithParameters(procedureName, sqlParameters, null);
        }

        public async Task ExecuteWithParameters(string procedureName, SqlParameter[] sqlParameters, int? commandTimeout)
        {
            // A null return parameter name means no output value is read; the null result is
            // discarded.
            await ExecuteAndGetSQlParameters(procedureName, sqlParameters, null, commandTimeout);
        }

        public async Task<T> ExecuteWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, string returnParamName)
        {
            return await ExecuteWithParameters<T>(procedureName, sqlParameters, returnParamName, null);
        }

        public async Task<T> ExecuteWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, string returnParamName, int? commandTimeout)
        {
            // An empty name also throws ArgumentNullException, not only null.
            if (string.IsNullOrEmpty(returnParamName))
            {
                throw new ArgumentNullException("returnParamName");
            }

            // The unboxing cast to T runs after the private method returns, so its handlers do not
            // wrap a cast failure here. A null or DBNull output value fails for value types.
            return (T)await ExecuteAndGetSQlParameters(procedureName, sqlParameters, returnParamName, commandTimeout);
        }

        #region Private methods
        private async Task<object> ExecuteAndGetSQlParameters(string procedureName, SqlParameter[] sqlParameters, string returnParamName, int? commandTimeout)
        {
            // Allows exactly one retry, and only for SQL Server error 1205, a deadlock victim.
            var firstTry = true;

            while (true)
            {
                SqlCommand command = null;

                try
                {
                    // Each attempt gets its own connection, disposed when the using block ends,
                    // including when the loop continues after a deadlock.
                    using (var connection = _connectionManager.GetSqlConnection())
                    {
                        await connection.OpenAsync();

                        command = new SqlCommand(procedureName, connection.Connection) { CommandType = CommandType.StoredProcedure };

                        // Without a value, the command keeps SqlClient's default timeout.
                        if (commandTimeout.HasValue)
                        {
                            command.CommandTimeout = commandTimeout.Value;
                        }

                        if (sqlParameters != null && sqlParameters.Count() > 0)
                        {
                            // A SqlParameter can belong to only one parameter collection at a
                            // time. The finally block clears this collection so a retry can add
                            // the same objects to its new command.
                            command.Parameters.AddRange(sqlParameters);
                        }

                        await command.ExecuteNonQueryAsync();

                        // The output value is read only after execution completes. An unknown name
                        // makes the indexer throw IndexOutOfRangeException, which is handled
                        // below.
                        return returnParamName != null ? command.Parameters[returnParamName]?.Value : null;
                    }
                }
                catch (SqlException ex) when (ex.Number == -2)
                {
                    // Error -2 is the SqlClient client-side timeout. It is logged with the
                    // effective timeout and rethrown without a retry.
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with timeout = '{1}' with message: {2}", procedureName, command?.CommandTimeout, ex.Message);
                    throw new SqlQueryTimeoutException($"Timeout executing stored procedure {procedureName}", ex);
                }
                catch (SqlException ex) when (ex.Number == 1205 && firstTry)
                {
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    firstTry = false;
                    // Loops back for a second attempt; a second deadlock no longer matches this
                    // filter and reaches the general SqlException handler.
                    continue;
                }
                catch (SqlException ex) when (ex.Message.Contains("Cannot insert the value NULL into column 'MessageInstanceId'") || ex.Message.Contains("Cannot insert the value NULL into column 'MessageTypeId'"))
                {
                    // Matched on SQL Server's message text when an insert hits a NULL message type
                    // or instance id. Reports the legacy message type id when that parameter was
                    // passed.
                    if (command.Parameters.Contains("LegacyMessageTypeId"))
                    {
                        var messageTypeId = command.Parameters["LegacyMessageTypeId"]?.Value;
                        _logger.LogWarning("Failed to log a message type '{0}' that hasn't been registered.", messageTypeId);
                    }
                    else
                    {
                        _logger.LogWarning("Failed to log a message that hasn't been registered.");
                    }
                    _logger.LogDebug("Command parameters for stored procedure : " + procedureName);
                    foreach (SqlParameter par in command.Parameters)
                    {
                        // Values of the User, UserLocation and RuleName parameters are left out of
                        // the debug dump.
                        if (par.ParameterName != "User" && par.ParameterName != "UserLocation" && par.ParameterName != "RuleName")
                        {
                            _logger.LogDebug($"       Parameter : {par.ParameterName} - {par.Value}");
                        }
                    }

                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to execute stored procedure '{0}'.", procedureName), ex);
                }
                catch (SqlException ex)
                {
                    _logger.LogError("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to execute stored procedure '{0}'.", procedureName), ex);
                }
                catch (InvalidOperationException ex)
                {
                    _logger.LogError("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to execute stored procedure '{0}'.", procedureName), ex);
                }
                catch (IndexOutOfRangeException ex)
                {
                    _logger.LogError("Failed to get return parameter '{0}' from stored procedure '{1}'", returnParamName, procedureName);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to get return parameter '{0}'.", returnParamName), ex);
                }
                catch (InvalidCastException ex)
                {
                    _logger.LogError("Failed to cast return parameter '{0}' from stored procedure '{1}'", returnParamName, procedureName);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to cast return parameter '{0}'.", returnParamName), ex);
                }
                finally
                {
                    // Runs on success, on error and before every retry, detaching the caller's
                    // parameters from this command.
                    command?.Parameters.Clear();
                    command?.Dispose();
                }
            }
        }
        #endregion
    }
}
