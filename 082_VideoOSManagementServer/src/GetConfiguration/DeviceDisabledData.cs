/*
 * Loads the list of disabled devices from the configuration database. QueryDisabledDevicesAdmin
 * opens a DeviceDataComponent on the connection string taken from the request context. The
 * component runs the stored procedure query_devices_disabled and turns each row into a read-only
 * DeviceDisabledData through the column binders in DeviceDisabledColumns. The using block disposes
 * the component once the array is built.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Disabled devices
    /// </summary>
    internal sealed class DeviceDisabledData
    {
        /// <summary>
        /// The recorder, hardware and device ids arrive as strings and are converted to Guid when
        /// bound; Type and Name are copied as strings.
        /// </summary>
        public Guid RecorderId { get; private set; }
        public Guid HardwareId { get; private set; }
        public Guid Id { get; private set; }
        public string Type { get; private set; }
        public string Name { get; private set; }

        #region Query methods

        /// <summary>
        /// Queries the disabled devices admin.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The disabled devices.</returns>
        internal static DeviceDisabledData[] QueryDisabledDevicesAdmin(IGeminiRequestContext requestContext)
        {
            using (DeviceDataComponent component = new DeviceDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryDisabledDevices();
            }
        }

        #endregion

        #region Workflow access methods

        private sealed class DeviceDataComponent : VmoResourceComponent
        {
            internal DeviceDataComponent(string connectionString)
                : base(connectionString)
            {
            }

            /// <summary>
            /// Reads every row of the single expected result set. No rows yield an empty array, and
            /// a second result set throws DatabaseConfigExtraRowsException instead of being
            /// ignored.
            /// </summary>
            internal DeviceDisabledData[] QueryDisabledDevices()
            {
                this.PrepareStoredProcedure("query_devices_disabled");

                SqlDataReader reader = this.ExecuteReader();

                List<DeviceDisabledData> deviceList = new List<DeviceDisabledData>();
                while (reader.Read())
                {
                    deviceList.Add(DeviceDisabledColumns.Bind(reader));
                }

                // NextResult is called only after all rows are read, so it detects an extra result
                // set, not extra rows.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return deviceList.ToArray();
            }

            #region Generic Data Bind Methods

            /// <summary>
            /// Maps result-set columns to properties. The setters are private to
            /// DeviceDisabledData, and this class can set them because it is nested inside
            /// DeviceDisabledData.
            /// </summary>
            private static class DeviceDisabledColumns
            {
                internal static DeviceDisabledData Bind(SqlDataReader reader)
                {
                    DeviceDisabledData dd = new DeviceDisabledData();
                    dd.RecorderId = DeviceDataComponent.DeviceDisabledColumns.IDRecorder.GetStringAsGuid(reader);
                    dd.HardwareId = DeviceDataComponent.DeviceDisabledColumns.IDHardware.GetStringAsGuid(reader);
                    dd.Id = DeviceDataComponent.DeviceDisabledColumns.IDDevice.GetStringAsGuid(reader);
                    dd.Type = DeviceDataComponent.DeviceDisabledColumns.DeviceType.GetString(reader);
                    dd.Name = DeviceDataComponent.DeviceDisabledColumns.DeviceName.GetString(reader);
                    return dd;
                }

                /// <summary>
                /// These are the column names the procedure must return; DeviceName reads the
                /// column called Name. These static fields are initialized before Bind first reads
                /// them.
                /// </summary>
                private static SqlColumnBinder IDRecorder = new SqlColumnBinder("IDRecorder");
                private static SqlColumnBinder IDHardware = new SqlColumnBinder("IDHardware");
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");
                private static SqlColumnBinder DeviceType = new SqlColumnBinder("DeviceType");
                private static SqlColumnBinder DeviceName = new SqlColumnBinder("Name");
            }
            #endregion
        }

        #endregion

    }
}
