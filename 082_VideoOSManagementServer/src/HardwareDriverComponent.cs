/*
 * Reads the hardware drivers of a recording or failover server through stored procedures. Each
 * public query names its procedure and passes a delegate that binds its parameters. QueryDrivers
 * runs that procedure inside a retryable block and maps every row through
 * HardwareDriverColumns.Bind. The single-driver lookup reuses the same runner and then checks the
 * row count itself.
 */
using System.Collections.Generic;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The hardware drivers of a recording or failover server. The procedure names and columns are
    /// this build's own (the schema is not in the tree): one row a driver, as HardwareDriver holds it.
    /// </summary>
    internal sealed class HardwareDriverComponent : GeminiResourceComponent, IHardwareDriverComponent
    {
        public HardwareDriver[] QueryActiveHardwareDrivers(string recordingServerId)
        {
            // The recording server id is bound as a GUID parameter, and an empty array is a valid
            // result.
            return QueryDrivers("query_active_hardware_drivers", () => BindGuidType("@recorder_id", recordingServerId));
        }

        /// <summary>
        /// A driver the recording server does not have: HardwareDriverNotFoundException.
        /// </summary>
        public HardwareDriver QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            HardwareDriver[] drivers = QueryDrivers("query_active_hardware_driver", () =>
            {
                BindGuidType("@recorder_id", recordingServerId);
                BindGuidType("@driver_id", driverId);
            });
            // No row means the recording server has no such active driver. Two or more rows break
            // the one-driver rule and are reported as extra rows rather than picking one.
            if (drivers.Length == 0)
                throw new HardwareDriverNotFoundException();
            if (drivers.Length > 1)
                throw new DatabaseConfigExtraRowsException();
            return drivers[0];
        }

        public HardwareDriver[] QueryFailoverServerHardwareDrivers(string failoverServerId)
        {
            return QueryDrivers("query_failover_server_hardware_drivers", () => BindGuidType("@failover_server_id", failoverServerId));
        }

        public HardwareDriver[] QueryRecorderHardwareDrivers(string recordingServerId, bool usedOnly)
        {
            return QueryDrivers("query_recorder_hardware_drivers", () =>
            {
                BindGuidType("@recorder_id", recordingServerId);
                // usedOnly goes to the procedure as a boolean next to the recorder id, so the
                // filtering happens in the database.
                BindBoolean("@used_only", usedOnly);
            });
        }

        /// <summary>
        /// Preparing, binding and reading all run inside the retried delegate. A retry therefore
        /// prepares the procedure again, calls bindParameters again and starts a new list, so no
        /// rows survive from a failed attempt.
        /// </summary>
        private HardwareDriver[] QueryDrivers(string storedProcedure, System.Action bindParameters)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure(storedProcedure);
                bindParameters();

                var reader = ExecuteReader();
                var drivers = new List<HardwareDriver>();
                while (reader.Read())
                {
                    drivers.Add(HardwareDriverColumns.Bind(reader));
                }
                // Exactly one result set is expected, and a second one is treated as a
                // configuration error, so nothing is returned.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return drivers.ToArray();
            });
        }

        /// <summary>
        /// The column binders are static: they are built once and shared by every query in this
        /// class.
        /// </summary>
        static class HardwareDriverColumns
        {
            static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Number = new DatabaseColumnBinder("Number");
            static DatabaseColumnBinder GroupName = new DatabaseColumnBinder("GroupName");
            static DatabaseColumnBinder UseCount = new DatabaseColumnBinder("UseCount");
            static DatabaseColumnBinder DriverVersion = new DatabaseColumnBinder("DriverVersion");
            static DatabaseColumnBinder DriverRevision = new DatabaseColumnBinder("DriverRevision");
            static DatabaseColumnBinder DriverType = new DatabaseColumnBinder("DriverType");

            /// <summary>
            /// GroupName, DriverVersion and DriverRevision are read with the flag true, while Name
            /// is read with false. DriverType is read as an integer with Unknown passed as its
            /// fallback, then cast to the enum, so an unlisted number becomes an unnamed enum
            /// value.
            /// </summary>
            public static HardwareDriver Bind(DatabaseDataReader reader)
            {
                return new HardwareDriver
                {
                    Id = Id.GetGuid(reader),
                    Name = Name.GetString(reader, false),
                    Number = Number.GetInt32(reader),
                    GroupName = GroupName.GetString(reader, true),
                    UseCount = UseCount.GetInt32(reader),
                    DriverVersion = DriverVersion.GetString(reader, true),
                    DriverRevision = DriverRevision.GetString(reader, true),
                    DriverType = (Management.Common.DriverType)DriverType.GetInt32(reader, true, (int)Management.Common.DriverType.Unknown)
                };
            }
        }
    }
}
