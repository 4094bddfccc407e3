/*
 * Writes, deletes and pages through per-device snapshot records, each an image byte array with a
 * recognition-result string, by calling stored procedures in the LPR schema. Each public method
 * gets a new connection from the injected DatabaseManager, opens it, checks its state, runs one
 * procedure asynchronously and disposes the command and connection through using blocks or the
 * Dispose helper. SqlException, InvalidOperationException, ConfigurationException and
 * DatabaseNotInitializedException are logged as errors through the platform EnvironmentManager and
 * rethrown as DbHandlerException. Apart from the manager reference no state is kept between calls,
 * so the methods need no particular call order.
 */
namespace VideoOS.LPR.Plugin.Configuration.DB.QueryHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Threading.Tasks;

    using VideoOS.LPR.Plugin.DB;
    using VideoOS.LPR.Plugin.DB.Exceptions;

    using Platform = VideoOS.Platform;

    public class SnapshotQueryHandler
    {
        /// <summary>
        /// Source of connections: CreateAsyncConnection is called once per method call, and the
        /// handler holds no connection of its own between calls.
        /// </summary>
        private DatabaseManager _databaseManager;

        public SnapshotQueryHandler(DatabaseManager databaseManager)
        {
            _databaseManager = databaseManager;
        }
        /// <summary>
        /// Stores one snapshot for a device. The three arguments are bound by array index below, so
        /// reordering the parameter array must go together with changing the index assignments.
        /// </summary>
        public async Task WriteSnapshot(Guid lprDeviceId, byte[] imageData, String recognitionResult)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateAsyncConnection())
                {
                    // Open is synchronous even though the command later runs asynchronously; the
                    // state test after it turns a connection left Broken or Closed into a logged
                    // DbHandlerException before any command is built.
                    connection.Open();
                    if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    {
                        string error = "Failed to write snapshot. Sql connection failed to open.";
                        Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.WriteSnapshot", 
                            string.Format(CultureInfo.InvariantCulture,error));
                        throw new DbHandlerException(error);
                    }

                    using (SqlCommand queryExecutor = new SqlCommand("[LPR].[WriteSnapshot]", connection))
                    {
                        queryExecutor.CommandType = CommandType.StoredProcedure;
                        // Parameter types are fixed here rather than inferred from the values;
                        // with no Size set, the provider sizes the VarBinary and NVarChar
                        // parameters from the assigned byte array and string.
                        SqlParameter[] parameters = new SqlParameter[]
                        {
                           new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier),
                           new SqlParameter("@ImageData", SqlDbType.VarBinary),
                           new SqlParameter("@RecognitionResult", SqlDbType.NVarChar)
                        };

                        parameters[0].Value = lprDeviceId;
                        parameters[1].Value = imageData;
                        parameters[2].Value = recognitionResult;

                        queryExecutor.Parameters.AddRange(parameters);

                        // Awaiting inside both using blocks keeps the command and connection alive
                        // until the procedure finishes; they are disposed only after the await
                        // completes.
                        await queryExecutor.ExecuteNonQueryAsync();
                    }
                }
            }
            catch (SqlException exception)
            {
                // Each catch logs the message as an error and passes the original exception as the
                // inner exception, so its type and stack stay available to callers.
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.WriteSnapshot",
                    string.Format(CultureInfo.InvariantCulture, "Failed to write snapshot. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to write snapshot. Sql exception.", exception);
            }
            catch (InvalidOperationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.WriteSnapshot",
                   string.Format(CultureInfo.InvariantCulture, "Failed to write snapshot. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to write snapshot. Invalid operation exception.", exception);
            }
            catch (ConfigurationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.WriteSnapshot",
                   string.Format(CultureInfo.InvariantCulture, "Failed to write snapshot. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to write snapshot. Configration exception.", exception);
            }
            catch (DatabaseNotInitializedException)
            {
                // The DatabaseNotInitializedException itself is not attached to the new exception;
                // only the fixed message describes it.
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.WriteSnapshot",
                   string.Format(CultureInfo.InvariantCulture, "Failed to write snapshot. Database not initialized."));
                throw new DbHandlerException("Failed to write snapshot. Database not initialized.");
            }
        }

        /// <summary>
        /// Removes the snapshots of one device through a single-parameter procedure, following the
        /// same open, state check and wrap sequence as WriteSnapshot.
        /// </summary>
        public async Task DeleteSnapshots(Guid lprDeviceId)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateAsyncConnection())
                {
                    connection.Open();
                    if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    {
                        string error = "Failed to delete snapshots. Sql connection failed to open.";
                        Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.DeleteSnapshots",
                            string.Format(CultureInfo.InvariantCulture, error));
                        throw new DbHandlerException(error);
                    }

                    using (SqlCommand queryExecutor = new SqlCommand("[LPR].[DeleteSnapshots]", connection))
                    {
                        queryExecutor.CommandType = CommandType.StoredProcedure;
                        SqlParameter[] parameters = new SqlParameter[]
                        {
                           new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier),
                        };

                        parameters[0].Value = lprDeviceId;

                        queryExecutor.Parameters.AddRange(parameters);

                        await queryExecutor.ExecuteNonQueryAsync();
                    }
                }
            }
            catch (SqlException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.DeleteSnapshots",
                    string.Format(CultureInfo.InvariantCulture, "Failed to delete snapshots. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to delete snapshots. Sql exception.", exception);
            }
            catch (InvalidOperationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.DeleteSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to delete snapshots. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to delete snapshots. Invalid operation exception.", exception);
            }
            catch (ConfigurationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.DeleteSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to delete snapshots. Exception: {0}", exception.Message));
                throw new DbHandlerException("Failed to delete snapshots. Configration exception.", exception);
            }
            catch (DatabaseNotInitializedException)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.DeleteSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to delete snapshots. Database not initialized."));
                throw new DbHandlerException("Failed to delete snapshots. Database not initialized.");
            }
        }


        public async Task<Tuple<Tuple<byte[], String>[], bool>> ReadSnapshots(Guid lprDeviceId, int startIndex, int count)
        {
            // Declared outside the try so every catch and the finally can reach them; they stay
            // null until assigned, which the Dispose helper tolerates.
            SqlConnection connection = null;
            SqlCommand queryExecutor = null;

            try
            {
                connection = _databaseManager.CreateAsyncConnection();
                connection.Open();
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    string error = "Failed to read snapshots. Sql connection failed to open.";
                    Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                        string.Format(CultureInfo.InvariantCulture, error));
                    // The command has not been created yet, so only the connection is actually
                    // disposed here.
                    Dispose(queryExecutor, connection);
                    throw new DbHandlerException(error);
                }

                queryExecutor = new SqlCommand("[LPR].[ReadSnapshots]", connection);
                queryExecutor.CommandType = CommandType.StoredProcedure;
                SqlParameter[] parameters = new SqlParameter[]
                    {
                        new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier),
                        new SqlParameter("@StartIndex", SqlDbType.Int),
                        new SqlParameter("@Count", SqlDbType.Int),
                        new SqlParameter("@More", SqlDbType.Bit),
                    };

                parameters[0].Value = lprDeviceId;
                parameters[1].Value = startIndex;
                parameters[2].Value = count;
                // @More takes no input value; the procedure fills it on return.
                parameters[3].Direction = ParameterDirection.Output;

                queryExecutor.Parameters.AddRange(parameters);

                try
                {
                    // Rows are collected in a list because their number is known only once the
                    // reader is exhausted, then copied to an array for the result.
                    var result = new List<Tuple<byte[], String>>();

                    using (SqlDataReader reader = await queryExecutor.ExecuteReaderAsync())
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Both columns are cast directly, so a NULL value arrives as
                                // DBNull and raises InvalidCastException, which the catch below
                                // logs and wraps.
                                byte[] imageData = (byte[])reader["ImageData"];
                                String recognitionResult = (String)reader["RecognitionResult"];

                                result.Add(new Tuple<byte[], string>(imageData, recognitionResult));
                            }
                        }
                        catch (Exception exception)
                        {
                            Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                                string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Exception: {0}", exception.Message));
                            throw new DbHandlerException("Failed to delete snapshots. Sql exception.", exception);
                        }
                    }

                    // ADO.NET fills output parameters only after the data reader is closed, so
                    // this read has to stay after the using block; a NULL @More would come back as
                    // DBNull and fail the cast.
                    bool moreBool = (bool)parameters[3].Value;

                    return new Tuple<Tuple<byte[], String>[], bool>(result.ToArray(), moreBool);
                }
                catch (Exception exception)
                {
                    // Every exception from the reader block lands here, including the
                    // DbHandlerException thrown by the inner catch, so it is logged again and
                    // wrapped once more.
                    Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                        string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Exception: {0}", exception.Message));
                    throw new DbHandlerException("Failed to delete snapshots. Sql exception.", exception);
                }
                finally
                {
                    // Runs on both success and failure, releasing the command and connection
                    // before the result or exception leaves the method.
                    Dispose(queryExecutor, connection);
                }
            }
            catch (SqlException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                    string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Exception: {0}", exception.Message));
                // The outer catches dispose again in case the failure happened before the inner
                // try, where no finally covers the objects.
                Dispose(queryExecutor, connection);
                throw new DbHandlerException("Failed to read snapshots. Sql exception.", exception);
            }
            catch (InvalidOperationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Exception: {0}", exception.Message));
                Dispose(queryExecutor, connection);
                throw new DbHandlerException("Failed to read snapshots. Invalid operation exception.", exception);
            }
            catch (ConfigurationException exception)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Exception: {0}", exception.Message));
                Dispose(queryExecutor, connection);
                throw new DbHandlerException("Failed to read snapshots. Configration exception.", exception);
            }
            catch (DatabaseNotInitializedException)
            {
                Platform.EnvironmentManager.Instance.Log(true, "LPR.SnapshotQueryHandler.ReadSnapshots",
                   string.Format(CultureInfo.InvariantCulture, "Failed to read snapshots. Database not initialized."));
                throw new DbHandlerException("Failed to read snapshots. Database not initialized.");
            }
        }

        /// <summary>
        /// Disposes each non-null argument in the order given, so callers can pass objects that
        /// were never created without checking them first.
        /// </summary>
        private static void Dispose(params IDisposable[] disposables)
        {
            foreach (IDisposable disposable in disposables)
            {
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
    }
}
