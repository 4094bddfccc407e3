/*
 * Returns every disabled device from one stored procedure call, with the recorder, hardware and
 * device Guids plus the type and name of each device. The read runs inside
 * Connection.ExecuteRetryable and, like the device queries, rejects a second result set with
 * DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class DeviceDisabledDataComponent : GeminiResourceComponent, IDeviceDisabledDataComponent
    {
        #region Private class ColumnBinding
        private static class DeviceDisabledColumns
        {
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder IDHardware = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            /// <summary>
            /// The DeviceName binder reads the column called Name.
            /// </summary>
            private static DatabaseColumnBinder DeviceName = new DatabaseColumnBinder("Name");

            internal static DeviceDisabledData Bind(DatabaseDataReader reader)
            {
                return new DeviceDisabledData
                {
                    RecorderId = new Guid(IDRecorder.GetGuid(reader)),
                    HardwareId = new Guid(IDHardware.GetGuid(reader)),
                    Id = new Guid(IDDevice.GetGuid(reader)),
                    Type = DeviceType.GetString(reader),
                    Name = DeviceName.GetString(reader)
                };
            }
        }
        #endregion

        #region IDeviceDisabledDataComponent Members

        public IEnumerable<DeviceDisabledData> QueryDisabledDevices()
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The procedure takes no parameters, so nothing is bound before ExecuteReader;
                // when no rows come back, the result is an empty list.
                PrepareStoredProcedure("query_devices_disabled");
                var reader = ExecuteReader();
                List<DeviceDisabledData> deviceDisabledCollection = new List<DeviceDisabledData>();
                while (reader.Read())
                {
                    deviceDisabledCollection.Add(DeviceDisabledColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return deviceDisabledCollection;
            });
        }
        #endregion
    }
}
