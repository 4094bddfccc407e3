using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Threading.Tasks;
using System.Globalization;
using System.Data;

#pragma warning disable CA1506

using VideoOS.Event.Server;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.DB.AccessControlDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;

    /// <summary>
    /// Handles access control item downtime registration and retrieval. Encapsulates communication with SQL server.
    /// <br/>
    /// In general downtimes are registered and retrieved via the stored procedures called Central.RegisterAccessControlItemDown|Up for registering downtimes
    /// and Central.GetDowntimes in order to retrieve downtimes
    /// </summary>
    public static class AccessControlDowntimeHandler
    {
        private static string SOURCE_NAME = "AccessControlDowntimeHandler";

        private static string DB_CONNECTION_FAULT_REGISTER = "Database connection fault attempting to update downtime for access control item {0}";
        private static string DB_CONNECTION_FAULT_QUERY = "Database connection fault attempting to query downtimes for access control items {0}";
        private static string DB_ERROR_UPDATE = "Updating downtime for access control item {0} in database failed";
        private static string DB_ERROR_QUERY = "Querying downtime for access control items {0} in database failed";

        /// <summary>
        /// Record downtime start for an access control item, unless there is an ongoing downtime for the given item in the connection state registration database.
        /// <br/>
        /// Downtime start records should always come if and only if the target access control system is known to transit into an offline state
        /// </summary>
        /// <param name="guid">access control system id</param>
        /// <param name="timestamp">timestamp of when the downtime was recorded</param>
        /// <param name="deleteTime">sql pruning cutoff timestamp</param>
        internal static void RegisterDowntimeStart(Guid guid, DateTime timestamp, DateTime deleteTime)
        {
            // Runs in the background and returns at once; failures are only logged, and the caller
            // never learns whether the write succeeded.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (SqlConnection connection = DBConnectionManager.OpenConnection())
                    {
                        // A broken or closed connection is logged and the registration is dropped
                        // rather than retried.
                        if (connection.State == ConnectionState.Broken ||
                            connection.State == ConnectionState.Closed)
                        {
                            LogErrorMessage(DB_CONNECTION_FAULT_REGISTER, guid);
                            return;
                        }

                        using (SqlCommand cmd = new SqlCommand("[Central].[RegisterAccessControlItemDown]", connection))
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;

                            SqlParameter[] parameters = new SqlParameter[3] {
                        new SqlParameter("@AccessControlItemId", System.Data.SqlDbType.UniqueIdentifier),
                        new SqlParameter("@Timestamp", System.Data.SqlDbType.DateTime),
                        new SqlParameter("@DeleteTime", System.Data.SqlDbType.DateTime)
                        };

                            parameters[0].Value = guid;
                            // Both timestamps go through the same conversion, so the stored values
                            // match the UTC form used when reading them back.
                            parameters[1].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(timestamp);
                            parameters[2].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(deleteTime);

                            cmd.Parameters.AddRange(parameters);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (SqlException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
                catch (InvalidOperationException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
                catch (ConfigurationException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
            });
        }

        /// <summary>
        /// Record downtime end for an access control item, unless there is no ongoing downtime for the given item in the connection state registration database.
        /// <br/>
        /// Downtime end records should always come if and only if the target access control system is known to transit into an online state
        /// </summary>
        /// <param name="guid">access control system id</param>
        /// <param name="timestamp">timestamp of when the state came into effect</param>
        /// <param name="deleteTime">sql pruning cutoff timestamp</param>
        internal static void RegisterDowntimeEnd(Guid guid, DateTime timestamp, DateTime deleteTime)
        {
            // Same pattern as RegisterDowntimeStart, but calls the procedure that closes an open
            // downtime.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (SqlConnection connection = DBConnectionManager.OpenConnection())
                    {
                        if (connection.State == ConnectionState.Broken ||
                            connection.State == ConnectionState.Closed)
                        {
                            LogErrorMessage(DB_CONNECTION_FAULT_REGISTER, guid);
                            return;
                        }

                        using (SqlCommand cmd = new SqlCommand("[Central].[RegisterAccessControlItemUp]", connection))
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;

                            SqlParameter[] parameters = new SqlParameter[3] {
                        new SqlParameter("@AccessControlItemId", System.Data.SqlDbType.UniqueIdentifier),
                        new SqlParameter("@Timestamp", System.Data.SqlDbType.DateTime),
                        new SqlParameter("@DeleteTime", System.Data.SqlDbType.DateTime)
                        };

                            parameters[0].Value = guid;
                            parameters[1].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(timestamp);
                            parameters[2].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(deleteTime);

                            cmd.Parameters.AddRange(parameters);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (SqlException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
                catch (InvalidOperationException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
                catch (ConfigurationException error)
                {
                    LogErrorMessage(DB_ERROR_UPDATE, guid, error);
                }
            });
        }

        /// <summary>
        /// Retrieve the registered downtimes for the access control items within the given time range. The time interval is left closed, right open. .. [start, end)
        /// If the access control item is ongoing downtime, i.e. no up transition has been registered after the most recent down transition time endTime is <c>null</c>
        /// <br/>
        /// NOTE: Arguments cannot be null
        /// </summary>
        /// <param name="guids">ids of the access control systems and subsystems for which to retrieve downtimes</param>
        /// <param name="start">begin of the timeinterval ... notoveralap</param>
        /// <param name="end">...notoveralap end of the timeinterval </param>
        /// <returns></returns>
        internal static ReadOnlyCollection<AccessControlDowntimeData> GetDowntimes(IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            try
            {
                // Every failure, including a bad connection state, surfaces as
                // ConnectionStateRegistrationException so callers handle a single type.
                using (SqlConnection connection = DBConnectionManager.OpenConnection())
                {
                    if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    {
                        LogErrorMessage(DB_CONNECTION_FAULT_QUERY, guids);
                        throw new ConnectionStateRegistrationException(FormatString(DB_CONNECTION_FAULT_QUERY, guids));
                    }

                    using (SqlCommand cmd = new SqlCommand("[Central].[GetDowntimes]", connection))
                    {
                        PrepareGetDowntimesCommand(cmd, guids, start, end);

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // The reader is fully consumed before the connection is disposed by
                            // the using blocks.
                            return ReadDowntimeData(reader).AsReadOnly();
                        }
                    }
                }
            }
            catch (SqlException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
            catch (InvalidOperationException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
            catch (ConfigurationException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
        }

        /// <summary>
        /// Asynchronously retrive the registered downtimes for the access control items within the given time range. <br/>
        /// If the access control item is ongoing downtime, i.e. no up transition has been registered after the most recent down transition, time endTime will be <c>null</c> for that element
        /// <br/>
        /// NOTE: Arguments cannot be null
        /// </summary>
        /// <param name="guids">ids of the access control systems and subsystems for which to retrieve downtimes</param>
        /// <param name="start">begin of the timeinterval ... notoveralap</param>
        /// <param name="end">...notoveralap end of the timeinterval </param>
        /// <returns>Task to retrieve the downtime data, continued on ThreadPoolThread</returns>
        internal static Task<AccessControlDowntimeData[]> GetDowntimesAsync(IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            // Declared outside the try so the catch blocks can dispose whatever was created before
            // a failure.
            SqlConnection connection = null;
            SqlCommand cmd = null;

            try
            {
                connection = DBConnectionManager.OpenConnectionAsync();

                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    LogErrorMessage(DB_CONNECTION_FAULT_QUERY, guids);
                    // Disposed here because, once the task is not returned, nothing else would
                    // release the connection.
                    Dispose(connection);
                    throw new ConnectionStateRegistrationException(FormatString(DB_CONNECTION_FAULT_QUERY, guids));
                }

                cmd = new SqlCommand("[Central].[GetDowntimes]", connection);
                // Longer than the default timeout because the procedure can run slowly over large
                // ranges.
                cmd.CommandTimeout = 180; // 180 seconds, as reading downtime data from database may be slow.

                PrepareGetDowntimesCommand(cmd, guids, start, end);

                // IAsyncCallback returned by cmd.BeginExecuteReader can call cmd.EndExecuteReader to get SqlDataReader.
                Task<SqlDataReader> task = Task<SqlDataReader>.Factory.FromAsync(cmd.BeginExecuteReader, cmd.EndExecuteReader, null);

                // The concept of execution chaining, each link may occur in a synchronous or asynchronous stage manner
                // and to make each following link a continuation of the predecessor link.
                // At the end of execution chain, the returning result can be obtained.
                return task.ContinueWith(t =>
                {
                    try
                    {
                        if (!t.IsFaulted)
                        {
                            SqlDataReader reader = null;
                            try
                            {
                                reader = t.Result;
                                var dataList = ReadDowntimeData(reader);
                                var dataArray = dataList.ToArray();
                                return (dataArray);
                            }
                            catch (Exception ex)
                            {
                                LogErrorMessage(DB_ERROR_QUERY, guids, ex);
                                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), ex);
                            }
                            finally
                            {
                                Dispose(reader);
                            }
                        }
                        else
                        {
                            // Marks all inner exceptions as handled so the faulted task is
                            // observed; the original cause is not passed into the new exception.
                            t.Exception.Handle(error => { return true; });

                            LogErrorMessage(DB_CONNECTION_FAULT_QUERY, guids);
                            throw new ConnectionStateRegistrationException(FormatString(DB_CONNECTION_FAULT_QUERY, guids));
                        }
                    }
                    finally
                    {
                        // Runs after reading or after a fault, so resources are released exactly
                        // once on the asynchronous path.
                        Dispose(cmd, connection);
                    }
                });
            }
            catch (SqlException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                // A synchronous failure before the continuation exists must release resources
                // here, since no continuation will.
                Dispose(cmd, connection);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
            catch (InvalidOperationException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                Dispose(cmd, connection);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
            catch (ConfigurationException error)
            {
                LogErrorMessage(DB_ERROR_QUERY, guids, error);
                Dispose(cmd, connection);
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, guids), error);
            }
        }

        /// <summary>
        /// Null entries are skipped, so callers can pass resources that were never created.
        /// </summary>
        private static void Dispose(params IDisposable[] disposables)
        {
            foreach (IDisposable disposable in disposables)
            {
                if (disposable != null) disposable.Dispose();
            }
        }

        private static void PrepareGetDowntimesCommand(SqlCommand cmd, IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            cmd.CommandType = CommandType.StoredProcedure;

            SqlParameter[] parameters = new SqlParameter[3] {
                new SqlParameter("@AccessControlItemIds", SqlDbType.Xml),
                new SqlParameter("@Start", SqlDbType.DateTime),
                new SqlParameter("@End", SqlDbType.DateTime)
            };

            // An empty guid list gives "<Ids></Ids>", which the procedure receives as an empty
            // list.
            StringBuilder builder = new StringBuilder("<Ids>");
            foreach (Guid guid in guids)
            {
                builder.Append("<Id>");
                builder.Append(guid);
                builder.Append("</Id>");
            }
            builder.Append("</Ids>");

            parameters[0].Value = builder.ToString();
            parameters[1].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(start);
            parameters[2].Value = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert(end);
            cmd.Parameters.AddRange(parameters);
        }

        private static List<AccessControlDowntimeData> ReadDowntimeData(SqlDataReader reader)
        {
            var downtimeList = new List<AccessControlDowntimeData>();
            // Ordinals are looked up once before the loop; a missing column throws
            // IndexOutOfRangeException, which the callers shown do not catch.
            int accessControlItemIdOrdinal = reader.GetOrdinal("AccessControlItemId");
            int downStartTimeOrdinal = reader.GetOrdinal("StartTime");
            int downEndTimeOrdinal = reader.GetOrdinal("EndTime");

            while (reader.Read())
            {
                var id = reader.GetGuid(accessControlItemIdOrdinal);
                var startTime = reader.GetDateTime(downStartTimeOrdinal);
                // A null EndTime means the downtime is still ongoing.
                DateTime? endTime = reader.IsDBNull(downEndTimeOrdinal) ? (DateTime?)null : reader.GetDateTime(downEndTimeOrdinal);

                // Values from the DateTime column come back with Unspecified kind; they are marked
                // as UTC to match how they were written.
                DateTime startTimeUtc = DateTime.SpecifyKind(startTime, DateTimeKind.Utc);
                DateTime? endTimeUtc = endTime.HasValue ? DateTime.SpecifyKind(endTime.Value, DateTimeKind.Utc) : (DateTime?)null;
                downtimeList.Add(new AccessControlDowntimeData(id, startTimeUtc, endTimeUtc));
            }

            return downtimeList;
        }

        private static void LogErrorMessage(string message, Guid guid)
        {
            LogErrorMessage(message, new Guid[] { guid });
        }

        private static void LogErrorMessage(string message, Guid guid, Exception error)
        {
            LogErrorMessage(message, new Guid[] { guid }, error);
        }

        private static void LogErrorMessage(string message, IEnumerable<Guid> args)
        {
            LogErrorMessage(message, args, null);
        }

        private static void LogErrorMessage(string message, IEnumerable<Guid> args, Exception error)
        {
            var formatted = FormatString(message, args);
            if (error == null) Log.Error(SOURCE_NAME, formatted);
            else Log.Error(SOURCE_NAME, formatted, error);
        }

        /// <summary>
        /// Lists the ids in brackets separated by "; ", for example "[a; b]", and "[]" when empty;
        /// the message takes this as its single {0} argument.
        /// </summary>
        private static string FormatString(string message, IEnumerable<Guid> args)
        {
            var argstr = new StringBuilder();
            argstr.Append("[");
            using (var iter = args.GetEnumerator())
            {
                var more = iter.MoveNext();
                while (more)
                {
                    argstr.Append(iter.Current);
                    more = iter.MoveNext();
                    if (more) argstr.Append("; ");
                }
            }
            argstr.Append("]");

            var formatted = string.Format(CultureInfo.InvariantCulture, message, argstr.ToString());
            return formatted;
        }

    }
}
#pragma warning restore
