/*
 * Manages server groups through stored procedures: lists them under a parent, fetches single
 * groups, and creates, updates and deletes them. Each public method runs a prepare, bind and
 * execute sequence inside a delegate passed to Connection.ExecuteRetryable. The query methods hand
 * every row to the nested DRARIVELServerGroupColumns.Bind. Each query checks for a second result
 * set after reading and throws DatabaseConfigExtraRowsException if one exists. Ids are handled as
 * strings throughout and passed to BindGuidType rather than parsed in this class.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using VideoOS.Management.Server.Locale;
using VideoOS.Utilities.Database;

using Client = VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
    internal sealed class DRARIVELServerGroupComponent : GeminiResourceComponent, IMIPServerGroupComponent
    {
        #region Public Methods

        public DRARIVELServerGroup[] QueryDRARIVELServerGroupsByParentGroupId(string groupStructureType, string parentGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_server_groups_kind_by_parent_group_id");
                
                // This is the only binding in the class that passes true as a third argument to
                // BindGuidType. The structure type is bound as non-nullable NVarChar of up to 128
                // characters, while CreateDRARIVELServerGroup binds it as VarChar of up to 64.
                BindGuidType("@IDParentGroup", parentGroupId, true);
                BindString("@StructureType", groupStructureType, 128, false, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();

                List<DRARIVELServerGroup> serverGroups = new List<DRARIVELServerGroup>();

                while (reader.Read())
                {
                    serverGroups.Add(DRARIVELServerGroupColumns.Bind(reader));
                }

                // Only a second result set is rejected. Any number of rows in the first set is
                // accepted, and zero rows gives an empty array.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return serverGroups.ToArray();
            });
        }

        /// <summary>
        /// Looks up one group by both its own id and its parent id and throws
        /// ServerGroupNotFoundException when nothing matches.
        /// </summary>
        public DRARIVELServerGroup QueryDRARIVELServerGroupByParentGroupId(string parentGroupId, string serverGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_server_group_kind_by_parent_group_id");

                BindGuidType("@IDParentServerGroup", parentGroupId);
                BindGuidType("@IDServerGroup", serverGroupId);

                DatabaseDataReader reader = ExecuteReader();

                if (!reader.Read())
                    throw new ServerGroupNotFoundException();

                DRARIVELServerGroup retVal = DRARIVELServerGroupColumns.Bind(reader);

                // Unlike QueryDRARIVELObject, a second row in the first result set is not checked
                // here. Extra rows are ignored and the first row is returned; only a second result
                // set throws.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return retVal;
            });
        }
        /// <summary>
        /// Fetches one group by id alone. It follows the same rules as the parent-scoped lookup: no
        /// row throws ServerGroupNotFoundException, the first row wins, and an extra result set
        /// throws.
        /// </summary>
        public DRARIVELServerGroup QueryDRARIVELServerGroupById(string serverGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_server_group_kind_by_id");
                BindGuidType("@IDServerGroup", serverGroupId);
                DatabaseDataReader reader = ExecuteReader();

                if (!reader.Read())
                    throw new ServerGroupNotFoundException();

                DRARIVELServerGroup retVal = DRARIVELServerGroupColumns.Bind(reader);

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return retVal;
            });
        }

        /// <summary>
        /// Unlike QueryDRARIVELObjectsByIds, the row count is not compared with the ids given, so
        /// missing groups are simply left out of the array.
        /// </summary>
        public DRARIVELServerGroup[] QueryDRARIVELServerGroupsByIds(string[] serverGroupIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_server_groups_kind_by_ids");
                
                BindIdTable("@serverGroupIds", serverGroupIds);

                DatabaseDataReader reader = ExecuteReader();

                List<DRARIVELServerGroup> serverGroups = new List<DRARIVELServerGroup>();

                while (reader.Read())
                {
                    serverGroups.Add(DRARIVELServerGroupColumns.Bind(reader));
                }

                // This guards only against an extra result set; the number of rows is not checked.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return serverGroups.ToArray();
            });
        }

        /// <summary>
        /// The group id is taken from serverGroup.Id as given and is not generated here, so the
        /// caller must set it before calling. Nothing is returned, and the SID of the creating user
        /// is bound next to the group's own fields.
        /// </summary>
        public void CreateDRARIVELServerGroup(DRARIVELServerGroup serverGroup, string userSid, string structureType)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_serverkind_group");

                BindGuidType("@IDServerGroup", serverGroup.Id);
                BindNameType("@Name", serverGroup.Name);
                BindDescription("@Description", serverGroup.Description);
                BindGuidType("@Kind", serverGroup.Kind);
                BindGuidType("@PluginId", serverGroup.PluginId);
                BindString("@CustomData", serverGroup.CustomData, 8000, true, SqlDbType.NVarChar);
                BindGuidType("@IDParentGroup", serverGroup.ParentId);
                // The structure type must fit in 64 VarChar characters here, which is narrower
                // than the 128 allowed when querying.
                BindString("@StructureType", structureType, 64, false, SqlDbType.VarChar);
                BindSIDType("@UserSID", userSid);
                BindCustomProperties("@custom_properties", serverGroup.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Only the name, description, custom data and custom properties change. Parent, kind and
        /// plugin id stay as they were when the group was created.
        /// </summary>
        public void UpdateServerGroup(string id, string name, string description, string customData, CustomProperty[] customProperties)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_serverkind_group");

                BindGuidType("@IDServerGroup", id);
                BindNameType("@Name", name);
                BindDescription("@Description", description);
                BindString("@CustomData", customData, 8000, true, SqlDbType.NVarChar);
                BindCustomProperties("@custom_properties", customProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes by group id alone; no parent or structure type is needed.
        /// </summary>
        public void DeleteDRARIVELServerGroup(string serverGroupId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_serverkind_group");

                BindGuidType("@IDServerGroup", serverGroupId);

                ExecuteNonQuery();
            });
        }

        #endregion Public Methods

        /// <summary>
        /// Maps rows to DRARIVELServerGroup by column name.
        /// </summary>
        private static class DRARIVELServerGroupColumns
        {
            public static DRARIVELServerGroup Bind(DatabaseDataReader reader)
            {
                // Ids are read as strings here, not as Guids like in DRARIVELObjectColumns. A null
                // parent id or kind becomes an empty string, which lets callers tell a top-level
                // group apart without a null check.
                return new DRARIVELServerGroup
                {
                    Id = IDServerGroup.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    ParentId = IDParentGroup.GetString(reader, true, string.Empty),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    Kind = Kind.GetString(reader, true, string.Empty),
                    PluginId = PluginId.GetString(reader),
                    CustomData = CustomData.GetString(reader, true),
                    RelationIds = RelationIds.GetString(reader),
                };
            }

            /// <summary>
            /// The binders look up columns by name, so the three query procedures must all return
            /// these names.
            /// </summary>
            static DatabaseColumnBinder IDServerGroup = new DatabaseColumnBinder("IDServerGroup");
            static DatabaseColumnBinder IDParentGroup = new DatabaseColumnBinder("IDParentGroup");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            static DatabaseColumnBinder Kind = new DatabaseColumnBinder("Kind");
            static DatabaseColumnBinder PluginId = new DatabaseColumnBinder("PluginId");
            static DatabaseColumnBinder CustomData = new DatabaseColumnBinder("CustomData");
            static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            static DatabaseColumnBinder RelationIds = new DatabaseColumnBinder("RelationIds");
        }

    }
}
