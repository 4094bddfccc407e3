/*
 * Loads device link rows, each pairing a device with a linked device, a priority and a
 * modification time. QueryDeviceLinks opens a DeviceLinkDataComponent on the request's database
 * connection string and runs query_device_links. It binds each row through DeviceLinkColumns into
 * a DeviceLinkData, and the component is disposed when the using block ends.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Linked devices
    /// </summary>
    internal sealed class DeviceLinkData
    {
        public Guid IdDevice { get; private set; }
        /// <summary>
        /// IdDeviceLink is filled from the IDDeviceLinked column.
        /// </summary>
        public Guid IdDeviceLink { get; private set; }
        public int Priority { get; private set; }
        public DateTime LastModified { get; private set; }

        #region Query methods

        /// <summary>
        /// Queries the device links.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The device links.</returns>
        internal static DeviceLinkData[] QueryDeviceLinks(IGeminiRequestContext requestContext)
        {
            using (DeviceLinkDataComponent component = new DeviceLinkDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryDeviceLinks();
            }
        }

        #endregion

        #region Workflow access methods

        private sealed class DeviceLinkDataComponent : VmoResourceComponent
        {
            internal DeviceLinkDataComponent(string connectionString)
                : base(connectionString)
            {
            }

            /// <summary>
            /// All rows of one result set become array elements, and zero rows give an empty array.
            /// Any further result set throws DatabaseConfigExtraRowsException.
            /// </summary>
            internal DeviceLinkData[] QueryDeviceLinks()
            {
                this.PrepareStoredProcedure("query_device_links");

                SqlDataReader reader = this.ExecuteReader();

                List<DeviceLinkData> deviceList = new List<DeviceLinkData>();
                while (reader.Read())
                {
                    deviceList.Add(DeviceLinkColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return deviceList.ToArray();
            }

            #region Generic Data Bind Methods

            private static class DeviceLinkColumns
            {
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");
                private static SqlColumnBinder IDDeviceLinked = new SqlColumnBinder("IDDeviceLinked");
                private static SqlColumnBinder Priority = new SqlColumnBinder("Priority");
                private static SqlColumnBinder LastModified = new SqlColumnBinder("LastModified");

                /// <summary>
                /// Unlike the disabled-device binder, this one reads ids as plain strings and
                /// parses them with the Guid constructor. That constructor throws FormatException
                /// when a value is not in a Guid format.
                /// </summary>
                internal static DeviceLinkData Bind(SqlDataReader reader)
                {
                    DeviceLinkData link = new DeviceLinkData();
                    string idString = IDDevice.GetString(reader);
                    link.IdDevice = new Guid(idString);
                    idString = IDDeviceLinked.GetString(reader);
                    link.IdDeviceLink = new Guid(idString);
                    // Priority and LastModified use the binder's typed readers, so the columns
                    // must hold an int and a date/time value.
                    link.Priority = Priority.GetInt32(reader);
                    link.LastModified = LastModified.GetDateTime(reader);
                    return link;
                }
            }
            #endregion
        }

        #endregion

    }
}
