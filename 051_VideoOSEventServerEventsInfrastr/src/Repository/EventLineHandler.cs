/*
 * Reads event records and event counts from a SQL database through two stored procedures, each run
 * inside the retrying connection manager's callback. The list readers call Event_GetMany with a
 * filter string, an order string, paging values, the caller's user name, SIDs as XML and two
 * permission bits. They then copy each result row, column by column, into an EventLine, leaving a
 * property unset where its column is NULL. The count readers call Event_GetMany_Count and return
 * the first non-NULL Count value, or 0 when there is none. Each reader folds the admin flag into
 * the service-user flag before sending, and replaces any failure with a logged
 * AlarmServiceFaultException of type InternalError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Validation;

using static VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    /// <summary>
    /// Reads event lines and event counts from the database.
    /// </summary>
    public sealed class EventLineHandler
    {
        /// <summary>
        /// Logger for this class.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Creates the handler with the logger to use.
        /// </summary>
        public EventLineHandler(ILogger logger)
        {
            // The logger is the only state the handler keeps; connections, commands and readers
            // are created and disposed inside each call, so one instance can serve calls one after
            // another.
            _logger = logger;
        }

        /// <summary>
        /// Reads an EventLine
        /// </summary>
        /// <param name="filter">filter to specify which filter</param>
        /// <param name="vmsUser">Logged in user name, which is used to find Alarms owned by the user</param>
        /// <param name="sids">User sids to be used when reading.</param>
        /// <param name="count">Number of Alarms per page</param>
        /// <param name="from">Start Index</param>
        /// <param name="isVmsAdmin">User is VMS admin</param>
        /// <param name="isServiceUser">Client or user service</param>
        /// <returns>EventLine</returns>
        internal EventLine[] Read(EventFilter filter, string vmsUser, string[] sids, int count, int from, bool isVmsAdmin, bool isServiceUser)
        {
            // Both checks run before the try block, so a null filter or null SID array reaches the
            // caller as the NullCheck failure itself, not as the AlarmServiceFaultException that
            // the catch below produces.
            filter.NullCheck(nameof(filter));
            sids.NullCheck(nameof(sids));

            try
            {
                // The lambda is handed to the retrying executor and may run more than once on a
                // fresh connection. Everything it changes in captured variables must therefore
                // give the same result when repeated, as the OR and the user-name replacement
                // below do.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // An admin is always sent as a service user too. For example, isVmsAdmin =
                    // true and isServiceUser = false go out as @IsVmsAdmin = 1 and @IsServiceUser
                    // = 1.
                    isServiceUser |= isVmsAdmin;
                    // A null or empty user name is replaced with a fixed placeholder, so @VmsUser
                    // never reaches the procedure as empty or NULL from this path.
                    if (string.IsNullOrEmpty(vmsUser))
                    {
                        vmsUser = "NotUsed";
                    }

                    var eventLines = new List<EventLine>();

                    // The procedure name is passed as the command text, and the CommandType set
                    // just below makes it run as a stored procedure rather than as SQL text.
                    using (var cmd = connection.CreateCommand("[Central].[Event_GetMany]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The timeout is counted in seconds, so a slow filtered query gets up to
                        // three minutes before the command fails and the retry or catch logic
                        // takes over.
                        cmd.CommandTimeout = 180;

                        // A size of -1 gives an unbounded NVARCHAR for the filter and order
                        // strings. Paging values go as invariant-culture text, so count = 25 and
                        // from = 100 arrive as "25" and "100", with any minus sign written the
                        // same way whatever the thread culture is.
                        var parameters = new[]
                        {
                            new DatabaseParameter("@Filter", SqlDbType.NVarChar, -1){Value = filter.ConvertFilter()},
                            new DatabaseParameter("@VmsUser", SqlDbType.NVarChar, 128){Value = vmsUser ?? string.Empty},
                            new DatabaseParameter("@AcUserSids", SqlDbType.Xml){Value = ToXmlConverters.SidsToXml(sids)},
                            new DatabaseParameter("@Order", SqlDbType.NVarChar, -1){Value = filter.ConvertOrder()},
                            new DatabaseParameter("@Count", SqlDbType.NVarChar, 10){Value = count.ToString(CultureInfo.InvariantCulture)},
                            new DatabaseParameter("@From", SqlDbType.NVarChar, 10){Value = from.ToString(CultureInfo.InvariantCulture)},
                            new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit){Value = isVmsAdmin ? 1 : 0},
                            new DatabaseParameter("@IsServiceUser", SqlDbType.Bit){Value = isServiceUser ? 1 : 0},
                        };
                        // All eight parameters must be attached before ExecuteReader, because the
                        // procedure is matched to its arguments by these names.
                        cmd.AddParameters(parameters);

                        // Disposing the reader before the command and connection scopes end
                        // releases the result set even when a row fails to map and an exception
                        // leaves the loop.
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var eventLine = new EventLine();

                                // Each column is looked up by name, so the procedure's result set
                                // must carry exactly these column names. A NULL column is skipped
                                // and leaves that property at its EventLine default.
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    // The Id column is read as a 64-bit integer and narrowed to
                                    // int for LocalId. The database-generated GUID in UniqueId,
                                    // not this number, becomes the EventLine Id.
                                    eventLine.LocalId = (int)reader.GetInt64(reader.GetOrdinal("Id"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("UniqueId")))
                                {
                                    eventLine.Id = reader.GetGuid(reader.GetOrdinal("UniqueId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                {
                                    eventLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                {
                                    // The stored value carries no time-zone marker when it is read
                                    // back.
                                    var dateTime = reader.GetDateTime(reader.GetOrdinal("UtcCreated"));
                                    // SpecifyKind only tags the value as UTC and leaves its ticks
                                    // unchanged, so later local-time conversions treat the stored
                                    // value as UTC.
                                    eventLine.Timestamp = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                {
                                    eventLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                                {
                                    eventLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                                {
                                    eventLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                                {
                                    eventLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                                }
                                // The procedure's ObjectId column becomes SourceId on the
                                // EventLine, a rename between the database and the domain model.
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                {
                                    eventLine.SourceId = reader.GetGuid(reader.GetOrdinal("ObjectId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                                {
                                    eventLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                                {
                                    eventLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                                {
                                    eventLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectData")))
                                {
                                    eventLine.ObjectData = reader.GetString(reader.GetOrdinal("ObjectData"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                                {
                                    eventLine.CameraId = reader.GetGuid(reader.GetOrdinal("CameraId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                                {
                                    eventLine.MessageId = reader.GetGuid(reader.GetOrdinal("MessageId"));
                                }

                                // Rows are appended in the order the procedure returns them, so
                                // the ordering requested through @Order is kept in the array.
                                eventLines.Add(eventLine);
                            }
                        }
                    }
                    // With no matching rows the result is an empty array, not null.
                    return eventLines.ToArray();
                });
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the thrown fault carries a fixed text
                // without it, so the database error details exist only in this log entry.
                _logger.LogError($"Reading event line from database failed. Exception: {ex.Message}");
                // Every failure inside the retried block ends here, including mapping errors and
                // failures left over after retries, and each surfaces as the same InternalError
                // fault.
                throw new AlarmServiceFaultException("Reading event line failed", AlarmFaultType.InternalError);
            }
        }

        /// <summary>
        /// Async reads an EventLine
        /// </summary>
        /// <param name="filter">filter to specify which filter</param>
        /// <param name="vmsUser">Logged in user name, which is used to find Alarms owned by the user</param>
        /// <param name="sids">User sids to be used when reading.</param>
        /// <param name="count">Number of Alarms per page</param>
        /// <param name="from">Start Index</param>
        /// <param name="isVmsAdmin">User is VMS Admin</param>
        /// <param name="isServiceUser">Client or user service</param>
        /// <returns>EventLine</returns>
        internal async Task<EventLine[]> ReadAsync(EventFilter filter, string vmsUser, string[] sids, int count, int from, bool isVmsAdmin, bool isServiceUser)
        {
            // As in the synchronous overload, the argument checks sit outside the try block and
            // reach the caller unwrapped.
            filter.NullCheck(nameof(filter));
            sids.NullCheck(nameof(sids));

            try
            {
                // The asynchronous retrying executor awaits the lambda, so the same rule applies:
                // the changes to captured variables below must give the same result when an
                // attempt is repeated.
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    // The admin flag is folded into the service-user flag before the parameters
                    // are built, the same way as in the synchronous Read.
                    isServiceUser |= isVmsAdmin;
                    if (string.IsNullOrEmpty(vmsUser))
                    {
                        vmsUser = "NotUsed";
                    }

                    var eventLines = new List<EventLine>();

                    using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetMany]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;

                        // The parameter set matches the synchronous Read. Here vmsUser is passed
                        // as it stands, which is already non-empty after the placeholder
                        // replacement above.
                        var parameters = new[]
                        {
                            new DatabaseParameter("@Filter", SqlDbType.NVarChar, -1){Value = filter.ConvertFilter()},
                            new DatabaseParameter("@VmsUser", SqlDbType.NVarChar, 128){Value = vmsUser},
                            new DatabaseParameter("@AcUserSids", SqlDbType.Xml){Value = ToXmlConverters.SidsToXml(sids)},
                            new DatabaseParameter("@Order", SqlDbType.NVarChar, -1){Value = filter.ConvertOrder()},
                            new DatabaseParameter("@Count", SqlDbType.NVarChar, 10){Value = count.ToString(CultureInfo.InvariantCulture)},
                            new DatabaseParameter("@From", SqlDbType.NVarChar, 10){Value = from.ToString(CultureInfo.InvariantCulture)},
                            new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit){Value = isVmsAdmin ? 1 : 0},
                            new DatabaseParameter("@IsServiceUser", SqlDbType.Bit){Value = isServiceUser ? 1 : 0},
                        };
                        cmd.AddParameters(parameters);

                        // Execution and row advancing are awaited, while the per-column reads
                        // below stay synchronous because each runs against the row already
                        // fetched.
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            // The column-to-property mapping inside this loop mirrors the
                            // synchronous overload, so a column added to the procedure must be
                            // mapped in every list reader.
                            while (await reader.ReadAsync())
                            {
                                var eventLine = new EventLine();

                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    eventLine.LocalId = (int)reader.GetInt64(reader.GetOrdinal("Id"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("UniqueId")))
                                {
                                    eventLine.Id = reader.GetGuid(reader.GetOrdinal("UniqueId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                {
                                    eventLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                {
                                    var dateTime = reader.GetDateTime(reader.GetOrdinal("UtcCreated"));
                                    eventLine.Timestamp = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                {
                                    eventLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                                {
                                    eventLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                                {
                                    eventLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                                {
                                    eventLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                {
                                    eventLine.SourceId = reader.GetGuid(reader.GetOrdinal("ObjectId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                                {
                                    eventLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                                {
                                    eventLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                                {
                                    eventLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("ObjectData")))
                                {
                                    eventLine.ObjectData = reader.GetString(reader.GetOrdinal("ObjectData"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                                {
                                    eventLine.CameraId = reader.GetGuid(reader.GetOrdinal("CameraId"));
                                }
                                if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                                {
                                    eventLine.MessageId = reader.GetGuid(reader.GetOrdinal("MessageId"));
                                }

                                eventLines.Add(eventLine);
                            }
                        }
                    }
                    // An empty result gives an empty array; the awaited task completes with it
                    // after the reader and command are disposed.
                    return eventLines.ToArray();
                });
            }
            catch (Exception ex)
            {
                // The fault text here also leaves out the database message, which is kept only in
                // the log.
                _logger.LogError($"Reading event line from database failed. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Reading event line failed", AlarmFaultType.InternalError);
            }
        }

        /// <summary>
        /// Async read an Event count
        /// </summary>
        /// <param name="searchGroup">Filter for the alarms.</param>
        /// <param name="sids">User sids to be used when getting the count.</param>
        /// <param name="isVmsAdmin">User is VMS admin</param>
        /// <param name="isServiceUser">Client or user service</param>
        /// <returns>Count of the alarms.</returns>
        internal async Task<int> ReadCount(SearchGroup searchGroup, IEnumerable<string> sids, bool isVmsAdmin, bool isServiceUser)
        {
            // This count reader takes a SearchGroup rather than an EventFilter and has no null
            // checks, so any failure, a null argument included, comes out as the fault thrown in
            // its catch.
            try
            {
                // The callback returns an int straight from inside the reader loop, so the first
                // usable row ends the attempt.
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetMany_Count]"))
                    {
                        // The flag is folded inside the retried callback; repeating an OR with the
                        // same operand gives the same value on every attempt.
                        isServiceUser |= isVmsAdmin;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;

                        var parameters = new[]
                        {
                            new DatabaseParameter("@filter",SqlDbType.NVarChar,-1),
                            new DatabaseParameter("@sids",SqlDbType.Xml),
                            new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit),
                            new DatabaseParameter("@IsServiceUser", SqlDbType.Bit),
                        };

                        // SearchString appends the filter text into this builder, which then
                        // becomes the @filter value. An empty group that appends nothing sends an
                        // empty string.
                        var search = new StringBuilder();

                        searchGroup.SearchString(search);

                        parameters[0].Value = search.ToString();
                        // SIDs are serialized to XML for the procedure's XML parameter; any
                        // IEnumerable is accepted here, not only an array.
                        parameters[1].Value = ToXmlConverters.SidsToXml(sids);
                        parameters[2].Value = isVmsAdmin ? 1 : 0;
                        parameters[3].Value = isServiceUser ? 1 : 0;
                        cmd.AddParameters(parameters);

                        // The count procedure is expected to return one Count column; other
                        // columns in its rows are ignored.
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows with a NULL Count are skipped and reading continues, so the
                                // first non-NULL value wins. For example, rows NULL then 42 return
                                // 42.
                                if (!await reader.IsDBNullAsync(reader.GetOrdinal("Count")))
                                {
                                    // Returning here leaves both using blocks, which disposes the
                                    // reader and the command before the value reaches the retry
                                    // executor.
                                    return (int)reader.GetInt32(reader.GetOrdinal("Count"));
                                }
                            }
                        }
                    }

                    // When no row arrives, or every Count is NULL, the result is 0 rather than an
                    // error.
                    return 0;
                });

            }
            catch (Exception ex)
            {
                // Unlike the list readers, this method puts the database message into both the log
                // entry and the thrown fault's text.
                _logger.LogError($"Reading event count from database failed. ConfigurationException: {ex.Message}");
                throw new AlarmServiceFaultException("Reading event count failed. ConfigurationException: " + ex.Message, AlarmFaultType.InternalError);
            }
        }

        /// <summary>
        /// Read an Events in task
        /// </summary>
        /// <param name="filter"><see cref="SearchFilter"/></param>
        /// <param name="vmsUser">Logged in user name, which is used to find Alarms owned by the user</param>
        /// <param name="sids">User sids to be used when reading.</param>
        /// <param name="isVmsAdmin">User is VMS admin</param>
        /// <param name="isServiceUser">Client or user service</param>
        /// <returns>Event lines, search id and whether true paging was used.</returns>
        internal Task<Tuple<EventLine[], Guid, bool>> Read(SearchFilter filter, string vmsUser, string[] sids, bool isVmsAdmin, bool isServiceUser)
        {
            // The whole synchronous read runs inside a task started by Task.Factory.StartNew. The
            // returned task completes with the tuple, or becomes faulted with the
            // AlarmServiceFaultException when the read fails.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // The synchronous retrying executor runs on the task's thread; its result
                    // becomes the task's result.
                    return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        // The admin flag is folded into the service-user flag and an empty user
                        // name gets the placeholder, so repeated attempts see the same values.
                        isServiceUser |= isVmsAdmin;
                        if (string.IsNullOrEmpty(vmsUser))
                        {
                            vmsUser = "NotUsed";
                        }

                        using (var cmd = connection.CreateCommand("[Central].[Event_GetMany]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandTimeout = 180;

                            // Paging depends on TruePaging. When it is true, @Count is PageSize
                            // and @From is PageSize*Page, so PageSize 50 and Page 2 send "50" and
                            // "100". When it is false, @Count is ReceiveCount and @From is 0, so
                            // the first ReceiveCount rows are requested.
                            var parameters = new[]
                            {
                                new DatabaseParameter("@Filter", SqlDbType.NVarChar, -1) {Value = filter.ConvertFilter()},
                                new DatabaseParameter("@VmsUser", SqlDbType.NVarChar, 128) {Value = vmsUser},
                                new DatabaseParameter("@AcUserSids", SqlDbType.Xml) {Value = ToXmlConverters.SidsToXml(sids)},
                                new DatabaseParameter("@Order", SqlDbType.VarChar, -1) {Value = filter.ConvertOrder()},
                                new DatabaseParameter("@Count", SqlDbType.VarChar, 110)
                                {
                                    Value = filter.TruePaging
                                        ? filter.PageSize.ToString(CultureInfo.InvariantCulture)
                                        : filter.ReceiveCount.ToString(CultureInfo.InvariantCulture)
                                },
                                new DatabaseParameter("@From", SqlDbType.VarChar, 110)
                                {
                                    Value = filter.TruePaging ? (object)(filter.PageSize*filter.Page).ToString(CultureInfo.InvariantCulture) : 0
                                },
                                new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit){Value = isVmsAdmin ? 1 : 0},
                                new DatabaseParameter("@IsServiceUser", SqlDbType.Bit){Value = isServiceUser ? 1 : 0},
                            };
                            cmd.AddParameters(parameters);

                            // The list lives inside the reader scope, and the tuple is built
                            // before the reader is disposed.
                            using (var reader = cmd.ExecuteReader())
                            {
                                var eventLines = new List<EventLine>();
                                while (reader.Read())
                                {
                                    // The mapping matches the other list readers. Only the order
                                    // of assignments differs, with ObjectData read last; reading
                                    // columns by name makes that order irrelevant.
                                    var eventLine = new EventLine();

                                    if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                    {
                                        eventLine.LocalId = (int) reader.GetInt64(reader.GetOrdinal("Id"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("UniqueId")))
                                    {
                                        eventLine.Id = reader.GetGuid(reader.GetOrdinal("UniqueId"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                    {
                                        eventLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("UtcCreated")))
                                    {
                                        var dateTime = reader.GetDateTime(reader.GetOrdinal("UtcCreated"));
                                        eventLine.Timestamp = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                    {
                                        eventLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                                    {
                                        eventLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                                    {
                                        eventLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                                    {
                                        eventLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                    {
                                        eventLine.SourceId = reader.GetGuid(reader.GetOrdinal("ObjectId"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                                    {
                                        eventLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                                    {
                                        eventLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                                    {
                                        eventLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                                    {
                                        eventLine.CameraId = reader.GetGuid(reader.GetOrdinal("CameraId"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("MessageId")))
                                    {
                                        eventLine.MessageId = reader.GetGuid(reader.GetOrdinal("MessageId"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectData")))
                                    {
                                        eventLine.ObjectData = reader.GetString(reader.GetOrdinal("ObjectData"));
                                    }

                                    eventLines.Add(eventLine);
                                }

                                // The tuple returns the rows, echoes the filter's SearchId so the
                                // caller can match the response to its search, and passes back
                                // TruePaging to show whether @Count and @From meant a page or a
                                // plain limit.
                                return Tuple.Create(eventLines.ToArray(), filter.SearchId, filter.TruePaging);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    // This fault carries the database message in its text, unlike the EventFilter
                    // list readers.
                    _logger.LogError($"Reading event line from database failed: {ex.Message}");
                    throw new AlarmServiceFaultException("Reading event line failed: " + ex.Message, AlarmFaultType.InternalError);
                }
            });
        }

        /// <summary>
        /// Async read an Event count
        /// </summary>
        /// <param name="filter">Filter for the events.</param>
        /// <param name="sids">User sids to be used when getting the count.</param>
        /// <param name="isVmsAdmin">User is VMS admin</param>
        /// <param name="isServiceUser">Client or user service</param>
        /// <returns>Count of the alarms.</returns>
        internal async Task<int> ReadCountAsync(EventFilter filter, IEnumerable<string> sids, bool isVmsAdmin, bool isServiceUser)
        {
            try
            {
                // The count for an EventFilter reaches the same procedure as ReadCount, but the
                // filter text comes from ConvertFilter instead of a SearchGroup builder.
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetMany_Count]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;

                        var parameters = new[]
                        {
                            new DatabaseParameter("@filter",SqlDbType.NVarChar,-1),
                            new DatabaseParameter("@sids",SqlDbType.Xml),
                            new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit),
                            new DatabaseParameter("@IsServiceUser", SqlDbType.Bit),
                        };

                        // ConvertFilter gives the same filter string the list readers send as
                        // @Filter, so a count and a page built from one EventFilter apply the same
                        // conditions.
                        parameters[0].Value = filter.ConvertFilter();
                        parameters[1].Value = ToXmlConverters.SidsToXml(sids);
                        // The admin bit goes out unchanged; only the service-user bit below takes
                        // the admin flag into account.
                        parameters[2].Value = isVmsAdmin ? 1 : 0;
                        // The admin flag is folded into the service-user flag here, as in the
                        // Read overloads.
                        parameters[3].Value = (isServiceUser || isVmsAdmin) ? 1 : 0;
                        cmd.AddParameters(parameters);

                        // The reader is disposed when the method returns from inside the loop or
                        // when the loop finishes without a value.
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // The first non-NULL Count is returned; rows where it is NULL are
                                // passed over.
                                if (!reader.IsDBNull(reader.GetOrdinal("Count")))
                                {
                                    return (int)reader.GetInt32(reader.GetOrdinal("Count"));
                                }
                            }
                        }
                    }

                    // No rows, or only NULL counts, gives 0.
                    return 0;
                });

            }
            catch (Exception ex)
            {
                // Any failure inside the retried block, including a missing Count column, is
                // logged and rethrown as an InternalError fault that carries the database message.
                _logger.LogError($"Reading event count from database failed. ConfigurationException: {ex.Message}");
                throw new AlarmServiceFaultException("Reading event count failed. ConfigurationException: " + ex.Message, AlarmFaultType.InternalError);
            }
        }
    }
}
