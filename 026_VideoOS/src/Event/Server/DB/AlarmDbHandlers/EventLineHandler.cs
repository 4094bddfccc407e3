/*
 * Reads events from the database through stored procedures and maps each result row onto an
 * EventLine. Both Read overloads call Event_GetMany: one takes an EventFilter with an explicit
 * count and offset and runs synchronously, the other takes a SearchFilter and returns a task whose
 * continuation reads the rows and disposes the reader, command and connection. ReadCount calls
 * Event_GetMany_Count with filter text built from a SearchGroup and returns a single number. All
 * three send the caller's sids and role ids as XML parameters. Read and count failures are logged
 * and rethrown as AlarmServiceFaultException, whose AlarmFaultType separates connection faults
 * from read faults.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using VideoOS.Event.Server.DB.Search;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;

using VideoOS.EventServer.DB.Utils;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// The class has no fields, so each call gets its own connection and calls share no state.
    /// </summary>
    internal static class EventLineHandler
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static EventLine[] Read(EventFilter filter, string[] sids, Guid[] roleIds, int count, int from)
        {
            // The arguments are checked before any connection is requested, so a null argument
            // fails without touching the database.
            if (filter == null)
                throw new ArgumentNullException("filter");
            if (sids == null)
                throw new ArgumentNullException("sids");
            if (roleIds == null)
                throw new ArgumentNullException("roleIds");

            List<EventLine> lines = new List<EventLine>();
            // The using block disposes the connection on every exit, including the fault
            // exceptions thrown further down.
            using (var connection = DBConnectionManager.OpenConnection())
            {
                // A Broken or Closed connection is reported as a DbConnection fault and the
                // command is never built; any other state goes ahead.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand cmd = new SqlCommand("[Central].[Event_GetMany]", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // 180 seconds replaces the SqlCommand default of 30; all three methods
                        // here use the same value.
                        cmd.CommandTimeout = 180; // 3 minutes

                        // Values are assigned by index below, so the order here must stay Filter,
                        // SIds, RoleIds, Order, Count, From; a size of -1 makes the NVarChar
                        // parameter unlimited in length.
                        SqlParameter[] paramArray = 
                        {
                            new SqlParameter("@Filter", SqlDbType.NVarChar, -1),
                            new SqlParameter("@SIds", SqlDbType.Xml),
                            new SqlParameter("@RoleIds", SqlDbType.Xml),
                            new SqlParameter("@Order", SqlDbType.NVarChar, -1),
                            new SqlParameter("@Count", SqlDbType.NVarChar, 10),
                            new SqlParameter("@From", SqlDbType.NVarChar, 10)
                        };

                        paramArray[0].Value = filter.ConvertFilter();
                        paramArray[1].Value = sids.SidsToXml();
                        paramArray[2].Value = roleIds.IdsToXml();
                        paramArray[3].Value = filter.ConvertOrder();
                        // The invariant culture makes the number text independent of the server's
                        // regional settings.
                        paramArray[4].Value = count.ToString(CultureInfo.InvariantCulture);
                        paramArray[5].Value = from.ToString(CultureInfo.InvariantCulture);

                        cmd.Parameters.AddRange(paramArray);

                        // This try covers both running the procedure and reading its rows, so a
                        // failure at either point reaches the catch below.
                        try
                        {
                            using (SqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    try
                                    {
                                        EventLine line = new EventLine();

                                        // Each column is looked up by name and read only when it
                                        // is not NULL, so a NULL leaves that EventLine property at
                                        // its default; a column the result lacks makes GetOrdinal
                                        // throw, and the per-row catch turns that into a fault.
                                        if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                        {
                                            // Only the low 32 bits of the 64-bit Id are kept and
                                            // reinterpreted as int: an Id of 4294967297
                                            // (0x100000001) becomes 1, and 4294967295 (0xFFFFFFFF)
                                            // becomes -1.
                                            line.LocalId = (int)(reader.GetInt64(reader.GetOrdinal("Id")) & 0x00000000FFFFFFFF);
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("UniqueId")))
                                        {
                                            line.Id = reader.GetGuid(reader.GetOrdinal("UniqueId"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                        {
                                            line.Name = reader.GetString(reader.GetOrdinal("Name"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                        {
                                            // SpecifyKind marks the value as UTC without changing
                                            // its ticks, so later local-time conversion or
                                            // serialization treats it as UTC rather than as
                                            // unspecified.
                                            DateTime date = reader.GetDateTime(reader.GetOrdinal("UtcCreated"));
                                            line.Timestamp = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                        {
                                            line.Type = reader.GetString(reader.GetOrdinal("Type"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                                        {
                                            line.Message = reader.GetString(reader.GetOrdinal("Message"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                                        {
                                            line.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                                        {
                                            line.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                        {
                                            // The ObjectId column fills SourceId; the property and
                                            // the column use different names.
                                            line.SourceId = reader.GetGuid(reader.GetOrdinal("ObjectId"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                                        {
                                            line.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                                        {
                                            line.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                                        {
                                            line.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                                        {
                                            line.CameraId = reader.GetGuid(reader.GetOrdinal("CameraId"));
                                        }
                                        if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                                        {
                                            line.MessageId = reader.GetGuid(reader.GetOrdinal("MessageId"));
                                        }
                                        // The line is added only after every column has been read,
                                        // so a row that fails partway through never reaches the
                                        // result.
                                        lines.Add(line);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure on any row aborts the whole call with a Read
                                        // fault type, and the rows already read are discarded.
                                        Log.Error("EventLineHandler", "Reading event line from database failed. Exception: " + ex.Message);
                                        throw new AlarmServiceFaultException("Reading event line failed", AlarmFaultType.Read);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The fault from the per-row catch is rethrown unchanged so its Read
                            // type survives; anything else, such as a SqlException from
                            // ExecuteReader or reader.Read, becomes a DbRead fault.
                            if (ex is AlarmServiceFaultException)
                            {
                                throw;
                            }
                            else
                            {
                                Log.Error("EventLineHandler", "Reading event line from database failed. Exception: " + ex.Message);
                                throw new AlarmServiceFaultException("Reading event line failed", AlarmFaultType.DbRead);
                            }
                        }
                    }
                }
                else
                {
                    // This throw is outside the try, so its DbConnection type reaches the caller
                    // unchanged.
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }

            // When no rows come back, this is an empty array rather than null.
            return lines.ToArray();
        }

        /// <summary>
        /// Asynchronously counts the events that match searchGroup. The command and connection are
        /// declared outside the try and disposed by hand, so every catch below can release whatever
        /// was created before the failure.
        /// </summary>
        public static async Task<int> ReadCount(SearchGroup searchGroup, string[] sids, Guid[] roleIds)
        {
            SqlConnection connection = null;
            SqlCommand cmd = null;
            try
            {
                // The connection is used as returned, without awaiting, before its state is
                // checked.
                connection = DBConnectionManager.OpenConnectionAsync();
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    cmd = new SqlCommand("[Central].[Event_GetMany_Count]", connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 180; // 3 minutes

                    // These lower-case parameter names belong to the count procedure; values go in
                    // by index in the order filter, sids, roleIds.
                    SqlParameter[] paramArray = 
                    {
                        new SqlParameter("@filter", SqlDbType.NVarChar, -1),
                        new SqlParameter("@sids", SqlDbType.Xml),
                        new SqlParameter("@roleIds", SqlDbType.Xml)
                    };
                    StringBuilder queryBuilder = new StringBuilder();
                    // SearchGroup appends its filter text into the builder, and the finished text
                    // becomes the @filter value.
                    searchGroup.SearchString(queryBuilder);
                    paramArray[0].Value = queryBuilder.ToString();
                    paramArray[1].Value = sids.SidsToXml();
                    paramArray[2].Value = roleIds.IdsToXml();

                    cmd.Parameters.AddRange(paramArray);

                    try
                    {
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            try
                            {
                                List<EventLine> lines = new List<EventLine>();
                                // The count comes from the first row whose Count is not NULL, and
                                // rows with a NULL Count are skipped. The return still runs the
                                // finally below, so the command and connection are disposed on
                                // success too.
                                while (await reader.ReadAsync())
                                {
                                    try
                                    {
                                        if (!reader.IsDBNull(reader.GetOrdinal("Count")))
                                        {
                                            return reader.GetInt32(reader.GetOrdinal("Count"));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("EventHandler", "Reading event count from database failed. Exception: " + ex.Message);
                                        throw new AlarmServiceFaultException("Reading event count failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                                    }
                                }
                                // When no row gives a count, this exception is caught and wrapped
                                // by the catch just below and then again by the enclosing catch,
                                // so its text ends up behind repeated prefixes in the final
                                // message.
                                throw new AlarmServiceFaultException("Reading event count failed. No result", AlarmFaultType.DbRead);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("EventHandler", "Reading event count from database failed. Exception: " + ex.Message);
                                throw new AlarmServiceFaultException("Reading event count failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception from execution or reading, including
                        // AlarmServiceFaultExceptions already thrown inside, is logged with the
                        // exception object and rethrown as a DbRead fault.
                        Log.Error("EventHandler", "Reading event count from database failed. Exception: " + ex.Message, ex);
                        throw new AlarmServiceFaultException("Reading event count failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                    }
                    finally
                    {
                        // The finally runs on both the return and the throw paths, so each command
                        // and connection created inside the state check is released here.
                        cmd.Dispose();
                        connection.Dispose();
                    }
                }
                // Reached only when the connection was Broken or Closed, because every path inside
                // the state check either returns or throws.
                connection.Dispose();
                throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
            }
            catch (SqlException ex)
            {
                Log.Error("EventHandler", "Reading event count from database failed. SqlException: " + ex.Message);
                if (cmd != null)
                    cmd.Dispose();
                if (connection != null)
                    connection.Dispose();
                throw new AlarmServiceFaultException("Reading event count failed. SqlException: " + ex.Message, AlarmFaultType.DbRead);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error("EventHandler", "Reading event count from database failed. InvalidOperationException: " + ex.Message);
                if (cmd != null)
                    cmd.Dispose();
                if (connection != null)
                    connection.Dispose();
                throw new AlarmServiceFaultException("Reading event count failed. InvalidOperationException: " + ex.Message, AlarmFaultType.DbRead);
            }
            catch (ConfigurationException ex)
            {
                Log.Error("EventHandler", "Reading event count from database failed. ConfigurationException: " + ex.Message);
                if (cmd != null)
                    cmd.Dispose();
                if (connection != null)
                    connection.Dispose();
                throw new AlarmServiceFaultException("Reading event count failed. ConfigurationException: " + ex.Message, AlarmFaultType.DbRead);
            }
        }

        /// <summary>
        /// Returns a task instead of awaiting. The connection and command setup runs synchronously
        /// on the caller's thread, and the rows are read in a continuation that owns disposal of
        /// the reader, command and connection.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static Task<Tuple<EventLine[], Guid, bool>> Read(SearchFilter filter, string[] sids, Guid[] roleIds)
        {
            try
            {
                // The connection is not in a using block because it must outlive this method; the
                // continuation disposes it on both the success and the fault paths.
                SqlConnection connection = DBConnectionManager.OpenConnectionAsync();
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand cmd = new SqlCommand("[Central].[Event_GetMany]", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180; // 3 minutes

                        // The values below are assigned by index, so this order must match the
                        // assignments.
                        SqlParameter[] paramArray = 
                        {
                            new SqlParameter("@Filter", SqlDbType.NVarChar, -1),
                            new SqlParameter("@SIds", SqlDbType.Xml),
                            new SqlParameter("@RoleIds", SqlDbType.Xml),
                            new SqlParameter("@Order", SqlDbType.VarChar, -1),
                            new SqlParameter("@Count", SqlDbType.VarChar, 110),
                            new SqlParameter("@From", SqlDbType.VarChar, 110)
                        };

                        paramArray[0].Value = filter.ConvertFilter();
                        paramArray[1].Value = sids.SidsToXml();
                        paramArray[2].Value = roleIds.IdsToXml();
                        paramArray[3].Value = filter.ConvertOrder();
                        // With TruePaging, Count is the page size and From is PageSize*Page:
                        // PageSize 50 and Page 2 send "50" and "100", and Page 0 starts at 0.
                        // Without it, ReceiveCount rows are requested from offset 0.
                        if (filter.TruePaging)
                        {
                            paramArray[4].Value = filter.PageSize.ToString(CultureInfo.InvariantCulture);
                            paramArray[5].Value = (filter.PageSize*filter.Page).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            paramArray[4].Value = filter.ReceiveCount.ToString(CultureInfo.InvariantCulture);
                            paramArray[5].Value = 0;
                        }

                        cmd.Parameters.AddRange(paramArray);
                        // FromAsync turns the BeginExecuteReader/EndExecuteReader pair into a task
                        // that completes when the command has executed; the rows are then read
                        // synchronously inside the continuation.
                        Task<SqlDataReader> reader = Task<SqlDataReader>.Factory.FromAsync(cmd.BeginExecuteReader, cmd.EndExecuteReader, null);
                        // Callers receive the continuation's task, so they get either the tuple or
                        // a faulted task holding the AlarmServiceFaultException thrown inside.
                        return reader.ContinueWith((t) =>
                        {
                            // A canceled reader task also has IsFaulted false; in that case
                            // t.Result throws, and the catch below reports it as DbRead.
                            if (!t.IsFaulted)
                            {
                                SqlDataReader dataReader = null;
                                try
                                {
                                    // t.Result is read only on this non-faulted path; from here
                                    // on, the finally below disposes the reader whether or not
                                    // reading succeeds.
                                    dataReader = t.Result;
                                    List<EventLine> lines = new List<EventLine>();
                                    while (dataReader.Read())
                                    {
                                        try
                                        {
                                            EventLine line = new EventLine();

                                            // The columns are mapped exactly as in the synchronous
                                            // overload: NULL keeps the default, Id keeps its low
                                            // 32 bits, UtcCreated is marked UTC and ObjectId fills
                                            // SourceId.
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("Id")))
                                            {
                                                line.LocalId = (int)(dataReader.GetInt64(dataReader.GetOrdinal("Id")) & 0x00000000FFFFFFFF);
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("UniqueId")))
                                            {
                                                line.Id = dataReader.GetGuid(dataReader.GetOrdinal("UniqueId"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("Name")))
                                            {
                                                line.Name = dataReader.GetString(dataReader.GetOrdinal("Name"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("UtcCreated")))
                                            {
                                                DateTime date = dataReader.GetDateTime(dataReader.GetOrdinal("UtcCreated"));
                                                line.Timestamp = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("Type")))
                                            {
                                                line.Type = dataReader.GetString(dataReader.GetOrdinal("Type"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("Message")))
                                            {
                                                line.Message = dataReader.GetString(dataReader.GetOrdinal("Message"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("CustomTag")))
                                            {
                                                line.CustomTag = dataReader.GetString(dataReader.GetOrdinal("CustomTag"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("SourceName")))
                                            {
                                                line.SourceName = dataReader.GetString(dataReader.GetOrdinal("SourceName"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("ObjectId")))
                                            {
                                                line.SourceId = dataReader.GetGuid(dataReader.GetOrdinal("ObjectId"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("VendorName")))
                                            {
                                                line.VendorName = dataReader.GetString(dataReader.GetOrdinal("VendorName"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("RuleType")))
                                            {
                                                line.RuleType = dataReader.GetString(dataReader.GetOrdinal("RuleType"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("ObjectValue")))
                                            {
                                                line.ObjectValue = dataReader.GetString(dataReader.GetOrdinal("ObjectValue"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("CameraId")))
                                            {
                                                line.CameraId = dataReader.GetGuid(dataReader.GetOrdinal("CameraId"));
                                            }
                                            if (!dataReader.IsDBNull(dataReader.GetOrdinal("MessageId")))
                                            {
                                                line.MessageId = dataReader.GetGuid(dataReader.GetOrdinal("MessageId"));
                                            }
                                            lines.Add(line);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error("EventLineHandler", "Reading event line from database failed. Exception: " + ex.Message);
                                            // A failure on one row is logged and rethrown, which
                                            // abandons the remaining rows; the outer catch then
                                            // wraps it once more before it faults the task.
                                            throw new AlarmServiceFaultException("Reading event line failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                                        }
                                    }
                                    // The filter's SearchId and TruePaging are returned along with
                                    // the rows, so the result carries them without the caller
                                    // keeping the filter.
                                    return new Tuple<EventLine[], Guid, bool>(lines.ToArray(), filter.SearchId, filter.TruePaging);
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("EventLineHandler", "Reading event line from database failed. Exception: " + ex.Message);
                                    throw new AlarmServiceFaultException("Reading event line failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                                }
                                finally
                                {
                                    // The reader stays null when t.Result threw, so it is disposed
                                    // only if it was obtained; the command and connection are
                                    // disposed in every case.
                                    if (dataReader != null)
                                    {
                                        dataReader.Dispose();
                                    }
                                    cmd.Dispose();
                                    connection.Dispose();
                                }
                            }
                            // The predicate returns true for every inner exception, which marks
                            // them all as handled, so the faulted antecedent task is not left with
                            // unobserved exceptions; the failure is reported through the new throw
                            // instead.
                            t.Exception.Handle(x =>
                            {
                                return true;
                            });
                            cmd.Dispose();
                            connection.Dispose();
                            // t.Exception is the AggregateException wrapping the execution
                            // failure, and its Message is the text used in both the log and the
                            // fault.
                            Log.Error("EventLineHandler", "Reading event line from database failed. Exception: " + t.Exception.Message);
                            throw new AlarmServiceFaultException("Reading event line failed. Exception: " + t.Exception.Message, AlarmFaultType.DbRead);
                        });

                    }
                }
                // A Broken or Closed connection is thrown synchronously from Read itself, not
                // through a task, because the catches below do not handle
                // AlarmServiceFaultException.
                throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
            }
            catch (SqlException ex)
            {
                Log.Error("EventLineHandler", "Reading event line from database failed. SqlException: " + ex.Message);
                throw new AlarmServiceFaultException("Reading event line failed. SqlException: " + ex.Message, AlarmFaultType.DbRead);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error("EventLineHandler", "Reading event line from database failed. InvalidOperationException: " + ex.Message);
                throw new AlarmServiceFaultException("Reading event line failed. InvalidOperationException: " + ex.Message, AlarmFaultType.DbRead);
            }
            catch (ConfigurationException ex)
            {
                Log.Error("EventLineHandler", "Reading event line from database failed. ConfigurationException: " + ex.Message);
                throw new AlarmServiceFaultException("Reading event line failed. ConfigurationException: " + ex.Message, AlarmFaultType.DbRead);
            }
        }
    }
}
