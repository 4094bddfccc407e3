/*
 * Reads alarm lookup data from the central database: the event message texts, and the state and
 * priority codes with their display names. Each method runs one stored procedure synchronously
 * through the shared connection manager and copies the rows into a new collection. They differ on
 * failure. The event message reader logs and returns an empty list, while the state and priority
 * readers log and throw an AlarmServiceFaultException.
 */
namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Infrastructure.Logging;
    using VideoOS.EventServer.Common.Infrastructure.Repository;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// Internal alarm properties handlers
    /// </summary>
    internal static class AlarmPropertiesHandler
    {
        /// <summary>
        /// Get event messages.
        /// </summary>
        /// <returns>Event message list</returns>
        internal static IEnumerable<string> EventMessages()
        {
            try
            {
                // The list is created inside the delegate, so each run of the delegate starts from
                // an empty list, and a repeated run cannot add rows twice.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    List<string> result = new List<string>();

                    using (DatabaseCommand cmd = connection.CreateCommand(@"[Central].[GetEventMessages]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (DatabaseDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // NULL messages are skipped rather than added as null strings.
                                if (!reader.IsDBNull(reader.GetOrdinal(@"Message")))
                                {
                                    result.Add(reader.GetString(reader.GetOrdinal(@"Message")));
                                }
                            }
                        }
                    }
                    return result;
                });
            }
            catch (Exception e)
            {
                // Unlike States and Priorities, a failure here is not rethrown. The full exception
                // is logged, and callers get the empty list below, which they cannot tell apart
                // from a table with no messages.
                Log.Error("EventMessageHandler", $"Reading event messages from database failed. Exception: {e.Message}", e);
            }
            return new List<string>();
        }

        /// <summary>
        /// Returns state codes paired with names, in the order the procedure yields them; a missing
        /// code appears as -1 and a missing name as null.
        /// </summary>
        internal static Collection<Tuple<int, string>> States()
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    Collection<Tuple<int, string>> result = new Collection<Tuple<int, string>>();

                    using (DatabaseCommand cmd = connection.CreateCommand(@"[Central].[GetAlarmStates]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (DatabaseDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // -1 stays in place when the State column is NULL.
                                int state = -1;
                                if (!reader.IsDBNull(reader.GetOrdinal(@"State")))
                                {
                                    // The short is reinterpreted as unsigned before widening to
                                    // int, so every stored value lands in 0..65535: a stored -2
                                    // becomes 65534. This keeps -1 free as the NULL marker.
                                    state = (ushort)reader.GetInt16(reader.GetOrdinal(@"State"));
                                }

                                string stateName = null;
                                if (!reader.IsDBNull(reader.GetOrdinal(@"StateName")))
                                {
                                    stateName = reader.GetString(reader.GetOrdinal(@"StateName"));
                                }

                                // Every row is added even when both columns are NULL, which gives
                                // a (-1, null) entry.
                                result.Add(new Tuple<int, string>(state, stateName));
                            }
                        }
                    }
                    return result;
                });
            }
            catch (Exception e)
            {
                // Unlike EventMessages, only the message text is logged, not the exception object
                // with its stack.
                Log.Error("AlarmMessageHandler", $"Reading alarm states from database failed. Exception: {e.Message}");
                throw new AlarmServiceFaultException($@"Reading alarm messages failed", AlarmFaultType.GeneralFault);
            }
        }

        /// <summary>
        /// Get alarm priorities.
        /// </summary>
        /// <returns>Alarm prioritie list</returns>
        internal static Collection<Tuple<int, string>> Priorities()
        {
            try
            {
                // Same shape as States: priority codes and names, -1 for a NULL code, null for a
                // NULL name, and a fault exception on failure.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    Collection<Tuple<int, string>> result = new Collection<Tuple<int, string>>();

                    using (DatabaseCommand cmd = connection.CreateCommand(@"[Central].[GetAlarmPriorities]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (DatabaseDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int priority = -1;
                                if (!reader.IsDBNull(reader.GetOrdinal(@"Priority")))
                                {
                                    // The same unsigned reinterpretation as in States, so a stored
                                    // priority never collides with the -1 marker.
                                    priority = (ushort)reader.GetInt16(reader.GetOrdinal(@"Priority"));
                                }

                                string priorityName = null;
                                if (!reader.IsDBNull(reader.GetOrdinal(@"PriorityName")))
                                {
                                    priorityName = reader.GetString(reader.GetOrdinal(@"PriorityName"));
                                }

                                result.Add(new Tuple<int, string>(priority, priorityName));
                            }
                        }
                    }
                    return result;
                });
            }
            catch (Exception e)
            {
                Log.Error("AlarmMessageHandler", $"Reading alarm prioriteis from database failed. Exception: {e.Message}");
                throw new AlarmServiceFaultException($@"Reading alarm messages failed", AlarmFaultType.GeneralFault);
            }
        }
    }
}
