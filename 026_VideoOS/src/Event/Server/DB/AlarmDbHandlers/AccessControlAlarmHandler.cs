/*
 * Reads access control alarm records from the database through three stored procedures, chosen by
 * overload: a list of alarm ids, an external event id within an access control system, or an event
 * type and source within a system. Each overload opens its own connection, adds its parameters and
 * turns rows into AccessControlAlarmRecord objects. The id-based overload reads rows inline
 * without state columns, while the other two share ReadAccessControlAlarmRecordsFromCommand, which
 * also reads State and StateName. Failures are logged and become an empty result, and a row that
 * fails to convert is logged and skipped while the other rows are kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VideoOS.EventServer.DB;
using VideoOS.EventServer.DB.Utils;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Stateless static class; every call opens and disposes its own SqlConnection, so no state is
    /// shared between calls.
    /// </summary>
    internal static class AccessControlAlarmHandler
    {
        /// <summary>
        /// Returns <see cref="AccessControlAlarmRecord">AccessControlAlarmRecords</see> corresponding to the provided ids.
        /// </summary>
        /// <param name="alarmIds"></param>
        /// <returns></returns>
        public static IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(IEnumerable<Guid> alarmIds)
        {
            // Any exception from opening the connection, building parameters or executing the
            // procedure lands in the catch below, so callers get an empty sequence both when
            // nothing matches and when the read failed.
            try
            {
                using (SqlConnection con = DBConnectionManager.OpenConnection())
                {
                    // OpenConnection can return a connection that is not usable; checking Broken
                    // and Closed here returns an empty result before a command is built on it.
                    if (con.State == ConnectionState.Broken || con.State == ConnectionState.Closed)
                    {
                        Log.Error("AccessControlAlarmHandler", "Reading access control alarm from database failed. Unable to open database connection");
                        return Enumerable.Empty<AccessControlAlarmRecord>();
                    }

                    using (SqlCommand cmd = new SqlCommand("[Central].[GetAccessControlAlarms]", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        // All ids travel as one XML value built by IdsToXml, so any number of ids
                        // fits in a single parameter; ToArray enumerates alarmIds once at this
                        // point, and a null alarmIds throws here and ends in the outer catch as an
                        // empty result.
                        var inputTypeIdForIds = new SqlParameter("@alarmIds", SqlDbType.Xml)
                        {
                            Value = alarmIds.ToArray().IdsToXml()
                        };
                        cmd.Parameters.AddRange(new[] { inputTypeIdForIds });

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Rows are buffered into a list before returning, because the reader
                            // and connection are disposed as soon as these using blocks exit.
                            List<AccessControlAlarmRecord> outputlist = new List<AccessControlAlarmRecord>();
                            while (reader.Read())
                            {
                                // Per-row try: a row whose EventHeaderID is not a valid GUID
                                // string, or whose required columns are NULL or of another type,
                                // is logged and skipped, and reading continues with the next row.
                                try
                                {
                                    // EventHeaderID is stored as a string and parsed, while the
                                    // other ids are read directly as uniqueidentifier; the
                                    // five-argument constructor leaves State and StateName null,
                                    // since this path does not read them.
                                    outputlist.Add(new AccessControlAlarmRecord(
                                        Guid.Parse(reader.GetString(reader.GetOrdinal("EventHeaderID"))),
                                        reader.GetString(reader.GetOrdinal("AccessControlEventID")),
                                        reader.GetGuid(reader.GetOrdinal("AccessControlSystemID")),
                                        reader.GetGuid(reader.GetOrdinal("EventTypeID")),
                                        reader.GetGuid(reader.GetOrdinal("SourceID"))
                                        ));
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("AccessControlAlarmHandler", "Reading access control alarm from database failed. Exception: " + ex.Message);
                                }
                            }
                            return outputlist;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("AccessControlAlarmHandler", "Reading access control alarms from database failed. Exception: " + ex.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <summary>
        /// Returns <see cref="AccessControlAlarmRecord">AccessControlAlarmRecords</see> corresponding to the provided external event id and access control system.
        /// </summary>
        /// <param name="accessControlSystemId"></param>
        /// <param name="externalEventId"></param>
        /// <param name="includeClosedAlarms"></param>
        /// <returns></returns>
        public static IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, string externalEventId, bool includeClosedAlarms)
        {
            // Same failure handling as the id-based overload: exceptions from the connection, the
            // parameters or ReadAccessControlAlarmRecordsFromCommand are logged and become an
            // empty sequence.
            try
            {
                using (SqlConnection con = DBConnectionManager.OpenConnection())
                {
                    if (con.State == ConnectionState.Broken || con.State == ConnectionState.Closed)
                    {
                        Log.Error("AccessControlAlarmHandler", "Reading access control alarm from database failed. Unable to open database connection");
                        return Enumerable.Empty<AccessControlAlarmRecord>();
                    }

                    using (SqlCommand cmd = new SqlCommand("[Central].[GetAccessControlAlarmsByEvent]", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        var inputTypeAccessControlSystemId = new SqlParameter("@AccessControlSystemID", SqlDbType.UniqueIdentifier)                    
                        {
                            Value = accessControlSystemId
                        };
                        // NVarChar is given without a size, so SqlClient takes the length from the
                        // value itself.
                        var inputTypeExternalEventId = new SqlParameter("@AccessControlEventID", SqlDbType.NVarChar)
                        {
                            Value = externalEventId
                        };
                        // Passed through as a Bit; this method does no filtering of its own, so
                        // the procedure alone decides whether closed alarms are part of the
                        // result.
                        var inputTypeIncludeClosedAlarms = new SqlParameter("@IncludeClosedAlarms", SqlDbType.Bit)
                        {
                            Value = includeClosedAlarms
                        };
                        cmd.Parameters.AddRange(new[] { inputTypeAccessControlSystemId, inputTypeExternalEventId, inputTypeIncludeClosedAlarms});

                        // Returning from inside the using blocks is fine because the helper has
                        // already buffered every row into a list before the command and connection
                        // are disposed.
                        return ReadAccessControlAlarmRecordsFromCommand(cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("AccessControlAlarmHandler", "Reading access control alarms from database failed. Exception: " + ex.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <summary>
        /// Returns <see cref="AccessControlAlarmRecord">AccessControlAlarmRecords</see> corresponding to the provided event type, source and access control system.
        /// </summary>
        /// <param name="accessControlSystemId"></param>
        /// <param name="sourceId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="includeClosedAlarms"></param>
        /// <returns></returns>
        public static IEnumerable<AccessControlAlarmRecord> GetAccessControlAlarms(Guid accessControlSystemId, Guid sourceId, Guid eventTypeId, bool includeClosedAlarms)
        {
            try
            {
                using (SqlConnection con = DBConnectionManager.OpenConnection())
                {
                    if (con.State == ConnectionState.Broken || con.State == ConnectionState.Closed)
                    {
                        Log.Error("AccessControlAlarmHandler", "Reading access control alarm from database failed. Unable to open database connection");
                        return Enumerable.Empty<AccessControlAlarmRecord>();
                    }

                    using (SqlCommand cmd = new SqlCommand("[Central].[GetAccessControlAlarmsByEventTypeAndSource]", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        var inputTypeAccessControlSystemId = new SqlParameter("@AccessControlSystemID", SqlDbType.UniqueIdentifier)
                        {
                            Value = accessControlSystemId
                        };
                        // The parameters are added in a different order from the method's
                        // arguments (event type before source); stored procedure parameters are
                        // bound by name, so only the names have to match.
                        var inputTypeEventTypeId = new SqlParameter("@AccessControlEventTypeID", SqlDbType.UniqueIdentifier)
                        {
                            Value = eventTypeId
                        };
                        var inputTypeSourceId = new SqlParameter("@AccessControlSourceID", SqlDbType.UniqueIdentifier)
                        {
                            Value = sourceId
                        };
                        var inputTypeIncludeClosedAlarms = new SqlParameter("@IncludeClosedAlarms", SqlDbType.Bit)
                        {
                            Value = includeClosedAlarms
                        };
                        cmd.Parameters.AddRange(new[] { inputTypeAccessControlSystemId, inputTypeEventTypeId, inputTypeSourceId, inputTypeIncludeClosedAlarms });

                        return ReadAccessControlAlarmRecordsFromCommand(cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("AccessControlAlarmHandler", "Reading access control alarms from database failed. Exception: " + ex.Message);
                return Enumerable.Empty<AccessControlAlarmRecord>();
            }
        }

        /// <summary>
        /// Shared row reader for the two filter overloads: cmd must already have an open connection
        /// and its parameters set. Errors from ExecuteReader itself are not caught here and reach
        /// the caller's catch; only per-row conversion errors are handled locally.
        /// </summary>
        private static IEnumerable<AccessControlAlarmRecord> ReadAccessControlAlarmRecordsFromCommand(SqlCommand cmd)
        {
            using (SqlDataReader reader = cmd.ExecuteReader())
            {
                List<AccessControlAlarmRecord> outputlist = new List<AccessControlAlarmRecord>();
                while (reader.Read())
                {
                    try
                    {
                        // State and StateName are nullable columns: DBNull becomes null instead of
                        // throwing, and State is read as a 16-bit integer and widened to int, so a
                        // stored 3 becomes State 3.
                        int? state = null;
                        var stateOrdinal = reader.GetOrdinal("State");
                        if (!reader.IsDBNull(stateOrdinal))
                        {
                            state = reader.GetInt16(stateOrdinal);
                        }

                        string stateName = null;
                        var stateNameOrdinal = reader.GetOrdinal("StateName");
                        if (!reader.IsDBNull(stateNameOrdinal))
                        {
                            stateName = reader.GetString(stateNameOrdinal);
                        }

                        // The remaining columns are required; a NULL or malformed value throws,
                        // and the catch below logs it and skips just this row.
                        outputlist.Add(new AccessControlAlarmRecord(
                            Guid.Parse(reader.GetString(reader.GetOrdinal("EventHeaderID"))),
                            reader.GetString(reader.GetOrdinal("AccessControlEventID")),
                            reader.GetGuid(reader.GetOrdinal("AccessControlSystemID")),
                            reader.GetGuid(reader.GetOrdinal("EventTypeID")),
                            reader.GetGuid(reader.GetOrdinal("SourceID")),
                            state,
                            stateName
                            ));
                    }
                    catch (Exception ex)
                    {
                        Log.Error("AccessControlAlarmHandler", "Reading access control alarm from database failed. Exception: " + ex.Message);
                    }
                }
                return outputlist;
            }
        }
    }

    /// <summary>
    /// Result row whose setters are private, so its values are set only through the constructors.
    /// </summary>
    public class AccessControlAlarmRecord
    {
        public Guid AlarmId { get; private set; }
        public string ExternalEventId { get; private set; }
        public Guid AccessControlSystemId { get; private set; }
        public Guid EventTypeId { get; private set; }
        public Guid SourceId { get; private set; }
        public int? State { get; private set; }
        public string StateName { get; private set; }

        /// <summary>
        /// Short form for rows without state data; it chains to the full constructor with State and
        /// StateName null.
        /// </summary>
        public AccessControlAlarmRecord(
            Guid alarmId,
            string externalEventId,
            Guid accessControlSystemId,
            Guid eventTypeId,
            Guid sourceId)
            : this(alarmId, externalEventId, accessControlSystemId, eventTypeId, sourceId, null, null) {
        }

        public AccessControlAlarmRecord(
            Guid alarmId,
            string externalEventId,
            Guid accessControlSystemId,
            Guid eventTypeId,
            Guid sourceId,
            int? state,
            string stateName) {
            AlarmId = alarmId;
            ExternalEventId = externalEventId;
            AccessControlSystemId = accessControlSystemId;
            EventTypeId = eventTypeId;
            SourceId = sourceId;
            State = state;
            StateName = stateName;
        }
    }
}
