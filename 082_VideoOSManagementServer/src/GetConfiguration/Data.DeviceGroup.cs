/*
 * Lists the non-built-in device groups of one device type under a given parent, and the device ids
 * that belong to one group. Both queries are inline SQL batches mapped by name through small
 * static binder classes, and both return an empty array when nothing matches. The static methods
 * at the end open a DeviceGroupDataComponent from the request's connection string for one call and
 * dispose it afterwards. Group and device ids are cast to UNIQUEIDENTIFIER in the SQL and read
 * with GetGuid2.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

#endregion

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// information on a device group
    /// </summary>
    internal sealed class DeviceGroupData
    {
        #region Dtstore helpers
        private sealed class DeviceGroupDataComponent : VmoResourceComponent
        {
            internal DeviceGroupDataComponent(string connectionString) : base(connectionString)
            {
            }
            private static class DeviceGroupColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder IDDeviceGroup = new SqlColumnBinder("IDDeviceGroup");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");

                internal static DeviceGroupData Bind(SqlDataReader reader)
                {
                    return new DeviceGroupData
                    {
                        Id = IDDeviceGroup.GetGuid2(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader),
                    };
                }
            }

            /// <summary>
            /// A null parent selects top-level groups and a value selects that group's direct
            /// children only, not deeper descendants; groups with BuiltIn = '1' are excluded either
            /// way.
            /// </summary>
            internal DeviceGroupData[] QueryDeviceGroups(Guid? parent, string deviceType)
            { // query_device_groups
                // We can't pass null object to PrepareStoredProcedure as it calls typeof() on all parameters
                if (!parent.HasValue)
                {
                    // sql-in-code version of the sp (saves us from having two procedures):
                    var sqlStringroot = @"SELECT CAST([IDDeviceGroup] AS UNIQUEIDENTIFIER) AS [IDDeviceGroup], [Name], [Description]
                                   FROM   [DeviceGroups]
                                   WHERE ([DeviceType] = @DeviceType) AND ([IDParentDeviceGroup] IS NULL) AND [BuiltIn] = '0'";
                    // An = comparison with NULL is not true in SQL, so the root case needs its own
                    // IS NULL statement rather than binding a null parent.
                    PrepareSqlBatch(sqlStringroot.Length);
                    AddStatement(sqlStringroot);
                    // The device type is bound the same way in both branches, as VarChar of size
                    // 100; for example, a null parent with a given type returns that type's root
                    // groups that have BuiltIn = '0'.
                    BindString("@DeviceType", deviceType, 100, false, System.Data.SqlDbType.VarChar);
                }
                else
                {
                    // sql-in-code version of the sp (saves us from having two procedures):
                    var sqlString = @"SELECT CAST([IDDeviceGroup] AS UNIQUEIDENTIFIER) AS [IDDeviceGroup], [Name], [Description]
                                   FROM   [DeviceGroups]
                                   WHERE ([DeviceType] = @DeviceType) AND ([IDParentDeviceGroup] = @IDParentDeviceGroup) AND [BuiltIn] = '0'";
                    PrepareSqlBatch(sqlString.Length);
                    AddStatement(sqlString);
                    BindString("@DeviceType", deviceType, 100, false, System.Data.SqlDbType.VarChar);
                    // Only this branch binds @IDParentDeviceGroup, because only this statement
                    // references it.
                    BindGuidType("@IDParentDeviceGroup", parent.Value);
                }
                SqlDataReader reader = ExecuteReader();
                var dataList = new List<DeviceGroupData>();
                while (reader.Read())
                {
                    dataList.Add(DeviceGroupColumns.Bind(reader));
                }
                // A second result set is rejected here, as in the other queries.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }

            /// <summary>
            /// Returns the member device ids of one group from DeviceGroupMembers; an unknown group
            /// id gives an empty array, not an error.
            /// </summary>
            internal Guid[] QueryDeviceIdsByGroup(Guid deviceGroupId)
            { // query_device_ids_by_device_group
                // sql-in-code version of the sp (saves us from having two procedures):
                var sqlString = @"SELECT CAST([IDDevice] AS UNIQUEIDENTIFIER) AS [IDDevice]
                               FROM   [DeviceGroupMembers]
                               WHERE ([IDDeviceGroup] = @IDDeviceGroup)";
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);
                BindGuidType("@IDDeviceGroup", deviceGroupId);

                SqlDataReader reader = ExecuteReader();

                // Devices exist for this device group: start building response
                var dataList = new List<Guid>();
                while (reader.Read())
                {
                    dataList.Add(DeviceIdColumn.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }

            /// <summary>
            /// Reads IDDevice by name with GetGuid2, matching the CAST to UNIQUEIDENTIFIER in the
            /// query.
            /// </summary>
            private static class DeviceIdColumn
            {
                // dtstore columns in select order
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");

                internal static Guid Bind(SqlDataReader reader)
                {
                    return IDDevice.GetGuid2(reader);
                }
            }


        }
        #endregion

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Passes parent through unchanged, so null here means top-level groups.
        /// </summary>
        internal static DeviceGroupData[] QueryDeviceGroups(IGeminiRequestContext requestContext, Guid? parent, string deviceType)
        {
            using (DeviceGroupDataComponent component = new DeviceGroupDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryDeviceGroups(parent, deviceType);
            }
        }

        internal static Guid[] QueryDeviceIdsByGroup(IGeminiRequestContext requestContext, Guid deviceGroupId)
        {
            using (DeviceGroupDataComponent component = new DeviceGroupDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryDeviceIdsByGroup(deviceGroupId);
            }
        }
    }
}
