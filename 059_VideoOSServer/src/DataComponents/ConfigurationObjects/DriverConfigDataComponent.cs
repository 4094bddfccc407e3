/*
 * Looks up one hardware-driver row through the stored procedure query_driver_by_service_and_number
 * and maps its columns into a DriverConfigData. The query runs inside Connection.ExecuteRetryable,
 * so the prepare, bind and read steps run again as a unit on each attempt. Database errors are
 * passed to MapException and then rethrown.
 */
using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class DriverConfigDataComponent : VmoResourceComponent, IDriverConfigDataComponent
    {
        internal DriverConfigDataComponent()
        {
        }

        /// <summary>
        /// Returns null when the procedure yields no rows. When it yields several, only the first
        /// is mapped and the rest are ignored.
        /// </summary>
        public DriverConfigData QueryByRecordingServerServiceAndNumber(Guid recordingServerServiceId, int driverNumber)
        {
            try
            {

                return Connection.ExecuteRetryable(() =>
                {
                    // Each attempt starts by preparing the procedure again and binding both
                    // parameters again, so a retried attempt does not depend on state left by a
                    // failed one.
                    this.PrepareStoredProcedure("query_driver_by_service_and_number");
                    this.BindGuidType("@recording_server_service_id", recordingServerServiceId);
                    this.BindInt("@driver_number", driverNumber);

                    DatabaseDataReader reader = this.ExecuteReader();
                    if (!reader.Read())
                    {
                        return null;
                    }

                    DriverConfigData data = DriverColumns.Bind(reader);
                    return data;
                });
            }
            catch (DatabaseException e)
            {
                // MapException gets the first chance to translate the error. If it returns
                // normally, the bare throw rethrows the original DatabaseException with its stack
                // trace intact.
                MapException(e);
                throw;
            }
        }

        private static class DriverColumns
        {
            private static DatabaseColumnBinder IDHardwareDriver = new DatabaseColumnBinder("IDHardwareDriver");
            private static DatabaseColumnBinder IDRecordingServerService = new DatabaseColumnBinder("IDRecordingServerService");
            private static DatabaseColumnBinder DriverName = new DatabaseColumnBinder("DriverName");
            private static DatabaseColumnBinder DriverNumber = new DatabaseColumnBinder("DriverNumber");
            private static DatabaseColumnBinder DriverVersion = new DatabaseColumnBinder("DriverVersion");
            private static DatabaseColumnBinder XmlVersion = new DatabaseColumnBinder("XmlVersion");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static DriverConfigData Bind(DatabaseDataReader reader)
            {
                DriverConfigData info = new DriverConfigData();
                // Both ID columns are read as text and parsed by the Guid constructor, so a value
                // that is not valid GUID text throws FormatException here.
                info.Id = new Guid(IDHardwareDriver.GetString(reader));
                info.RecordingServerServiceId = new Guid(IDRecordingServerService.GetString(reader));
                info.Name = DriverName.GetString(reader);
                info.Number = DriverNumber.GetInt32(reader);
                info.Version = DriverVersion.GetString(reader);
                info.XmlVersion = XmlVersion.GetString(reader);
                info.LastModified = LastModified.GetDateTime(reader);
                return info;
            }
        }
    }
}
