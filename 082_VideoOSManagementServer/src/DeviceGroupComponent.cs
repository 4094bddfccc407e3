/*
 * Reads and writes device groups and their device memberships in the configuration database
 * through named stored procedures. Each public method runs the same sequence inside a lambda given
 * to Connection.ExecuteRetryable: prepare the procedure, bind parameters, then execute a reader or
 * a non-query. Because of this, the command is rebuilt from the start each time the lambda runs.
 * Methods that return DeviceGroup objects share the nested DeviceGroupColumns binder. The
 * non-admin lookups filter by the SID of the authenticated user, taken from RequestContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class DeviceGroupComponent : GeminiResourceComponent, IDeviceGroupComponent
    {
        /// <summary>
        /// Maps one row of a device-group result set to a DeviceGroup. The binders are static and
        /// created once, and each names the column it reads, so a procedure that renames a column
        /// breaks every method that calls Bind.
        /// </summary>
        private static class DeviceGroupColumns
        {
            private static DatabaseColumnBinder IDDeviceGroup = new DatabaseColumnBinder("IDDeviceGroup");
            private static DatabaseColumnBinder IDParentDeviceGroup = new DatabaseColumnBinder("IDParentDeviceGroup");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder BuiltIn = new DatabaseColumnBinder("BuiltIn");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder RelationIds = new DatabaseColumnBinder("RelationIds");

            /// <summary>
            /// Reads only the current row, so callers must already have advanced the reader with
            /// Read. The device type comes back as a string and DatabaseDeviceTypeStrings turns it
            /// into the enum, the reverse of the GetDeviceTypeString mapping used when binding.
            /// Description and RelationIds pass the extra true flag, the same flag used where a
            /// parent id is later checked for null. RelationIds also supplies string.Empty.
            /// </summary>
            public static DeviceGroup Bind(DatabaseDataReader reader)
            {
                return new DeviceGroup
                {
                    Id = DeviceGroupColumns.IDDeviceGroup.GetGuid(reader),
                    ParentGroupId = DeviceGroupColumns.IDParentDeviceGroup.GetGuid(reader),
                    Name = DeviceGroupColumns.Name.GetString(reader),
                    Description = DeviceGroupColumns.Description.GetString(reader,true),
                    BuiltIn = DeviceGroupColumns.BuiltIn.GetBoolean(reader),
                    DeviceType = DatabaseDeviceTypeStrings.GetDeviceTypeEnum(DeviceGroupColumns.DeviceType.GetString(reader)),
                    LastModified = DeviceGroupColumns.LastModified.GetDateTime(reader),
                    RelationIds = DeviceGroupColumns.RelationIds.GetString(reader,true, string.Empty)
                };
            }
        }

        /// <summary>
        /// Returns, as strings in the order the procedure yields them, the ids of groups under
        /// parentGroupId that match the type; an empty array means no match. Unlike the other
        /// methods here, the type is bound as the enum itself rather than through
        /// DatabaseDeviceTypeStrings.
        /// </summary>
        public string[] QueryDeviceGroupIds(string parentGroupId, DeviceType type)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_group_ids");
                    BindGuidType("@IDParentDeviceGroup", parentGroupId, true);
                    BindEnumType("@DeviceType", typeof(DeviceType), type);

                    var reader = ExecuteReader();
                    var ids = new List<string>();
                    var columnBinder = new DatabaseColumnBinder("IDDeviceGroup");
                    while (reader.Read())
                    {
                        ids.Add(columnBinder.GetString(reader));
                    }

                    // Each reader procedure must return exactly one result set; a second set is
                    // treated as a configuration error rather than ignored.
                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return ids.ToArray();
                });
        }

        /// <summary>
        /// Resolves one group for a non-admin caller. The procedure lists the groups visible to the
        /// caller's SID for this device type, and the full row is fetched through QueryDeviceGroup
        /// only if the requested id is among them. A group that exists but is not visible raises
        /// the same DeviceGroupNotFoundException as one that does not exist.
        /// </summary>
        public DeviceGroup QueryDeviceGroupNonAdmin(string deviceGroupid, DeviceType deviceType)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_group_ids_non_admin");
                    BindString("@MemberSid", RequestContext.AuthenticatedUserSid, 100, false, SqlDbType.NVarChar);
                    BindInternalIdType("@DeviceType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType));

                    var reader = ExecuteReader();
                    bool found = false;
                    var deviceGroupParentIdColumn = new DatabaseColumnBinder("IDParentDeviceGroup");
                    var deviceGroupIdColumn = new DatabaseColumnBinder("IDDeviceGroup");

                    // get all records and find the requested deviceGroupId
                    while (reader.Read())
                    {
                        deviceGroupParentIdColumn.GetString(reader, true); 
                        var devieGroupIdString = deviceGroupIdColumn.GetString(reader);
                        // Matching ignores case, so the lowercase text of a GUID matches the
                        // uppercase text of the same GUID returned by the database.
                        if (deviceGroupid.Equals(devieGroupIdString, StringComparison.OrdinalIgnoreCase))
                            found = true;
                    }

                    if( found )
                        return QueryDeviceGroup(deviceGroupid);

                    throw new DeviceGroupNotFoundException();
                });
        }

        /// <summary>
        /// Returns (parent id, group id) pairs for every group visible to the caller's SID, using
        /// the same procedure as QueryDeviceGroupNonAdmin.
        /// </summary>
        public List<Tuple<Guid,Guid>> QueryDeviceGroupParentAndGroupIdsNonAdmin(string parentGroupId, DeviceType deviceType)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_group_ids_non_admin");
                    BindString("@MemberSid", RequestContext.AuthenticatedUserSid, 100, false, SqlDbType.NVarChar);
                    BindInternalIdType("@DeviceType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType));

                    var reader = ExecuteReader();
                    var tuples = new List<Tuple<Guid,Guid>>();
                    var deviceGroupParentIdColumn = new DatabaseColumnBinder("IDParentDeviceGroup");
                    var deviceGroupIdColumn = new DatabaseColumnBinder("IDDeviceGroup");

                    while (reader.Read())
                    {
                        var parentDeviceGroupIdString = deviceGroupParentIdColumn.GetString(reader, true);
                        var devieGroupIdString = deviceGroupIdColumn.GetString(reader);
                        // A group with no parent comes back as a null column and is stored as
                        // Guid.Empty. For example, a row with parent NULL and id G yields
                        // (Guid.Empty, G). Both ids go through the Guid constructor, so text that
                        // is not a GUID throws FormatException.
                        tuples.Add(
                            new Tuple<Guid, Guid>(
                                parentDeviceGroupIdString != null ? new Guid(parentDeviceGroupIdString) : Guid.Empty, 
                                new Guid(devieGroupIdString)));
                    }
                    return tuples;
                });
        }

        public DeviceGroup[] QueryDeviceGroups(DeviceType deviceType)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    //The "query_device_groups_all" stored procedure will return all device groups.
                    PrepareStoredProcedure("query_device_groups_all");
                    BindInternalIdType("@DeviceDBType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType));
                    
                    var reader = ExecuteReader();
                    var groups = new List<DeviceGroup>();
                    while (reader.Read())
                    {
                        groups.Add(DeviceGroupColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }
        
        /// <summary>
        /// Looks up groups from a table of ids in one call. Nothing compares the number of returned
        /// groups with ids.Length, so an id with no stored row is simply absent from the result.
        /// </summary>
        public DeviceGroup[] QueryDeviceGroups(string[] ids)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_groups_by_ids");
                    BindIdTable("@ids", ids);

                    var reader = ExecuteReader();
                    var groups = new List<DeviceGroup>();
                    while (reader.Read())
                    {
                        groups.Add(DeviceGroupColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }

        /// <summary>
        /// Returns the IDDevice values for members of all the listed groups in one flat array. This
        /// code removes no duplicates, so a device in two groups appears as often as the procedure
        /// returns it.
        /// </summary>
        public string[] QueryDeviceGroupMembers(string[] deviceGroupIds)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_group_members_by_group_ids");
                    BindIdTable("@DeviceGroupIds", deviceGroupIds);

                    var reader = ExecuteReader();
                    var ids = new List<string>();
                    var columnBinder = new DatabaseColumnBinder("IDDevice");
                    while (reader.Read())
                    {
                        ids.Add(columnBinder.GetString(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return ids.ToArray();
                });
        }

        /// <summary>
        /// Fetches one group by id and raises DeviceGroupNotFoundException when there is no row.
        /// Only the first row is bound; the NextResult check catches a second result set, not a
        /// second row in the same set.
        /// </summary>
        public DeviceGroup QueryDeviceGroup(string deviceGroupid)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_group_by_id");
            
                    BindGuidType("@IDDeviceGroup", deviceGroupid);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                        throw new DeviceGroupNotFoundException();

                    var deviceGroup = DeviceGroupColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return deviceGroup;
                });
        }

        /// <summary>
        /// Inserts a group. The parent id is bound with the optional flag, as are the name and
        /// description. The type is stored as its DatabaseDeviceTypeStrings string, the form that
        /// Bind converts back.
        /// </summary>
        public void CreateDeviceGroup(string id, string parentId, DeviceType deviceType, string name, string description)
        {
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("create_device_group");

                    BindGuidType("@IDDeviceGroup", id);
                    BindGuidType("@IDParentDeviceGroup", parentId, true);
                    BindInternalIdType("@DeviceType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType));
                    BindNameType("@Name", name, true); 
                    BindDescription("@Description", description, true);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// This method does nothing about members or child groups itself; any such handling lies in
        /// delete_device_group.
        /// </summary>
        public void DeleteDeviceGroup(string id)
        {
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("delete_device_group");

                    BindGuidType("@IDDeviceGroup", id);
                    
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Changes only the name and description; parent and type are not parameters, so a group
        /// cannot be moved or retyped through this method.
        /// </summary>
        public void UpdateDeviceGroup(string id, string name, string description)
        {
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("update_device_group");

                    BindGuidType("@IDDeviceGroup", id);
                    BindNameType("@name", name, true);
                    BindDescription("@description", description, true);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Adds all the given devices to the group in one call by passing them as an id table.
        /// </summary>
        public void AddDeviceGroupMembers(string deviceGroupId, string[] deviceIds)
        {
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("add_device_group_members");
        
                    BindGuidType("@IDDeviceGroup", deviceGroupId);
                    BindIdTable("@DeviceIds", deviceIds);
                    
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Mirrors AddDeviceGroupMembers, with the same group id and id table shape, removing the
        /// devices in one call.
        /// </summary>
        public void RemoveDeviceGroupMembers(string deviceGroupId, string[] deviceIds)
        {
            Connection.ExecuteRetryable(
               () =>
               {
                   PrepareStoredProcedure("remove_device_group_members");

                   BindGuidType("@IDDeviceGroup", deviceGroupId);
                   BindIdTable("@DeviceIds", deviceIds);

                   ExecuteNonQuery();
               });
        }
    }
}
