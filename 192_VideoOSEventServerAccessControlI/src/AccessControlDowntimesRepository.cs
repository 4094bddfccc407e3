/*
 * Writes and reads downtime frames for access control items through SQL Server stored procedures,
 * using the shared connection manager's ExecuteRetryable. The two register methods start the write
 * on a background task and return at once, so a failure there is only logged and never reaches the
 * caller. The two read methods fill the same stored procedure's parameters through
 * PrepareGetDowntimesCommand, which packs the item ids into one XML value, and turn the result
 * rows into AccessControlDowntimeData through ReadDowntimeData. Read failures are logged and
 * rethrown as ConnectionStateRegistrationException, with the ids rendered into the message by
 * FormatString.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    #region
    /// <summary>
    /// Repository for updating the downtime time frames of an access control item
    /// </summary>
    public sealed class AccessControlDowntimesRepository : IDowntimesRepository
    {
        /// <summary>
        /// Receives every database failure; for the register methods this log is the only place an
        /// error shows up.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlDowntimesRepository(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Register the access control item as down
        /// </summary>
        public void RegisterDowntimeStart(Guid accessControlItemId, DateTime timestamp, DateTime deleteTime)
        {
            // The task is neither returned nor awaited, so the caller cannot tell when or whether
            // the row was written, and a start and an end registered close together for one item
            // are not ordered against each other by this code.
            Task.Factory.StartNew(() =>
                               {
                                   try
                                   {
                                       // The command is created and disposed inside the lambda, so
                                       // each execution the connection manager makes builds its
                                       // own command and parameters.
                                       DBConnectionManager.SqlConnectionManager.ExecuteRetryable(
                                       connection =>
                                       {
                                           using (var command = connection.CreateCommand("[Central].[RegisterAccessControlItemDown]"))
                                           {
                                               command.CommandType = CommandType.StoredProcedure;

                                               DatabaseParameter[] databaseParameters =
                                               {
                                                   new DatabaseParameter("@AccessControlItemId", SqlDbType.UniqueIdentifier),
                                                   new DatabaseParameter("@Timestamp", SqlDbType.DateTime),
                                                   new DatabaseParameter("@DeleteTime", SqlDbType.DateTime)
                                               };

                                               databaseParameters[0].Value = accessControlItemId;
                                               // Both times go through the same converter used by
                                               // the read methods, so stored values and query
                                               // bounds are converted in the same way before being
                                               // sent as SqlDbType.DateTime.
                                               databaseParameters[1].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(timestamp);
                                               databaseParameters[2].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(deleteTime);

                                               command.AddParameters(databaseParameters);
                                               command.ExecuteNonQuery();
                                           }
                                       });
                                   }
                                   catch (Exception ex)
                                   {
                                       // The exception is logged and swallowed, so the background
                                       // task always completes normally.
                                       LogErrorMessage(DB_ERROR_UPDATE, accessControlItemId, ex);
                                   }
                               });
        }

        /// <summary>
        /// Register the access control item as not down
        /// </summary>
        public void RegisterDowntimeEnd(Guid accessControlItemId, DateTime timestamp, DateTime deleteTime)
        {
            // Same fire-and-forget write as RegisterDowntimeStart, differing only in the stored
            // procedure it calls.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        DBConnectionManager.SqlConnectionManager.ExecuteRetryable(
                        connection =>
                        {
                            using (var command = connection.CreateCommand("[Central].[RegisterAccessControlItemUp]"))
                            {
                                command.CommandType = CommandType.StoredProcedure;

                                DatabaseParameter[] databaseParameters =
                                    {
                                        new DatabaseParameter("@AccessControlItemId", SqlDbType.UniqueIdentifier),
                                        new DatabaseParameter("@Timestamp", SqlDbType.DateTime),
                                        new DatabaseParameter("@DeleteTime", SqlDbType.DateTime)
                                    };

                                databaseParameters[0].Value = accessControlItemId;
                                databaseParameters[1].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(timestamp);
                                databaseParameters[2].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(deleteTime);

                                command.AddParameters(databaseParameters);
                                command.ExecuteNonQuery();
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        LogErrorMessage(DB_ERROR_UPDATE, accessControlItemId, ex);
                    }
                });
        }

        /// <summary>
        /// Get downtime time frames for a list of access control item ids
        /// </summary>
        public ReadOnlyCollection<AccessControlDowntimeData> GetDowntimes(IEnumerable<Guid> accessControlItemIds, DateTime startTime, DateTime endTime)
        {
            try
            {
                // Runs on the caller's thread with the command's default timeout, unlike
                // GetDowntimesAsync, which sets 180 seconds.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(
                    connection =>
                    {
                        using (var command = connection.CreateCommand("[Central].[GetDowntimes]"))
                        {
                            PrepareGetDowntimesCommand(command, accessControlItemIds, startTime, endTime);
                            using (var reader = command.ExecuteReader())
                            {
                                // The list is fully read before the reader and command are
                                // disposed, so the returned collection does not depend on the open
                                // connection.
                                return ReadDowntimeData(reader).AsReadOnly();
                            }
                        }
                    });
            }
            catch (Exception e)
            {
                LogErrorMessage(DB_ERROR_QUERY, accessControlItemIds, e);
                // The original exception is kept as the inner exception; the message lists the
                // ids, for example "Querying downtime for access control items [id1; id2] in
                // database failed".
                throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, accessControlItemIds), e);
            }
        }

        /// <summary>
        /// Get downtime time frames for a list of access control item ids
        /// </summary>
        public Task<AccessControlDowntimeData[]> GetDowntimesAsync(IEnumerable<Guid> accessControlItemIds, DateTime startTime, DateTime endTime)
        {
            // An exception thrown inside the task faults the returned task instead of being thrown
            // from this call; the caller sees it only when awaiting the task or reading its
            // Result.
            return Task<AccessControlDowntimeData[]>.Factory.StartNew(() =>
            {
                try
                {
                    return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(
                        connection =>
                        {
                            using (var command = connection.CreateCommand("[Central].[GetDowntimes]"))
                            {
                                // The timeout is in seconds, so this call allows three minutes for
                                // the procedure.
                                command.CommandTimeout = 180;
                                PrepareGetDowntimesCommand(command, accessControlItemIds, startTime, endTime);
                                using (var reader = command.ExecuteReader())
                                {
                                    // ToArray copies the list that ReadDowntimeData filled into
                                    // the array the task returns.
                                    return ReadDowntimeData(reader).ToArray();
                                }
                            }
                        });
                }
                catch (Exception e)
                {
                    LogErrorMessage(DB_ERROR_QUERY, accessControlItemIds, e);
                    throw new ConnectionStateRegistrationException(FormatString(DB_ERROR_QUERY, accessControlItemIds), e);
                }
            });
        }
        #endregion

        private static void PrepareGetDowntimesCommand(DatabaseCommand cmd, IEnumerable<Guid> guids, DateTime start, DateTime end)
        {
            cmd.CommandType = CommandType.StoredProcedure;
            DatabaseParameter[] databaseParameters =
            {
                new DatabaseParameter("@AccessControlItemIds", SqlDbType.Xml),
                new DatabaseParameter("@Start", SqlDbType.DateTime),
                new DatabaseParameter("@End", SqlDbType.DateTime)
            };

            // Builds the XML value for the procedure, for example two ids give
            // "<Ids><Id>guid1</Id><Id>guid2</Id></Ids>", and an empty sequence gives
            // "<Ids></Ids>". Guid text has only hex digits and hyphens, so no escaping is needed.
            var idsAsXmlString = new StringBuilder("<Ids>");
            // The ids are enumerated here and again by FormatString if the query fails, so a lazy
            // sequence passed by the caller is evaluated more than once.
            foreach (var guid in guids)
            {
                idsAsXmlString.Append("<Id>");
                idsAsXmlString.Append(guid);
                idsAsXmlString.Append("</Id>");
            }

            idsAsXmlString.Append("</Ids>");
            databaseParameters[0].Value = idsAsXmlString.ToString();
            databaseParameters[1].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(start);
            databaseParameters[2].Value = DateTimeToSQLRepresentableUTCValueConverter.Convert(end);
            cmd.AddParameters(databaseParameters);
        }

        private static List<AccessControlDowntimeData> ReadDowntimeData(DatabaseDataReader reader)
        {
            var retVal = new List<AccessControlDowntimeData>();
            //AccessControlItemId, StartTime, EndTime

            var accesscontrolIdOrdinal = reader.GetOrdinal("AccessControlItemId");
            // Ordinals are looked up once before the loop rather than per row; GetOrdinal throws
            // if the result set lacks one of the three columns.
            var startTimeOrdinal = reader.GetOrdinal("StartTime");
            var endTimeOrdinal = reader.GetOrdinal("EndTime");

            while (reader.Read())
            {
                var accesscontrolId = reader.GetGuid(accesscontrolIdOrdinal);
                var startTime = reader.GetDateTime(startTimeOrdinal);
                // A NULL EndTime is kept as a null end rather than read as a date.
                DateTime? endTime = reader.IsDBNull(endTimeOrdinal) ? (DateTime?)null : (DateTime?)reader.GetDateTime(endTimeOrdinal);

                // SpecifyKind only labels the value as UTC without shifting it, so 10:00 read as
                // Unspecified becomes 10:00 Utc.
                var st = DateTime.SpecifyKind(startTime, DateTimeKind.Utc);
                DateTime? et = endTime.HasValue ? DateTime.SpecifyKind(endTime.Value, DateTimeKind.Utc) : (DateTime?)null;

                retVal.Add(new AccessControlDowntimeData(accesscontrolId, st, et));
            }

            return retVal;
        }
        /// <summary>
        /// Wraps the single id in an array so one item is formatted the same way as a list, for
        /// example "[id]".
        /// </summary>
        private void LogErrorMessage(string message, Guid guid)
        {
            LogErrorMessage(message, new[] { guid });
        }

        /// <summary>
        /// The {0} placeholder receives the bracketed id list built by FormatString.
        /// </summary>
        private static string DB_ERROR_UPDATE = "Updating downtime for access control item {0} in database failed";
        private static string DB_ERROR_QUERY = "Querying downtime for access control items {0} in database failed";
        private void LogErrorMessage(string message, Guid guid, Exception error)
        {
            LogErrorMessage(message, new[] { guid }, error);
        }
        private void LogErrorMessage(string message, IEnumerable<Guid> args)
        {
            LogErrorMessage(message, args, null);
        }
        /// <summary>
        /// All overloads end here; a null error is logged as a plain message with no exception
        /// attached.
        /// </summary>
        private void LogErrorMessage(string message, IEnumerable<Guid> args, Exception error)
        {
            string messageArgString = FormatString(message, args);

            if (error != null)
            {
                _logger.LogError(error, messageArgString);
            }
            else
            {
                _logger.LogError(messageArgString);
            }
        }

        /// <summary>
        /// Joins the ids with "; " inside brackets, adding the separator only when another element
        /// follows; for example ids a and b give "[a; b]", one id gives "[a]", none gives "[]".
        /// </summary>
        private static string FormatString(string message, IEnumerable<Guid> args)
        {
            var argBuilder = new StringBuilder("[");
            using (var enumerator = args.GetEnumerator())
            {
                var moveNext = enumerator.MoveNext();
                while (moveNext)
                {
                    argBuilder.Append(enumerator.Current);
                    moveNext = enumerator.MoveNext();
                    if (moveNext)
                    {
                        argBuilder.Append("; ");
                    }
                }
            }
            argBuilder.Append(']');
            var argString = argBuilder.ToString();
            // Invariant culture keeps the message text the same whatever the server's culture
            // settings are.
            return string.Format(CultureInfo.InvariantCulture, message, argString);
        }
    }
}
