using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server group database component.
    /// </summary>
    internal sealed partial class ServerGroupComponent: GeminiResourceComponent, IServerGroupComponent, IDisposable
    {
        /// <summary>
        /// Query a server group hierarchy by parent group id.
        /// </summary>
        /// <param name="groupStructureType">The server group structure type.</param>
        /// <param name="parentGroupId">The parent server group id.</param>
        /// <returns>An array of server groups which are the hierarchy.</returns>
        public ServerGroup[] QueryServerGroupHierarchyById(string groupStructureType, string parentGroupId)
        {
            // Everything inside the lambda runs again on each retry, so the procedure is prepared
            // and its parameters bound inside it. That way every attempt starts with a fresh
            // command and no parameters left over from a failed attempt.
            return Connection.ExecuteRetryable(
                () =>
                {
                    // The result contains the groups under the parent as ServerGroupColumns rows,
                    // filtered by structure type.
                    PrepareStoredProcedure("query_server_group_hierarchy_by_parent_group_id");
                    BindGuidType("@IDParentGroup", parentGroupId, true);
                    BindString("@StructureType", groupStructureType, 128, false, SqlDbType.NVarChar);

                    var reader = ExecuteReader();
                    // The list is created inside the retried lambda so rows read by a failed
                    // attempt are dropped rather than added again on the next attempt.
                    var groups = new List<ServerGroup>();
                    while (reader.Read())
                    {
                        groups.Add(ServerGroupColumns.Bind(reader));
                    }

                    // The procedure must return exactly one result set. A second set means the
                    // output does not match what ServerGroupColumns expects, so it is rejected
                    // instead of ignored.
                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }

        /// <summary>
        /// Query all server groups by structure type.
        /// </summary>
        /// <returns>An array of server groups.</returns>
        public ServerGroup[] QueryServerGroupAllNoSecurity(string groupStructureType)
        {
            // This returns every group of the structure type without any permission filtering. The
            // retry and result-set rules are the same as in QueryServerGroupHierarchyById.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_groups");
                    // The structure type is bound as NVarChar of at most 128 characters, the same
                    // as in the other query methods.
                    BindString("@StructureType", groupStructureType, 128, false, SqlDbType.NVarChar);
                   
                    var reader = ExecuteReader();
                    var groups = new List<ServerGroup>();
                    while (reader.Read())
                    {
                        groups.Add(ServerGroupColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }

        /// <summary>
        /// Query server groups by parent group id.
        /// </summary>
        /// <param name="groupStructureType">The group structure type.</param>
        /// <param name="parentGroupId">The parent server group id.</param>
        /// <returns>An array of server groups.</returns>
        public ServerGroup[] QueryServerGroupsByParentGroupId(string groupStructureType, string parentGroupId)
        {
            // This returns the groups below the parent for the structure type, as an array that is
            // empty when there are none.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_groups_by_parent_group_id");
                    BindGuidType("@IDParentGroup", parentGroupId, true);
                    BindString("@StructureType", groupStructureType, 128, false, SqlDbType.NVarChar);

                    var reader = ExecuteReader();
                    var groups = new List<ServerGroup>();
                    while (reader.Read())
                    {
                        groups.Add(ServerGroupColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }

        /// <summary>
        /// Query a server group by parent group id and server group id.
        /// </summary>
        /// <param name="parentGroupId">The parent group id of the server group to query.</param>
        /// <param name="serverGroupId">The server group id to query.</param>
        /// <returns>A server group.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public ServerGroup QueryServerGroupByParentGroupId(string parentGroupId, string serverGroupId)
        {
            // The group is looked up only under the given parent. A group that exists under a
            // different parent produces ServerGroupNotFoundException.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_by_parent_group_id");
                    BindGuidType("@IDParentServerGroup", parentGroupId);
                    BindGuidType("@IDServerGroup", serverGroupId);

                    var reader = ExecuteReader();
                    // An empty result is reported as ServerGroupNotFoundException rather than as
                    // null. Callers depend on that exception to detect a missing group.
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    // Only the first row is bound. Further rows in the first result set are not
                    // inspected; only a second result set is rejected.
                    var serverGroup = ServerGroupColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return serverGroup;
                });
        }

        /// <summary>
        /// Query a server group with a SQL unique id.
        /// </summary>
        /// <param name="serverGroupId">The id of the server group to query.</param>
        /// <returns>A server group.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public ServerGroup QueryServerGroupById(string serverGroupId)
        {
            // This works like QueryServerGroupByParentGroupId but without the parent filter.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_by_id");
                    BindGuidType("@IDServerGroup", serverGroupId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    var serverGroup = ServerGroupColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return serverGroup;
                });
        }

        /// <summary>
        /// Query server groups by ids
        /// </summary>
        /// <param name="serverGroupIds">Array of ids of the server group to query.</param>
        /// <returns>Array of server groups</returns>
        public ServerGroup[] QueryServerGroupsByIds(string[] serverGroupIds)
        {
            // All ids go to the database in one call as a table parameter. Ids that match no group
            // are simply absent from the result, and no exception is raised for them.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_groups_by_ids");
                    // The ids are sent as a table-valued parameter, so a single round trip serves
                    // any number of ids.
                    BindIdTable("@serverGroupIds", serverGroupIds);

                    var reader = ExecuteReader();
                    var groups = new List<ServerGroup>();
                    while (reader.Read())
                    {
                        groups.Add(ServerGroupColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return groups.ToArray();
                });
        }

        /// <summary>
        /// Query server group of private view.
        /// </summary>
        /// <param name="userSid">The user sid.</param>
        /// <param name="created">True if the group was created</param>
        /// <returns>A server group of private view for the user.</returns>
        public ServerGroup QueryPrivateViewGroup(string userSid, out bool created)
        {
            (ServerGroup serverGroup, bool created) qport = Connection.ExecuteRetryable(
                () =>
                {
                    // This procedure finds the user's private view group or creates it, so
                    // repeating it on a retry returns the same group. The output has two result
                    // sets: the group row first, then a row with the Created flag.
                    PrepareStoredProcedure("query_private_view_group");
                    BindUserIdType("@UserSid", userSid);

                    // A lambda cannot assign an out parameter, so the group and the flag are
                    // returned together as a tuple and copied to the caller afterwards.
                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    var serverGroup = ServerGroupColumns.Bind(reader);
                    bool createdResult;
                    // The second result set is required. Without it the creation flag is unknown,
                    // and the call fails as ServerGroupNotFoundException even though a group row
                    // was read.
                    if (reader.NextResult())
                    {
                        // get the creation result from the secondary query.
                        reader.Read();
                        // When the procedure created the group in this call, Created is true. The
                        // caller reads it through the out parameter.
                        createdResult = CreatedColumns.Bind(reader);
                    }
                    else
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    return (serverGroup, createdResult);
                });
            // The out value is set only after the retried call succeeds. When every attempt
            // throws, created is never assigned and the exception propagates.
            created = qport.created;
            return qport.serverGroup;
        }

        /// <summary>
        /// Query server group root node of a given structure type
        /// </summary>
        /// <param name="structureType">The type of tree for the root node to query</param>
        /// <returns>The id of the root server group.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public string QueryServerGroupRoot(string structureType)
        {
            // This returns just the id of the root group for the structure type, not a full
            // ServerGroup.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_root");
                    BindGuidType("@StructureType", structureType);

                    DbDataReader reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    // The id is read directly by its column name, not through a column binder
                    // class.
                    var rootGroupId = reader.GetString(reader.GetOrdinal("IDServerGroup"));

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return rootGroupId;
                });
        }

        /// <summary>
        /// Create a new server group.
        /// </summary>
        /// <param name="serverGroup">The server group to be created</param>
        /// <param name="structureType">Type of the structure the group is related to.</param>
        /// <param name="userSid">Sid of the user who originally created the group (for private view group)</param>
        public void CreateServerGroup(ServerGroup serverGroup, string structureType, string userSid)
        {
            // Any id, name or parent supplied in serverGroup is written as given. userSid records
            // the creator, which matters for private view groups.
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("create_server_group");
                    BindGuidType("@IDServerGroup", serverGroup.Id);
                    BindNameType("@Name", serverGroup.Name);
                    BindDescription("@Description", serverGroup.Description);
                    BindGuidType("@IDParentGroup", serverGroup.ParentId);
                    // This call binds the structure type as VarChar of at most 64 characters,
                    // unlike the NVarChar(128) binding used by the query methods.
                    BindString("@StructureType", structureType, 64, false, SqlDbType.VarChar);
                    BindSIDType("@user_sid", userSid);
                    BindCustomProperties("@custom_properties", serverGroup.CustomProperties);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Update existing ServerGroup.
        /// </summary>
        /// <param name="id">ID of group to update</param>
        /// <param name="name">New name of the group</param>
        /// <param name="description">New description of the group</param>
        /// <param name="customProperties">New custom properties of the group</param>
        public void UpdateServerGroup(string id, string name, string description, CustomProperty[] customProperties)
        {
            // Name, description and custom properties are replaced as a whole by the values passed
            // in. The parent and structure type are not changed here.
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("update_server_group");
                    BindGuidType("@IDServerGroup", id);
                    BindNameType("@Name", name);
                    BindDescription("@Description", description);
                    BindCustomProperties("@custom_properties", customProperties);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Delete the server group with the specified server group id.
        /// </summary>
        /// <param name="serverGroupId">The server group id to be deleted.</param>
        public void DeleteServerGroup(string serverGroupId)
        {
            // Nothing is returned, so whether any row was removed is left to the procedure.
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("delete_server_group");
                    BindGuidType("@IDServerGroup", serverGroupId);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Find the id of the object from a parent and a name
        /// </summary>
        /// <param name="parentId">Parent id. Use empty Guid for root.</param>
        /// <param name="name">Name of the object to find the id for.</param>
        /// <returns>The id of the server group.</returns>
        /// <exception cref="ServerGroupNotFoundException">If there are no item with the specified name and parent.</exception>
        public string GetIdFromName(string parentId, string name)
        {
            // The name is matched only among the children of parentId. Two groups with the same
            // name under different parents are resolved separately.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("get_server_group_id_from_name");
                    BindGuidType("@parent_id", parentId);
                    BindNameType("@name", name);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    // The id is read from the procedure's pkid column.
                    var serverGroupId = IdColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return serverGroupId;
                });
        }

        /// <summary>
        /// Get the parent Id from a given server group id.
        /// </summary>
        /// <param name="serverGroupId">The server group id to query.</param>
        /// <returns>The parent server group Id.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public string GetParentServerGroupId(string serverGroupId)
        {
            // The group must exist, otherwise ServerGroupNotFoundException is thrown.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_parent_server_group_id");
                    BindGuidType("@IDServerGroup", serverGroupId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    // This uses the string binder, so the parent value is returned exactly as the
                    // column holds it.
                    var parentId = ParentIdColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return parentId;
                });
        }

        /// <summary>
        /// Gets the structure type for the server group.
        /// </summary>
        /// <returns><see cref="string"/>The structure type.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public string GetGroupStructure(string serverGroupId)
        {

            // The structure type is returned as the raw string from the database, not converted to
            // the enum that ServerGroupColumns uses.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_structure_type");
                    BindGuidType("@IDServerGroup", serverGroupId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    var structureType = StructureTypeColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return structureType;
                });
        }

        /// <summary>
        /// Gets a server group ID from object id.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>The server group id.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public string GetServerGroupIdFromItem(string objectId)
        {
            // This maps a member object to the group that holds it, using the membership table.
            // Only the first membership row is used.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_id_by_member_ship_object_id");
                    BindGuidType("@IDObject", objectId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    var serverGroupId = ServerGroupMembershipObjectColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return serverGroupId;
                });
        }


        /// <summary>
        /// Gets an item ID from server group ID.
        /// </summary>
        /// <param name="serverGroupId">The server group id.</param>
        /// <returns>The Item id.</returns>
        /// <exception cref="ServerGroupNotFoundException">When the server group can not be found.</exception>
        public string GetItemFromServerGroupId(string serverGroupId)
        {
            // This is the reverse of GetServerGroupIdFromItem: it returns the object id of the
            // first membership row for the group.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_server_group_id_by_member_ship_server_group_id");
                    BindGuidType("@IDServerGroup", serverGroupId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                    {
                        throw new ServerGroupNotFoundException();
                    }

                    var itemId = ServerGroupMembershipItemObjectColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return itemId;
                });
        }

        /// <summary>
        /// Find the root group for given view group
        /// </summary>
        /// <param name="viewGroupId">Group id for the view group</param>
        /// <returns>Group id for the root level group (or group id of provided view group if it is a root level group).
        /// Returns null if provided group id does not exist or is not a view group.</returns>
        public string FindRootViewGroupId(string viewGroupId)
        {
            // The procedure returns one value. When no root is found for the given id, the method
            // returns null instead of throwing.
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("find_root_group_from_viewgroup");
                    BindGuidType("@servergroup_id", viewGroupId);

                    object result = ExecuteScalar();
                    if (result == null)
                        return null;

                    return (string)result;
                });
        }

        /// <summary>
        /// This binds one row of a server group result set. Every procedure that returns full
        /// groups must supply all eight columns named here.
        /// </summary>
        private static class ServerGroupColumns
        {
            private static DatabaseColumnBinder IDServerGroup = new DatabaseColumnBinder("IDServerGroup");
            private static DatabaseColumnBinder IDParentGroup = new DatabaseColumnBinder("IDParentGroup");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder StructureType = new DatabaseColumnBinder("StructureType");
            private static DatabaseColumnBinder RelationIds = new DatabaseColumnBinder("RelationIds");

            public static ServerGroup Bind(DatabaseDataReader reader)
            {
                // Description may be null, and a missing parent id is read as an empty string,
                // which is how groups without a parent appear. The structure type string is
                // converted to the enum here.
                var serverGroup = new ServerGroup
                {
                    Id = IDServerGroup.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    ParentId = IDParentGroup.GetGuid(reader, true, string.Empty),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    StructureType = ServerGroup.ConvertFromStringStructureTypeToEnumStructureType(StructureType.GetString(reader)),
                    RelationIds = RelationIds.GetString(reader)
                };
                return serverGroup;
            }
        }

        /// <summary>
        /// The static binder is declared after Bind, but the static class is initialised before
        /// first use, so the order of declaration does not matter.
        /// </summary>
        private static class IdColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return ID.GetString(reader);
            }
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
        }

        private static class ParentIdColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return parentID.GetString(reader);
            }
            private static DatabaseColumnBinder parentID = new DatabaseColumnBinder("IDParentGroup");
        }

        private static class StructureTypeColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return StructureType.GetString(reader);
            }
            private static DatabaseColumnBinder StructureType = new DatabaseColumnBinder("StructureType");
        }

        private static class ServerGroupMembershipObjectColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return IDServerGroup.GetString(reader);
            }
            private static DatabaseColumnBinder IDServerGroup = new DatabaseColumnBinder("IDServerGroup");
        }

        private static class ServerGroupMembershipItemObjectColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return IDObject.GetString(reader);
            }
            private static DatabaseColumnBinder IDObject = new DatabaseColumnBinder("IDObject");
        }

        /// <summary>
        /// This reads the Created flag from the second result set of query_private_view_group.
        /// </summary>
        private static class CreatedColumns
        {
            public static bool Bind(DatabaseDataReader reader)
            {
                return Created.GetBoolean(reader);
            }
            private static DatabaseColumnBinder Created = new DatabaseColumnBinder("Created");
        }
    }
}
