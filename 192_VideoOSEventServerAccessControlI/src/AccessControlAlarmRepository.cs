/*
 * Reads access control alarm records from the Central database through three stored procedures: by
 * a list of alarm ids, by system and external event id, or by system, source and event type. Each
 * public lookup builds a stored-procedure command inside a delegate handed to
 * DBConnectionManager.SqlConnectionManager.ExecuteRetryable, reads the rows into
 * AccessControlAlarmRecord objects and returns them as a list. The two filtered lookups share
 * ReadAccessControlAlarmRecordsFromCommand, which also reads the optional State and StateName
 * columns, while the id lookup reads only the five core columns. Failures are logged and turned
 * into an empty result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    /// <summary>
    /// Repository for access control alarm records
    /// </summary>
    public class AccessControlAlarmRepository : IAccessControlAlarmRepository
    {
        /// <summary>
        /// Receives both per-row and whole-query failures; none of the methods here rethrows, so
        /// this log is the only trace of a failed read.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlAlarmRepository"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public AccessControlAlarmRepository(ILogger logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(IEnumerable<Guid> alarmIds)
        {
            // Any exception that reaches this catch yields an empty sequence, so a caller sees the
            // same result for a database failure as for ids that match no alarm.
            try
            {
                var alarms = DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var cmd = connection.CreateCommand("[Central].[GetAccessControlAlarms]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        // The ids are copied to an array and serialized by
                        // ToXmlConverters.IdsToXml into one Xml parameter, so the whole list goes
                        // to the procedure in a single call.
                        cmd.AddParameters(new DatabaseParameter("@alarmIds", SqlDbType.Xml)
                        {
                            Value = ToXmlConverters.IdsToXml(alarmIds.ToArray())
                        });

                        using (var reader = cmd.ExecuteReader())
                        {
                            // The list is created inside the delegate, so every run of the
                            // delegate starts from an empty list.
                            var records = new List<AccessControlAlarmRecord>();
                            while (reader.Read())
                            {
                                // Errors are caught per row: a row whose EventHeaderID text is not
                                // a valid GUID, or whose columns are null or of another type, is
                                // logged and skipped while the remaining rows are still read.
                                try
                                {
                                    // EventHeaderID is read as text and parsed with Guid.Parse,
                                    // while the other id columns are read directly as GUIDs; this
                                    // lookup uses the five-argument constructor, so no State or
                                    // StateName is passed.
                                    records.Add(new AccessControlAlarmRecord(Guid.Parse(reader.GetString(reader.GetOrdinal("EventHeaderID"))),
                                        reader.GetString(reader.GetOrdinal("AccessControlEventID")),
                                        reader.GetGuid(reader.GetOrdinal("AccessControlSystemID")),
                                        reader.GetGuid(reader.GetOrdinal("EventTypeID")),
                                        reader.GetGuid(reader.GetOrdinal("SourceID"))));
                                }
                                catch (Exception ex)
                                {
                                    _logger.LogError("Reading access control alarm from database failed. Exception: " + ex.Message);
                                }
                            }
                            return records;
                        }
                    }
                });
                return alarms;
            }
            catch (Exception e)
            {
                _logger.LogError("Reading access control alarms from database failed. Exception: " + e.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <inheritdoc />
        public IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId,
            string externalEventId,
            bool includeClosedAlarms)
        {
            try
            {
                var alarms = DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var cmd = connection.CreateCommand("[Central].[GetAccessControlAlarmsByEvent]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        // Matches alarms by the external system's own event id string;
                        // includeClosedAlarms is sent as a Bit flag and applied by the procedure.
                        cmd.AddParameters(new DatabaseParameter("@AccessControlSystemID", SqlDbType.UniqueIdentifier)
                        {
                            Value = accessControlSystemId
                        },
                        new DatabaseParameter("@AccessControlEventID", SqlDbType.NVarChar)
                        {
                            Value = externalEventId
                        },
                        new DatabaseParameter("@IncludeClosedAlarms", SqlDbType.Bit)
                        {
                            Value = includeClosedAlarms
                        });

                        // Row mapping is shared with the source and event type lookup, so both
                        // return records with state fields filled when the columns hold values.
                        return ReadAccessControlAlarmRecordsFromCommand(cmd);
                    }
                });
                return alarms;
            }
            catch (Exception e)
            {
                _logger.LogError("Reading access control alarms from database failed. Exception: " + e.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <inheritdoc />
        public IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId,
            Guid sourceId,
            Guid eventTypeId,
            bool includeClosedAlarms)
        {
            try
            {
                var alarms = DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var cmd = connection.CreateCommand("[Central].[GetAccessControlAlarmsByEventTypeAndSource]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        // Three GUID filters narrow the match to one source and one event type
                        // within one access control system.
                        cmd.AddParameters(new DatabaseParameter("@AccessControlSystemID", SqlDbType.UniqueIdentifier)
                        {
                            Value = accessControlSystemId
                        },
                        new DatabaseParameter("@AccessControlEventTypeID", SqlDbType.UniqueIdentifier)
                        {
                            Value = eventTypeId
                        },
                        new DatabaseParameter("@AccessControlSourceID", SqlDbType.UniqueIdentifier)
                        {
                            Value = sourceId
                        },
                        new DatabaseParameter("@IncludeClosedAlarms", SqlDbType.Bit)
                        {
                            Value = includeClosedAlarms
                        });

                        return ReadAccessControlAlarmRecordsFromCommand(cmd);
                    }
                });
                return alarms;
            }
            catch (Exception e)
            {
                _logger.LogError("Reading access control alarms from database failed. Exception: " + e.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <summary>
        /// Executes the prepared command and maps each row to a record with seven fields; the
        /// reader is disposed here, while the command stays owned and disposed by the caller.
        /// </summary>
        private List<AccessControlAlarmRecord> ReadAccessControlAlarmRecordsFromCommand(DatabaseCommand cmd)
        {
            using (var reader = cmd.ExecuteReader())
            {
                var alarms = new List<AccessControlAlarmRecord>();
                while (reader.Read())
                {
                    // As in the id lookup, a failure on one row is logged and that row is left
                    // out, while the other rows still appear in the returned list.
                    try
                    {
                        // State is read with GetInt16, so the column must be a 16-bit integer; the
                        // value is widened into an int? and stays null when the column is DBNull.
                        int? state = null;
                        if (!reader.IsDBNull(reader.GetOrdinal("State")))
                        {
                            state = reader.GetInt16(reader.GetOrdinal("State"));
                        }
                        // StateName follows the same rule: a DBNull column gives a null name
                        // rather than an exception, so a row with no state is still returned.
                        string stateName = null;
                        if (!reader.IsDBNull(reader.GetOrdinal("StateName")))
                        {
                            stateName = reader.GetString(reader.GetOrdinal("StateName"));
                        }
                        alarms.Add(new AccessControlAlarmRecord(Guid.Parse(reader.GetString(reader.GetOrdinal("EventHeaderID"))),
                            reader.GetString(reader.GetOrdinal("AccessControlEventID")),
                            reader.GetGuid(reader.GetOrdinal("AccessControlSystemID")),
                            reader.GetGuid(reader.GetOrdinal("EventTypeID")),
                            reader.GetGuid(reader.GetOrdinal("SourceID")),
                            state,
                            stateName));
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("Reading access control alarm from database failed. Exception: " + ex.Message);
                    }
                }
                return alarms;
            }
        }
    }
}
