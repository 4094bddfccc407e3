/*
 * Runs stored procedures that return data. One path reads a scalar count; the other hands an open
 * data reader to an IColumnParser that turns the rows into typed objects. Both paths open a fresh
 * connection for each attempt and retry once on deadlock error 1205. They turn a -2 timeout into
 * SqlQueryTimeoutException and other SQL or invalid-operation errors into DatabaseException after
 * logging. In the finally block they detach the caller's SqlParameter array so a retry can attach
 * it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.Exceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.LogServer.DB
{
    internal class StoredProcedureQueryHandler : IStoredProcedureQueryHandler
    {
        private readonly ILog _logger;
        private readonly ISqlConnectionManager _connectionManager;

        /// <summary>
        /// Both dependencies are required; null throws at construction.
        /// </summary>
        public StoredProcedureQueryHandler(ILog logger, ISqlConnectionManager connectionManager)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
        
            if (connectionManager == null)
            {
                throw new ArgumentNullException("connectionManager");
            }

            _logger = logger;
            _connectionManager = connectionManager;
        }

        public Task<int> QueryInstanceCount(string procedureName, SqlParameter[] sqlParameters)
        {
            // A null timeout leaves the command at SqlClient's default timeout.
            return QueryInstanceCount(procedureName, sqlParameters, null);
        }

        public async Task<int> QueryInstanceCount(string procedureName, SqlParameter[] sqlParameters, int? timeout)
        {
            // Permits one retry, and only after a deadlock.
            var firstTry = true;

            while (true)
            {
                SqlCommand command = null;

                try
                {
                    // Each attempt opens its own connection, which is disposed at the end of the
                    // using block.
                    using (var connection = _connectionManager.GetSqlConnection())
                    {
                        await connection.OpenAsync();

                        command = new SqlCommand(procedureName, connection.Connection) { CommandType = CommandType.StoredProcedure };

                        if (timeout.HasValue)
                        {
                            command.CommandTimeout = timeout.Value;
                        }

                        if (sqlParameters != null && sqlParameters.Count() > 0)
                        {
                            command.Parameters.AddRange(sqlParameters);
                        }

                        // Takes the first column of the first row, which must be an int. A NULL, a
                        // missing row or another type fails the unboxing cast, and those
                        // exceptions are not among the handlers below.
                        return (int)await command.ExecuteScalarAsync();
                    }
                }
                catch (SqlException ex) when (ex.Number == -2)
                {
                    // Timeouts are not retried; the effective timeout is logged for diagnosis.
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with timeout = '{1}' with message: {2}", procedureName, command?.CommandTimeout, ex.Message);
                    throw new SqlQueryTimeoutException($"Timeout executing stored procedure {procedureName}", ex);
                }
                catch (SqlException ex) when (ex.Number == 1205 && firstTry)
                {
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    firstTry = false;
                    // A second deadlock falls through to the general SqlException handler and
                    // becomes a DatabaseException.
                    continue;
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
                finally
                {
                    // Detaching the parameters lets the retry add the same SqlParameter objects to
                    // a new command, since a parameter can belong to only one collection.
                    command?.Parameters.Clear();
                    command?.Dispose();
                }
            }
        }

        public Task<IEnumerable<T>> QueryWithParameters<T>(string procedureName, SqlParameter[] sqlParameters,
            IColumnParser<T> columnParser)
        {
            // A null timeout keeps SqlClient's default timeout.
            return QueryWithParameters<T>(procedureName, sqlParameters, columnParser, null);
        }

        public async Task<IEnumerable<T>> QueryWithParameters<T>(string procedureName, SqlParameter[] sqlParameters,
            IColumnParser<T> columnParser, int? timeout)
        {
            // Permits one retry, and only after a deadlock.
            var firstTry = true;

            while (true)
            {
                SqlCommand command = null;
                try
                {
                    using (var connection = _connectionManager.GetSqlConnection())
                    {
                        await connection.OpenAsync();

                        command = new SqlCommand(procedureName, connection.Connection) { CommandType = CommandType.StoredProcedure };

                        if (timeout.HasValue)
                        {
                            command.CommandTimeout = timeout.Value;
                        }

                        if (sqlParameters != null && sqlParameters.Count() > 0)
                        {
                            command.Parameters.AddRange(sqlParameters);
                        }

                        // The parser must read every row it needs before returning, because the
                        // reader and then the connection are disposed as soon as ExtractAsync
                        // completes.
                        using (SqlDataReader reader = await command.ExecuteReaderAsync())
                        {
                            var wrapper = new SqlDataReaderWrapper(reader);
                            return await columnParser.ExtractAsync(wrapper);
                        }
                    }
                }
                catch (SqlException ex) when (ex.Number == -2)
                {
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with timeout = '{1}' with message: {2}", procedureName, command?.CommandTimeout, ex.Message);
                    throw new SqlQueryTimeoutException($"Timeout executing stored procedure {procedureName}", ex);
                }
                catch (SqlException ex) when (ex.Number == 1205 && firstTry)
                {
                    _logger.LogWarning("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    firstTry = false;
                    continue;
                }
                catch (SqlException ex) when (ex.Number == 2812)
                {
                    // Error 2812, stored procedure not found, passes through as a raw SqlException
                    // without logging or wrapping in DatabaseException.
                    throw ex;
                }
                catch (SqlException ex)
                {
                    // The SQL error number is logged here, unlike the scalar path.
                    _logger.LogError("Failed to execute stored procedure '{0}' with message: {1} - {2}", procedureName, ex.Number, ex.Message);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to execute stored procedure '{0}'.", procedureName), ex);
                }
                catch (InvalidOperationException ex)
                {
                    _logger.LogError("Failed to execute stored procedure '{0}' with message: {1}", procedureName, ex.Message);
                    throw new DatabaseException(string.Format(CultureInfo.InvariantCulture, "Failed to execute stored procedure '{0}'.", procedureName), ex);
                }
                finally
                {
                    // Runs after success, on failure and before each retry.
                    command?.Parameters.Clear();
                    command?.Dispose();
                }
            }
        }
    }
}
