/*
 * Loads monitored servers and the latest counter states for servers and cameras from the database.
 * Each of the four queries prepares a stored procedure inside Connection.ExecuteRetryable and
 * reads a single result set. Three nested binder classes turn rows into SystemMonitorStateSource
 * or StateData objects. Server and camera states share StateData, with InstanceId holding either
 * the service instance id or the camera id. Both source queries call the same procedure and differ
 * only in which of its two id tables is left empty. Integer and Guid filters are converted to
 * strings before being bound as id tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Utilities.Database;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    internal sealed class
        SystemMonitorStateSourceComponent : GeminiResourceComponent
    {
        #region Columns binding

        /// <summary>
        /// IDServer is read without a fallback; DataCollectorId, ServiceName and ServerName may be
        /// NULL, and a NULL collector id reads as 0.
        /// </summary>
        private static class ServersColumns
        {
            private static readonly DatabaseColumnBinder IDServer = new DatabaseColumnBinder("IDServer");
            private static readonly DatabaseColumnBinder ServerName = new DatabaseColumnBinder("ServerName");
            private static readonly DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            private static readonly DatabaseColumnBinder ServiceName = new DatabaseColumnBinder("ServiceName");

            internal static SystemMonitorStateSource Bind(DatabaseDataReader reader)
            {
                return new SystemMonitorStateSource
                {
                    SourceId = IDServer.GetGuid(reader),
                    DataCollectorId = DataCollectorId.GetInt32(reader, true, 0),
                    ServiceName = ServiceName.GetString(reader, true),
                    Name = ServerName.GetString(reader, true)
                };
            }
        }

        /// <summary>
        /// A NULL InstanceId falls back to the text of Guid.Empty, so Guid.Parse yields Guid.Empty
        /// instead of throwing; non-NULL text that is not a valid Guid still throws
        /// FormatException.
        /// </summary>
        private static class ServerStateColumns
        {
            private static readonly DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            private static readonly DatabaseColumnBinder EventType = new DatabaseColumnBinder("EventType");
            private static readonly DatabaseColumnBinder CounterState = new DatabaseColumnBinder("CounterState");
            private static readonly DatabaseColumnBinder InstanceId = new DatabaseColumnBinder("InstanceId");
            private static readonly DatabaseColumnBinder TriggerValue = new DatabaseColumnBinder("TriggerValue");

            internal static StateData Bind(DatabaseDataReader reader)
            {
                // The stored integer is cast to CounterState with no range check, so a value not
                // defined in the enum passes through unchanged; TriggerValue has no null fallback.
                return new StateData
                {
                    DataCollectorId = DataCollectorId.GetInt32(reader),
                    EventType = EventType.GetInt32(reader),
                    State = (CounterState) CounterState.GetInt32(reader),
                    InstanceId = Guid.Parse(InstanceId.GetGuid(reader, true, Guid.Empty.ToString())),
                    TriggerValue = TriggerValue.GetDouble(reader)
                };
            }
        }

        /// <summary>
        /// CameraId has no null fallback and goes through Guid.Parse, so it must hold valid Guid
        /// text or the whole query fails.
        /// </summary>
        private static class CameraStateColumns
        {
            private static readonly DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            private static readonly DatabaseColumnBinder CameraId = new DatabaseColumnBinder("CameraId");
            private static readonly DatabaseColumnBinder EventType = new DatabaseColumnBinder("EventType");
            private static readonly DatabaseColumnBinder CounterState = new DatabaseColumnBinder("CounterState");
            private static readonly DatabaseColumnBinder TriggerValueColumn = new DatabaseColumnBinder("TriggerValue");

            internal static StateData Bind(DatabaseDataReader reader)
            {
                return new StateData
                {
                    DataCollectorId = DataCollectorId.GetInt32(reader),
                    InstanceId = Guid.Parse(CameraId.GetGuid(reader)),
                    EventType = EventType.GetInt32(reader),
                    State = (CounterState) CounterState.GetInt32(reader),
                    TriggerValue = TriggerValueColumn.GetDouble(reader)
                };
            }
        }

        #endregion

        /// <summary>
        /// load source objects matching given source types
        /// </summary>
        /// <param name="sourceTypes">A list of service types where source objects should match any of them</param>
        /// <returns>source data objects</returns>
        internal
            SystemMonitorStateSource[] QuerySystemMonitorSourcesByTypes(string[] sourceTypes)
        {
            // Binds the service types and an empty @Ids table; QuerySystemMonitorSourcesByIds
            // calls the same procedure with the two tables swapped.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_servers_by_service_types");
                BindIdTable("@ServiceTypes", sourceTypes);
                BindIdTable("@Ids", Enumerable.Empty<string>());

                using (var reader = ExecuteReader())
                {
                    var sources = new List<SystemMonitorStateSource>();
                    while (reader.Read())
                        sources.Add(ServersColumns.Bind(reader));

                    // A second result set is treated as an error instead of being ignored.
                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return sources.ToArray();
                }
            });
        }

        /// <summary>
        /// load source objects matching given ids
        /// </summary>
        /// <param name="sourceIds">A list of service instances ids; sources are returned fro records matching any of them</param>
        /// <returns>source data objects</returns>
        internal SystemMonitorStateSource[] QuerySystemMonitorSourcesByIds(string[] sourceIds)
        {
            // Uses the same procedure and ServersColumns binder as the type query, so both return
            // the same shape of source object.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_servers_by_service_types");
                BindIdTable("@ServiceTypes", Enumerable.Empty<string>());
                BindIdTable("@Ids", sourceIds);

                using (var reader = ExecuteReader())
                {
                    var sources = new List<SystemMonitorStateSource>();
                    while (reader.Read())
                        sources.Add(ServersColumns.Bind(reader));

                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return sources.ToArray();
                }
            });
        }

        /// <summary>
        /// load the latest counter state data for given data collector and event type at the specific service instance
        /// </summary>
        /// <param name="dataCollectorIds">service instance data collector id</param>
        /// <param name="eventTypes">event types as integer constants</param>
        /// <returns>state data objects</returns>
        internal StateData[] QuerySystemMonitorServerStates(int[] dataCollectorIds, int[] eventTypes)
        {
            // Neither array may be null, because Select is called on each. Both are turned into
            // invariant-culture strings for the id tables; for example, collectors [3, 12] become
            // "3" and "12". Rows are mapped by ServerStateColumns.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_server_monitor_states_by_datacollectors");
                // id table for data collector ids
                BindIdTable("@DataCollectors",
                    dataCollectorIds.Select(d => d.ToString(System.Globalization.CultureInfo.InvariantCulture))
                        .ToArray());
                // id table for event types
                BindIdTable("@EventTypes",
                    eventTypes.Select(e => e.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());

                using (var reader = ExecuteReader())
                {
                    var states = new List<StateData>();
                    while (reader.Read())
                        states.Add(ServerStateColumns.Bind(reader));

                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return states.ToArray();
                }
            });
        }

        /// <summary>
        /// load the latest counter state data for given event types at the specific camera
        /// </summary>
        /// <param name="eventTypes">event types as integer constants</param>
        /// <param name="cameraIds">camera device guids</param>
        /// <returns>state data objects</returns>
        internal StateData[] QuerySystemMonitorCameraStates(int[] eventTypes, Guid[] cameraIds)
        {
            // Event types become invariant-culture strings, and camera Guids use Guid.ToString(),
            // the hyphenated 36-character format. Neither array may be null, and rows are mapped
            // by CameraStateColumns.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_camera_monitor_states_by_ids");
                // id table for event types
                BindIdTable("@EventTypes",
                    eventTypes.Select(e => e.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
                // id table for camera ids
                BindIdTable("@CameraIds", cameraIds.Select(c => c.ToString()).ToArray());

                using (var reader = ExecuteReader())
                {
                    var states = new List<StateData>();
                    while (reader.Read())
                        states.Add(CameraStateColumns.Bind(reader));

                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return states.ToArray();
                }
            });
        }

        /// <summary>
        /// Holds one counter state row for either a server or a camera. For camera rows InstanceId
        /// is the camera id; for server rows it is the service instance id, or Guid.Empty when the
        /// column was NULL.
        /// </summary>
        internal class StateData
        {
            internal int DataCollectorId { get; set; }
            internal Guid InstanceId { get; set; }
            internal int EventType { get; set; }
            internal CounterState State { get; set; }
            internal double TriggerValue { get; set; }
        }
    }
}
