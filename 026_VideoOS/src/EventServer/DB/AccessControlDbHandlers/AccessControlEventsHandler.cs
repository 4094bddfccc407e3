/*
 * Runs access control event searches against the central database and hands the results back as
 * tasks. Read and ReadPage turn a SearchFilter, the caller's SIDs and role ids into the same six
 * stored procedure parameters, differing only in row count and start offset, and pass them to
 * ExecuteRead. ReadCount runs the matching count procedure with the first three of those values.
 * Event reads finish in a continuation that deserializes each row's Data column, while ReadCount
 * awaits its reader directly. Database and read failures are logged and surfaced as
 * AlarmServiceFaultException, and connection, command and reader are released through the
 * null-tolerant Dispose helper on every path.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading.Tasks;

using VideoOS.EventServer.Utils;
using VideoOS.EventServer.DB.Utils;

using VideoOS.Platform.Data;

using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.DB.Search;

using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.WebService.AccessControl;

namespace VideoOS.EventServer.DB.AccessControlDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Handles the access control event queries to the database.
    /// </summary>
    public static class AccessControlEventsHandler
    {
        /// <summary>
        /// Reads access control events from the database.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="sids">These are the Sids that has access to the cameras and other devices on the system.</param>
        /// <returns>The access control event lines and the search id.</returns>
        internal static System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>> Read(
            SearchFilter filter,
            string[] sids,
            Guid[] roleIds)
        {
            // Values are filled by index below, so this order fixes the mapping: filter text, SID
            // XML, role id XML, sort order, row count, start offset. Count and From are passed as
            // text.
            var alarmSqlParams = new[]
                {
                    new SqlParameter("@Filter", SqlDbType.NVarChar, -1),
                    new SqlParameter("@SIds", SqlDbType.Xml),
                    new SqlParameter("@RoleIds", SqlDbType.Xml),
                    new SqlParameter("@Order", SqlDbType.VarChar, -1),
                    new SqlParameter("@Count", SqlDbType.VarChar, 110),
                    new SqlParameter("@From", SqlDbType.VarChar, 110)
                };
            alarmSqlParams[0].Value = filter.ConvertFilter();
            alarmSqlParams[1].Value = sids.SidsToXml();
            alarmSqlParams[2].Value = roleIds.IdsToXml();
            alarmSqlParams[3].Value = filter.ConvertOrder();
            // Read always asks for ReceiveCount rows from the start; for example, ReceiveCount 200
            // sends Count "200" and From 0.
            alarmSqlParams[4].Value = filter.ReceiveCount.ToString(CultureInfo.InvariantCulture);
            alarmSqlParams[5].Value = 0;

            // The filter's search id is not sent to the database; it is returned unchanged beside
            // the rows.
            return ExecuteRead(alarmSqlParams, filter.SearchId);
        }

        /// <summary>
        /// Gets page of events by doing a read using the specified filters.
        /// Can also include a search string.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="sids">Sids to use when reading events.</param>
        /// <returns>A page of events.</returns>
        internal static System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>> ReadPage(
            SearchFilter filter,
            string[] sids,
            Guid[] roleIds)
        {
            var alarmSqlParams = new[]
                {
                    new SqlParameter("@Filter", SqlDbType.NVarChar, -1),
                    new SqlParameter("@SIds", SqlDbType.Xml),
                    new SqlParameter("@RoleIds", SqlDbType.Xml),
                    new SqlParameter("@Order", SqlDbType.VarChar, -1),
                    new SqlParameter("@Count", SqlDbType.VarChar, 110),
                    new SqlParameter("@From", SqlDbType.VarChar, 110)
                };
            alarmSqlParams[0].Value = filter.ConvertFilter();
            alarmSqlParams[1].Value = sids.SidsToXml();
            alarmSqlParams[2].Value = roleIds.IdsToXml();
            alarmSqlParams[3].Value = filter.ConvertOrder();
            // Paging turns the page number into a row offset: with Page 3 and PageSize 25, Count
            // is "25" and From is "75".
            alarmSqlParams[4].Value = filter.PageSize.ToString(CultureInfo.InvariantCulture);
            alarmSqlParams[5].Value = (filter.Page * filter.PageSize).ToString(CultureInfo.InvariantCulture);

            return ExecuteRead(alarmSqlParams, filter.SearchId);
        }

        /// <summary>
        /// Executes the read.
        /// </summary>
        /// <param name="sqlParams">The SQL params.</param>
        /// <param name="searchId">Search id.</param>
        /// <returns>The access control event lines and the search id.</returns>
        private static System.Threading.Tasks.Task<Tuple<AccessControlEventLine[], Guid>> ExecuteRead(
            SqlParameter[] sqlParams,
            Guid searchId)
        {
            // Declared outside the try so the catch blocks can dispose whatever was created before
            // a failure; Dispose skips the ones still null.
            SqlConnection connection = null;
            SqlCommand cmd = null;
            try
            {
                // A Broken or Closed connection skips the query and ends at the connection fault
                // below.
                connection = DBConnectionManager.OpenConnectionAsync();
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // CommandTimeout is 180 seconds instead of the SqlCommand default of 30. The
                    // command and connection stay open after this method returns, because the
                    // continuation below disposes them.
                    cmd = new SqlCommand("[Central].[Event_GetManyAccessControl]", connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = 180 };
                    cmd.Parameters.AddRange(sqlParams);
                    // FromAsync calls BeginExecuteReader at once and completes the task through
                    // EndExecuteReader. Errors raised while starting the query are thrown here
                    // into the catch blocks below; later errors fault readTask.
                    var readTask = Task<SqlDataReader>.Factory.FromAsync(cmd.BeginExecuteReader, cmd.EndExecuteReader, null);

                    // From here on the continuation owns reader, command and connection and
                    // disposes them on both outcomes; its result or exception becomes the result
                    // or fault of the task returned to Read and ReadPage.
                    return readTask.ContinueWith(t =>
                    {
                        if (!t.IsFaulted)
                        {
                            SqlDataReader dataReader = null;
                            try
                            {
                                dataReader = t.Result;
                                var resultList = new List<AccessControlEventLine>();
                                // One event line per row whose Data column deserializes.
                                while (dataReader.Read())
                                {
                                    try
                                    {
                                        string accessControlEventDataSerialized = null;
                                        AccessControlEvent accessControlEvent = null;
                                        // Names default to empty strings, so a null SystemName or
                                        // CredentialHolderName column gives an empty name in the
                                        // event line, not null.
                                        string systemName = "";
                                        string accessControlCredentialHolderName = "";
                                        if (!dataReader.IsDBNull(dataReader.GetOrdinal("Data")))
                                        {
                                            accessControlEventDataSerialized = dataReader.GetString(dataReader.GetOrdinal("Data"));
                                        }
                                        if (accessControlEventDataSerialized != null)
                                        {
                                            try
                                            {
                                                accessControlEvent = EventSerializer.Deserialize<AccessControlEvent>(accessControlEventDataSerialized);
                                            }
                                            catch (System.Runtime.Serialization.SerializationException ex)
                                            {
                                                Log.Error(
                                                    "AccessControlEventHandler",
                                                    "Failed to deserialize event from database. Exception: " + ex.Message);

                                                // Thrown with the Serialization fault type, but the
                                                // catch around this row and the one around the loop
                                                // each wrap it again with DbRead, so callers receive
                                                // a DbRead fault.
                                                throw new AlarmServiceFaultException(
                                                    "Reading event failed",
                                                    AlarmFaultType.Serialization);
                                            }
                                        }
                                        if (!dataReader.IsDBNull(dataReader.GetOrdinal("SystemName")))
                                        {
                                            systemName = dataReader.GetString(dataReader.GetOrdinal("SystemName"));
                                        }
                                        if (!dataReader.IsDBNull(dataReader.GetOrdinal("CredentialHolderName")))
                                        {
                                            accessControlCredentialHolderName = dataReader.GetString(dataReader.GetOrdinal("CredentialHolderName"));
                                        }

                                        // A row with null Data leaves the event null and is
                                        // dropped here, so the returned array can be shorter than
                                        // the number of rows read.
                                        if (accessControlEvent != null)
                                        {
                                            resultList.Add(new AccessControlEventLine(accessControlEvent, systemName, accessControlCredentialHolderName));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(
                                            "AccessControlEventHandler",
                                            "Reading event line from database failed. Exception: " + ex.Message);

                                        throw new AlarmServiceFaultException(
                                            "Reading event line failed. Exception: " + ex.Message,
                                            AlarmFaultType.DbRead);
                                    }
                                }
                                // The array is built while the reader is still open; the finally
                                // below then releases everything.
                                return new Tuple<AccessControlEventLine[], Guid>(resultList.ToArray(), searchId);
                            }
                            catch (Exception ex)
                            {
                                Log.Error(
                                    "AccessControlEventHandler",
                                    "Reading event line from database failed. Exception: " + ex.Message);
                                throw new AlarmServiceFaultException(
                                    "Reading event line failed. Exception: " + ex.Message,
                                    AlarmFaultType.DbRead);
                            }
                            finally
                            {
                                // The reader is disposed before the command and connection it
                                // depends on.
                                Dispose(dataReader, connection, cmd);
                            }
                        }
                        // If we are here it's an exception

                        t.Exception.Handle(x => true);

                        // On the faulted path there is no reader to release, so only the
                        // connection and command are disposed before the fault is logged and
                        // rethrown.
                        Dispose(connection, cmd);

                        // The inner exception carries the error raised while running or completing
                        // the query, such as a SqlException from EndExecuteReader.
                        Log.Error(
                            "AccessControlEventHandler",
                            "Reading event line from database failed. Exception: " + t.Exception.InnerException.Message, t.Exception.InnerException);

                        // Throwing inside the continuation faults the task returned to the caller
                        // instead of throwing to it directly.
                        throw new AlarmServiceFaultException(
                            "Reading event line failed. Exception: " + t.Exception.Message,
                            AlarmFaultType.DbRead);
                    });
                }
                // Because ExecuteRead is not async, this throw and those in the catch blocks below
                // reach callers of Read and ReadPage as exceptions thrown directly, not as faulted
                // tasks.
                Dispose(connection);

                throw new AlarmServiceFaultException(
                    "Database connection fault",
                    AlarmFaultType.DbConnection);
            }
            catch (SqlException exception)
            {
                // Catches failures before the continuation is attached, such as opening the
                // connection or starting the query; cmd may still be null, which Dispose
                // tolerates.
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. SqlException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. SqlException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. InvalidOperationException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. InvalidOperationException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. ConfigurationException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. ConfigurationException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
        }

        /// <summary>
        /// Reads count of filtered access control events from the database.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="sids">The sids.</param>
        /// <returns>
        /// The count.
        /// </returns>
        internal static async System.Threading.Tasks.Task<Tuple<int, Guid>> ReadCount(
            SearchFilter filter,
            string[] sids,
            Guid[] roleIds)
        {
            // ReadCount is async, so every exception it throws, including the connection fault
            // below, reaches the caller as a faulted task.
            SqlConnection connection = null;
            SqlCommand cmd = null;
            try
            {
                connection = DBConnectionManager.OpenConnectionAsync();
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // Uses the same 180-second timeout as the event read.
                    cmd = new SqlCommand("[Central].[Event_GetManyAccessControl_Count]", connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = 180 };
                    // Only filter, SIDs and role ids are sent; no order, count or offset applies
                    // to a count.
                    var parameters = new[]
                        {
                            new SqlParameter("@filter", SqlDbType.NVarChar, -1),
                            new SqlParameter("@sids", SqlDbType.Xml),
                            new SqlParameter("@roleIds", SqlDbType.Xml)
                        };
                    parameters[0].Value = filter.ConvertFilter();
                    parameters[1].Value = sids.SidsToXml();
                    parameters[2].Value = roleIds.IdsToXml();
                    cmd.Parameters.AddRange(parameters);
                    var readTask = Task<SqlDataReader>.Factory.FromAsync(cmd.BeginExecuteReader, cmd.EndExecuteReader, null);

                    try
                    {
                        // Errors raised while running the query surface here and are wrapped by
                        // the catch further down.
                        SqlDataReader dataReader = await readTask;
                        try
                        {
                            var resultList = new List<AccessControlEventLine>();
                            // The first row with a non-null Count gives the result. Rows with a
                            // null Count are passed over, and if none has a value the read ends
                            // with the No result fault.
                            while (dataReader.Read())
                            {
                                try
                                {
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("Count")))
                                    {
                                        // Returning from inside the try still runs both finally
                                        // blocks, which dispose the reader and then the command
                                        // and connection.
                                        return new Tuple<int, Guid>(dataReader.GetInt32(dataReader.GetOrdinal("Count")), filter.SearchId);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error(
                                        "AccessControlEventHandler",
                                        "Reading event line from database failed. Exception: " + ex.Message);

                                    throw new AlarmServiceFaultException(
                                        "Reading event line failed. Exception: " + ex.Message,
                                        AlarmFaultType.DbRead);
                                }
                            }
                            // This fault is caught just below and then wrapped once more by the
                            // outer catch, so its message reaches the caller nested twice.
                            throw new AlarmServiceFaultException("Reading event line failed. No result", AlarmFaultType.DbRead);
                        }
                        catch (Exception readException)
                        {
                            Log.Error(
                                "AccessControlEventHandler",
                                "Reading event line from database failed. Exception: " + readException.Message);

                            throw new AlarmServiceFaultException(
                                "Reading event line failed. Exception: " + readException.Message,
                                AlarmFaultType.DbRead);
                        }
                        finally
                        {
                            // The reader is released before the command and connection are
                            // disposed in the outer finally.
                            Dispose(dataReader);
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(
                            "AccessControlEventHandler",
                            "Reading event line from database failed. Exception: " + exception.Message, exception);

                        throw new AlarmServiceFaultException(
                            "Reading event line failed. Exception: " + exception.Message,
                            AlarmFaultType.DbRead);
                    }
                    finally
                    {
                        // Releases the command and connection on success and on failure alike.
                        Dispose(cmd, connection);
                    }
                }
                // Reached when the connection came back Broken or Closed; only the connection
                // exists at this point.
                Dispose(connection);
                throw new AlarmServiceFaultException(
                    "Database connection fault",
                    AlarmFaultType.DbConnection);
            }
            catch (SqlException exception)
            {
                // Only failures before the inner try reach these catches, such as opening the
                // connection or starting the query, because the inner catch turns everything later
                // into AlarmServiceFaultException.
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. SqlException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. SqlException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. InvalidOperationException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. InvalidOperationException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    "AccessControlEventHandler",
                    "Reading event line from database failed. ConfigurationException: " + exception.Message);
                Dispose(cmd, connection);

                throw new AlarmServiceFaultException(
                    "Reading event line failed. ConfigurationException: " + exception.Message,
                    AlarmFaultType.DbRead);
            }
        }

        /// <summary>
        /// Disposes all items given as arguments.
        /// </summary>
        /// <param name="disposables">The items to dispose.</param>
        private static void Dispose(params IDisposable[] disposables)
        {
            // Null entries are skipped, so callers can pass variables that were never assigned;
            // items are disposed in argument order.
            foreach (var d in disposables)
            {
                if (d != null)
                {
                    d.Dispose();
                }
            }
        }
    }
}
