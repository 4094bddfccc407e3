/*
 * Wraps the security stored procedures. Most public methods prepare one procedure, bind its
 * parameters, run it inside Connection.ExecuteRetryable and turn the rows into domain objects
 * through nested binder classes. The bool-returning register, unregister and permission methods
 * read exactly one row, return its security_changed column, and throw on a missing row or on any
 * extra row or result set. Query methods either return a ResultCollection with ObjectBinder
 * instances attached, or read rows directly through static column-binder classes. The time-based
 * checks chain several of these queries: they find the time profile for each role and action, fall
 * back to the role's default profile, and then evaluate the profile definition at one instant.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using System.Globalization;

namespace VideoOS.Management.Server
{
    partial class SecurityComponent : SecurityResourceComponent, ISecurityComponent
    {
        /// <summary>
        /// Registers objectId under parentObjectId in the namespace and returns the
        /// security_changed flag from the single row the procedure must produce. Both ids are bound
        /// as NVARCHAR(260). The parent is declared nullable and the object id is not.
        /// </summary>
        public bool RegisterObject(Guid namespaceId, string objectId, string parentObjectId)
        {
            // Every step, from PrepareStoredProcedure to the reads, sits inside the delegate
            // handed to ExecuteRetryable. If the connection runs the delegate again, the command
            // is prepared and bound anew rather than reusing half-bound state.
            return Connection.ExecuteRetryable(() =>
            {
                // PrepareStoredProcedure comes first because the Bind calls that follow attach
                // parameters to the command it sets up, and ExecuteReader runs that same command.
                PrepareStoredProcedure("security_register_object");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 260, false, SqlDbType.NVarChar);
                BindString("@parent_object_id", parentObjectId, 260, true, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();
                // Exactly one row is expected. No row means the procedure reported no outcome, and
                // this surfaces as SecurityDatabaseConfigMissingRowException instead of a default
                // false.
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                // security_changed is read while the reader still sits on the first row, and its
                // value is what the method returns as the invalidation flag.
                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                // Read() is tried before NextResult(). A second row in the same set, or a second
                // result set, therefore makes the call throw instead of silently discarding data.
                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }
        /// <summary>
        /// Follows the same flow as RegisterObject and calls the same security_register_object
        /// procedure, but also passes the object's display name, limited to NVARCHAR(100) and not
        /// nullable.
        /// </summary>
        public bool RegisterObjectWithName(Guid namespaceId, string objectId, string parentObjectId, string objectName)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_register_object");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 260, false, SqlDbType.NVarChar);
                BindString("@parent_object_id", parentObjectId, 260, true, SqlDbType.NVarChar);
                // object_name is bound only in this overload; RegisterObject calls the same
                // procedure without it.
                BindString("@object_name", objectName, 100, false, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Removes objectId from the namespace and returns the security_changed value from the one
        /// row it must read, with the same missing-row and extra-row checks as RegisterObject.
        /// </summary>
        public bool UnregisterObject(Guid namespaceId, string objectId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_unregister_object");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 260, false, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Reads namespace definitions together with their action definitions. A null or empty
        /// namespaceId binds SQL NULL of type UniqueIdentifier. Anything else is parsed with new
        /// Guid, so malformed text throws FormatException before the procedure runs.
        /// </summary>
        public ResultCollection QuerySecurityNamespaces(string namespaceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_namespace");
                if (string.IsNullOrEmpty(namespaceId))
                    BindNullValue("@namespace_id", SqlDbType.UniqueIdentifier);
                else
                    BindGuid("@namespace_id", new Guid(namespaceId));

                // The reader goes to ResultCollection unread. Binders are attached afterwards,
                // namespace rows first and then action definitions, and the collection is returned
                // without being consumed here.
                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new SecurityNamespaceBinder());
                result.AddBinder(new ActionDefinitionBinder());
                return result;
            });
        }

        /// <summary>
        /// Maps one namespace row. Separator takes the first character of the separator column, so
        /// an empty string there throws IndexOutOfRangeException. CreateSecurityNamespace and
        /// UpdateSecurityNamespace store the separator as a one-character CHAR.
        /// </summary>
        class SecurityNamespaceBinder : ObjectBinder<SecurityNamespaceInfo>
        {
            /// <summary>
            /// These column binders are instance fields, and QuerySecurityNamespaces creates a
            /// fresh SecurityNamespaceBinder on every call.
            /// </summary>
            DatabaseColumnBinder IdColumn = new DatabaseColumnBinder("namespace_id");
            DatabaseColumnBinder NameColumn = new DatabaseColumnBinder("name");
            DatabaseColumnBinder DisplayNameColumn = new DatabaseColumnBinder("display_name");
            DatabaseColumnBinder SeparatorColumn = new DatabaseColumnBinder("separator");
            DatabaseColumnBinder StructureColumn = new DatabaseColumnBinder("structure");
            DatabaseColumnBinder UserDefinedColumn = new DatabaseColumnBinder("user_defined");
            /// <summary>
            /// GetGuid2(...).ToString() turns namespace_id into text, the form
            /// SecurityNamespaceInfo.NamespaceId holds and CreateSecurityNamespace later parses
            /// back with new Guid.
            /// </summary>
            protected override SecurityNamespaceInfo Bind()
            {
                return new SecurityNamespaceInfo
                {
                    NamespaceId = IdColumn.GetGuid2(Reader).ToString(),
                    Name = NameColumn.GetString(Reader, false),
                    DisplayName = DisplayNameColumn.GetString(Reader, false),
                    Separator = SeparatorColumn.GetString(Reader, false)[0],
                    Structure = StructureColumn.GetInt32(Reader),
                    UserDefined = UserDefinedColumn.GetBoolean(Reader),
                };
            }
        }

        /// <summary>
        /// Maps one action row. security_bit is read as a decimal and converted with
        /// Convert.ToUInt64, which rounds to the nearest integer and throws OverflowException for
        /// negative values or values above UInt64.MaxValue. For example, a stored 4 becomes 4UL.
        /// </summary>
        class ActionDefinitionBinder : ObjectBinder<ActionDefinition>
        {
            DatabaseColumnBinder NamespaceIdColumn = new DatabaseColumnBinder("namespace_id");
            DatabaseColumnBinder NameColumn = new DatabaseColumnBinder("name");
            DatabaseColumnBinder DisplayNameColumn = new DatabaseColumnBinder("display_name");
            DatabaseColumnBinder VisibleColumn = new DatabaseColumnBinder("visible");
            DatabaseColumnBinder PermissionBitColumn = new DatabaseColumnBinder("security_bit");


            protected override ActionDefinition Bind()
            {
                return new ActionDefinition
                {
                    NamespaceId = NamespaceIdColumn.GetGuid2(Reader).ToString(),
                    Name = NameColumn.GetString(Reader, false),
                    DisplayName = DisplayNameColumn.GetString(Reader, false),
                    Visible = VisibleColumn.GetBoolean(Reader),
                    PermissionBit = System.Convert.ToUInt64(PermissionBitColumn.GetDecimal(Reader)),
                };
            }
        }


        /// <summary>
        /// Reads the access control entries of a namespace. getInheritanceInformation is sent to
        /// the procedure and also decides whether a second binder is attached, so the number of
        /// binders follows the flag.
        /// </summary>
        public ResultCollection QuerySecurityAces(string namespaceId, bool getInheritanceInformation)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_aces");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindBoolean("@get_inherit_information", getInheritanceInformation);
                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlEntry2Binder());
                // The second binder reads one security_token value per row, and only when
                // inheritance information was requested.
                if (getInheritanceInformation)
                    result.AddBinder(new NoInheritanceBinder());

                return result;
            });
        }

        /// <summary>
        /// Builds an AccessControlEntryDetails and returns it as its base type AccessControlEntry2.
        /// allow_permission and deny_permission are decimal columns converted to 64-bit masks; a
        /// value outside 0 to UInt64.MaxValue makes Convert.ToUInt64 throw.
        /// </summary>
        class AccessControlEntry2Binder : ObjectBinder<AccessControlEntry2>
        {
            DatabaseColumnBinder TokenColumn = new DatabaseColumnBinder("security_token");
            DatabaseColumnBinder SidColumn = new DatabaseColumnBinder("identity_sid");
            DatabaseColumnBinder AllowPermissionColumn = new DatabaseColumnBinder("allow_permission");
            DatabaseColumnBinder DenyPermissionColumn = new DatabaseColumnBinder("deny_permission");

            protected override AccessControlEntry2 Bind()
            {
                return new AccessControlEntryDetails
                {
                    Token = TokenColumn.GetString(Reader).ToString(),
                    Descriptor = new IdentityDescriptor(SidColumn.GetString(Reader).ToString()),
                    Allow = System.Convert.ToUInt64(AllowPermissionColumn.GetDecimal(Reader)),
                    Deny = System.Convert.ToUInt64(DenyPermissionColumn.GetDecimal(Reader)),
                };
            }
        }

        public void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_create_namespace");
                BindGuid("namespace_id", new Guid(description.NamespaceId));
                BindString("name", description.Name, 260, false, SqlDbType.NVarChar);
                BindString("display_name", description.DisplayName, 260, false, SqlDbType.NVarChar);
                BindString("separator", description.Separator.ToString(CultureInfo.InvariantCulture), 1, false, SqlDbType.Char);
                BindInt("structure", description.Structure);
                BindGuid("order_after_namespace_id", new Guid(orderAfterNamespaceId));
                // description.Actions must be non-null, because ConvertActionsToXml reads its
                // Count directly.
                BindXml("@action_values", ConvertActionsToXml(description.Actions));
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Updates the name, display name, separator, structure and actions of an existing
        /// namespace, keyed by NamespaceId. Unlike creation, it takes no ordering argument.
        /// </summary>
        public void UpdateSecurityNamespace(SecurityNamespaceInfo description)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_update_namespace");
                BindGuid("namespace_id", new Guid(description.NamespaceId));
                BindString("name", description.Name, 260, false, SqlDbType.NVarChar);
                BindString("display_name", description.DisplayName, 260, false, SqlDbType.NVarChar);
                BindString("separator", description.Separator.ToString(CultureInfo.InvariantCulture), 1, false, SqlDbType.Char);
                BindInt("structure", description.Structure);
                BindXml("action_values", ConvertActionsToXml(description.Actions));
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes the namespace by id with a plain non-query; nothing is read back.
        /// </summary>
        public void DeleteSecurityNamespace(Guid namespaceId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_delete_namespace");
                BindGuid("namespace_id", namespaceId);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Serializes action definitions for the namespace procedures. One action with Name VIEW,
        /// DisplayName View and Visible true gives &lt;actions&gt;&lt;action name="VIEW"
        /// display_name="View" visible="1" /&gt;&lt;/actions&gt;. An empty list gives a lone
        /// actions element. Visible is written as 1 or 0.
        /// </summary>
        static string ConvertActionsToXml(List<ActionDefinition> actions)
        {
            var sb = new StringBuilder();
            // Disposing the XmlWriter at the end of the using block flushes it. The StringBuilder
            // is therefore read only after the block closes, since reading it earlier could miss
            // buffered output.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("actions");
                for (int i = 0; i < actions.Count; i++)
                {
                    writer.WriteStartElement("action");
                    writer.WriteAttributeString("name", actions[i].Name);
                    writer.WriteAttributeString("display_name", actions[i].DisplayName);
                    writer.WriteAttributeString("visible", actions[i].Visible ? "1" : "0");
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the entries stored for one security token. The token is bound as NVARCHAR(300),
        /// wider than the 260 used when registering objects.
        /// </summary>
        public ResultCollection QueryPermissions(Guid namespaceId, string securityToken)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_entries");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", securityToken, 300, false, SqlDbType.NVarChar);
                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlEntryBinder());
                return result;
            });
        }

        /// <summary>
        /// Maps user_sid, action_name and access_deny into an AccessControlEntry; these are the
        /// same three fields that AddPermission and RemovePermissions serialize.
        /// </summary>
        class AccessControlEntryBinder : ObjectBinder<AccessControlEntry>
        {
            DatabaseColumnBinder SidColumn = new DatabaseColumnBinder("user_sid");
            DatabaseColumnBinder ActionIdColumn = new DatabaseColumnBinder("action_name");
            DatabaseColumnBinder AccessDenyColumn = new DatabaseColumnBinder("access_deny");

            protected override AccessControlEntry Bind()
            {
                return new AccessControlEntry
                {
                    Sid = SidColumn.GetString(Reader).ToString(),
                    ActionId = ActionIdColumn.GetString(Reader),
                    AccessDeny = AccessDenyColumn.GetBoolean(Reader),
                };
            }
        }

        public bool AddPermission(Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries, bool replace, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_create_access_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", securityToken, 260, false, SqlDbType.NVarChar);
                BindNameType("@object_Name", objectName, false);
                BindBoolean("@replace", replace);
                BindGuidType("@session_id", sessionId.ToString());
                if (entries == null || entries.Length == 0)
                    BindNullValue("@entries", SqlDbType.Xml);
                else
                {
                    // Each entry becomes an AccessControlEntry element with Sid, ActionId and
                    // AccessDeny attributes inside an AccessControlEntries root. bool.ToString
                    // with the invariant culture gives True or False, so a denied GENERIC_READ
                    // yields ActionId="GENERIC_READ" AccessDeny="True".
                    var sb = new StringBuilder();
                    using (var writer = XmlWriter.Create(sb))
                    {
                        writer.WriteStartElement("AccessControlEntries");
                        for (int i = 0; i < entries.Length; i++)
                        {
                            writer.WriteStartElement("AccessControlEntry");
                            writer.WriteAttributeString("Sid", entries[i].Sid);
                            writer.WriteAttributeString("ActionId", entries[i].ActionId);
                            writer.WriteAttributeString("AccessDeny", entries[i].AccessDeny.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    // The XML is bound only after the using block has disposed and flushed the
                    // writer.
                    BindXml("@entries", sb.ToString());
                }

                // The same single-row contract as RegisterObject applies: a missing row, an extra
                // row or an extra result set throws.
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Mirrors AddPermission but calls security_delete_access_entry, sending the same XML shape
        /// for entries and no replace flag. A null or empty array again binds SQL NULL.
        /// </summary>
        public bool RemovePermissions(Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_delete_access_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", securityToken, 260, false, SqlDbType.NVarChar);
                BindNameType("@object_name", objectName, false);
                BindGuidType("@session_id", sessionId.ToString());
                if (entries == null || entries.Length == 0)
                    BindNullValue("@entries", SqlDbType.Xml);
                else
                {
                    var sb = new StringBuilder();
                    using (var writer = XmlWriter.Create(sb))
                    {
                        writer.WriteStartElement("AccessControlEntries");
                        for (int i = 0; i < entries.Length; i++)
                        {
                            writer.WriteStartElement("AccessControlEntry");
                            writer.WriteAttributeString("Sid", entries[i].Sid);
                            writer.WriteAttributeString("ActionId", entries[i].ActionId);
                            writer.WriteAttributeString("AccessDeny", entries[i].AccessDeny.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    BindXml("@entries", sb.ToString());
                }

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Matrix permissions are stored as a security attribute rather than as regular entries.
        /// The checks run before ExecuteRetryable, so invalid input throws without touching the
        /// database. An empty array returns false; more than one entry, or any action other than
        /// GENERIC_READ, throws ArgumentException.
        /// </summary>
        public bool AddMatrixPermission(string idMatrix, string objectName, AccessControlEntry[] entries, bool replace, Guid sessionId)
        {
            if (entries.Length == 0)
                return false;
            if (entries.Length > 1)
                throw new ArgumentException("AddMatrixPermission only expects one AccessControlEntry");

            AccessControlEntry ace = entries[0];
            if (ace.ActionId != "GENERIC_READ")
                throw new ArgumentException("Matrix only supports GENERIC_READ security access");

            return Connection.ExecuteRetryable(() =>
            {
                // GENERIC_READ is written as the MATRIXVISIBLE attribute with value True, and
                // QueryMatrixPermissionEntry maps MATRIXVISIBLE back to GENERIC_READ when reading.
                // The entry's Sid is bound as @IDRole through BindGuidType, and the matrix name is
                // limited to 250 characters.
                PrepareStoredProcedure("security_create_matrix_access_entry");
                BindString("@SecurityAtribute", "MATRIXVISIBLE", 100, false, SqlDbType.NVarChar);
                BindGuidType("@IDRole", ace.Sid);
                BindGuidType("@IDMatrix", idMatrix);
                BindString("@Value", "True", 256, false, SqlDbType.NVarChar);
                BindBoolean("@replace", replace);
                BindString("@MatrixName", objectName, 250, false, SqlDbType.NVarChar);
                BindGuidType("@session_id", sessionId.ToString());

                // Reads the one row carrying security_changed, rejecting a missing row or any
                // extra row or result set.
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Removes the MATRIXVISIBLE attribute for the role in the first entry. An empty array
        /// returns false without a database call. Only entries[0] is examined and used; a
        /// non-GENERIC_READ action there throws NotImplementedException.
        /// </summary>
        public bool RemoveMatrixPermissions(string idMatrix, string objectName, AccessControlEntry[] entries, Guid sessionId)
        {
            if (entries.Length == 0)
                return false;

            AccessControlEntry ace = entries[0];
            if (ace.ActionId != "GENERIC_READ")
                throw new System.NotImplementedException("Matrix only supports GENERIC_READ security access");

            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_delete_matrix_access_entry");
                BindString("@SecurityAtribute", "MATRIXVISIBLE", 260, false, SqlDbType.NVarChar);
                BindGuidType("@IDRole", ace.Sid);
                BindGuidType("@IDMatrix", idMatrix);
                BindString("@MatrixName", objectName, 250, false, SqlDbType.NVarChar);
                BindGuidType("@session_id", sessionId.ToString());

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    throw new SecurityDatabaseConfigMissingRowException();

                bool invalidateState = UpdateSecurityColumns.Bind(reader);

                if (reader.Read() || reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return invalidateState;
            });
        }

        /// <summary>
        /// Reports whether the role given as securityToken has the MATRIXVISIBLE attribute on the
        /// matrix. It returns true as soon as the procedure returns any row and false when it
        /// returns none; row contents are not read.
        /// </summary>
        public bool QueryMatrixPermission(string securityToken, string matrixId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_matrix_access_entry");
                BindString("@SecurityAtribute", "MATRIXVISIBLE", 260, false, SqlDbType.NVarChar);
                BindGuidType("@IDRole", securityToken);
                BindGuidType("@IDMatrix", matrixId);
                var reader = ExecuteReader();
                if (!reader.Read())
                    return false;

                return true;
            });
        }

        /// <summary>
        /// Lists device time-profile entries for a role and one object, with the object id bound as
        /// NVARCHAR(300). Only the current result set is read, through GetCurrent, and its Items
        /// list is returned.
        /// </summary>
        public List<AccessControlDeviceTimeProfileEntry> QueryDeviceTimeProfile(string roleId, string objectId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_entries_device_time_profile");
                BindUniqueIdentifier("@role_id", roleId);
                BindString("@object_id", objectId.ToString(), 300, false, SqlDbType.NVarChar);

                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlEntryDeviceTimeProfileBinder());
                return result.GetCurrent<AccessControlDeviceTimeProfileEntry>().Items;
            });
        }

        /// <summary>
        /// Batch form of QueryDeviceTimeProfile. The object ids are sent as GUID strings in one id
        /// table via BindIdTable, so a single call covers the whole set.
        /// </summary>
        public List<AccessControlDeviceTimeProfileEntry> QueryTimeProfiles(string roleId, HashSet<Guid> objectIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_entries_device_time_profiles");
                BindUniqueIdentifier("@role_id", roleId);
                BindIdTable("@object_ids", objectIds.Select(id => id.ToString()));

                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlEntryDeviceTimeProfileBinder());
                return result.GetCurrent<AccessControlDeviceTimeProfileEntry>().Items;
            });
        }

        /// <summary>
        /// Lists the device time-profile entries of every role for a single object, with the object
        /// id bound as a uniqueidentifier.
        /// </summary>
        public List<AccessControlDeviceTimeProfileEntry> QueryTimeProfilesAllRoles(Guid objectId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_entries_device_time_profiles_all_roles");
                BindUniqueIdentifier("@object_id", objectId);

                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlEntryDeviceTimeProfileBinder());
                return result.GetCurrent<AccessControlDeviceTimeProfileEntry>().Items;
            });
        }

        /// <summary>
        /// Maps device time-profile rows, where time_profile_id is the only column read as
        /// nullable. A NULL becomes string.Empty in TimeProfileId, and UpdateDeviceTimeProfile
        /// turns an empty id back into NULL. A read-then-write round trip therefore keeps a missing
        /// profile as NULL.
        /// </summary>
        class AccessControlEntryDeviceTimeProfileBinder : ObjectBinder<AccessControlDeviceTimeProfileEntry>
        {
            DatabaseColumnBinder LastModifiedColumn = new DatabaseColumnBinder("last_modified");
            DatabaseColumnBinder ActionIdColumn = new DatabaseColumnBinder("action_name");
            DatabaseColumnBinder RoleIdColumn = new DatabaseColumnBinder("role_id");
            DatabaseColumnBinder DeviceIdColumn = new DatabaseColumnBinder("device_id");
            DatabaseColumnBinder ValueColumn = new DatabaseColumnBinder("value");
            DatabaseColumnBinder TimeProfileIdColumn = new DatabaseColumnBinder("time_profile_id");
            DatabaseColumnBinder TimeBackwardColumn = new DatabaseColumnBinder("time_backward");
            DatabaseColumnBinder IsDefaultColumn = new DatabaseColumnBinder("is_default");

            protected override AccessControlDeviceTimeProfileEntry Bind()
            {
                // All columns are read into locals before the object is built. role_id and
                // device_id arrive through GetGuid(...).ToGuid().
                DateTime lastModified = LastModifiedColumn.GetDateTime(Reader);
                string actionId = ActionIdColumn.GetString(Reader);
                Guid roleId = RoleIdColumn.GetGuid(Reader).ToGuid();
                Guid deviceId = DeviceIdColumn.GetGuid(Reader).ToGuid();
                string value = ValueColumn.GetString(Reader);
                bool isDefault = IsDefaultColumn.GetBoolean(Reader);
                int timeBackward = TimeBackwardColumn.GetInt32(Reader);
                string timeProfileId = TimeProfileIdColumn.GetString(Reader, true);
                
                return new AccessControlDeviceTimeProfileEntry
                {
                    LastModified = lastModified,
                    ActionId = actionId,
                    RoleId = roleId,
                    DeviceId = deviceId,
                    Value = value,
                    TimeProfileId = timeProfileId ?? string.Empty,
                    TimeBackward = timeBackward,
                    IsDefaultTimeProfile = isDefault
                };
            }
        }
        
        
        /// <summary>
        /// Non-device counterpart of QueryTimeProfiles. It needs the namespace as well as the role,
        /// and returns entries keyed by object id and action name.
        /// </summary>
        public List<AccessControlTimeProfileObjectEntry> QueryNonDeviceTimeProfiles(Guid namespaceId, string roleId, HashSet<Guid> objectIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_time_profile_entries");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindUniqueIdentifier("@role_id", roleId);
                BindIdTable("@object_ids", objectIds.Select(id => id.ToString()));

                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlTimeProfileObjectEntryBinder());
                return result.GetCurrent<AccessControlTimeProfileObjectEntry>().Items;
            });
        }
        /// <summary>
        /// Reads one object's time-profile entries for all roles. The object Guid is sent as text
        /// in NVARCHAR(100) rather than as a uniqueidentifier. Rows go through the role-aware
        /// binder, which fills RoleId but not ObjectId.
        /// </summary>
        public List<AccessControlTimeProfileObjectEntry> QueryNonDeviceTimeProfilesAllRoles(Guid namespaceId, Guid objectId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_time_profile_entries_all_roles");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId.ToString(), 100, false, SqlDbType.NVarChar);
               

                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new AccessControlTimeProfileObjectEntryRoleBinder());
                return result.GetCurrent<AccessControlTimeProfileObjectEntry>().Items;
            });
        }
        
        /// <summary>
        /// Maps object_id, action_name, timeprofile_id and is_default. The nullable timeprofile_id
        /// is passed through as read, so it may be null, unlike in the device binder. The column
        /// name here is timeprofile_id, not the device binder's time_profile_id.
        /// </summary>
        class AccessControlTimeProfileObjectEntryBinder : ObjectBinder<AccessControlTimeProfileObjectEntry>
        {
            DatabaseColumnBinder ObjectIdColumn = new DatabaseColumnBinder("object_id");
            DatabaseColumnBinder ActionIdColumn = new DatabaseColumnBinder("action_name");
            DatabaseColumnBinder TimeProfileId = new DatabaseColumnBinder("timeprofile_id");
            DatabaseColumnBinder IsDefaultColumn = new DatabaseColumnBinder("is_default");

            protected override AccessControlTimeProfileObjectEntry Bind()
            {
                string objectId = ObjectIdColumn.GetString(Reader).ToString();
                string actionId = ActionIdColumn.GetString(Reader);
                string timeProfileId = TimeProfileId.GetString(Reader, true);
                bool isDefault = IsDefaultColumn.GetBoolean(Reader);
                
                return new AccessControlTimeProfileObjectEntry
                {
                    ObjectId = objectId,
                    ActionName = actionId,
                    TimeProfileId = timeProfileId,
                    IsDefaultTimeProfile = isDefault
                };
            }
        }
        /// <summary>
        /// Variant for the all-roles query. It does not read object_id and reads role_id as a
        /// string instead.
        /// </summary>
        class AccessControlTimeProfileObjectEntryRoleBinder : ObjectBinder<AccessControlTimeProfileObjectEntry>
        {
            DatabaseColumnBinder ActionIdColumn = new DatabaseColumnBinder("action_name");
            DatabaseColumnBinder TimeProfileId = new DatabaseColumnBinder("timeprofile_id");
            DatabaseColumnBinder IsDefaultColumn = new DatabaseColumnBinder("is_default");
            DatabaseColumnBinder RoleIdColumn = new DatabaseColumnBinder("role_id");
            protected override AccessControlTimeProfileObjectEntry Bind()
            {
                string actionId = ActionIdColumn.GetString(Reader);
                string timeProfileId = TimeProfileId.GetString(Reader, true);
                bool isDefault = IsDefaultColumn.GetBoolean(Reader);
                string roleId = RoleIdColumn.GetString(Reader);

                return new AccessControlTimeProfileObjectEntry
                {
                    ActionName = actionId,
                    TimeProfileId = timeProfileId,
                    IsDefaultTimeProfile = isDefault,
                    RoleId = roleId
                };
            }
        }

        /// <summary>
        /// Saves one device time-profile entry. A null or empty TimeProfileId is bound as NULL,
        /// with the nullable flag set in both branches. TimeBackward and IsDefaultTimeProfile are
        /// stored as given, and the device name goes through BindNameType.
        /// </summary>
        public void UpdateDeviceTimeProfile(AccessControlDeviceTimeProfileEntry entry, string deviceName, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_update_access_entry_device_time_profile");
                BindGuidType("@roleId", entry.RoleId);
                BindGuidType("@deviceId", entry.DeviceId);
                BindNameType("@deviceName", deviceName);
                BindString("@actionName", entry.ActionId, 100, false, SqlDbType.NVarChar);
                BindString("@value", entry.Value, 256, false, SqlDbType.NVarChar);
                // An empty id is folded into NULL here because
                // AccessControlEntryDeviceTimeProfileBinder represents a stored NULL as
                // string.Empty.
                if (string.IsNullOrEmpty(entry.TimeProfileId))
                    BindGuidType("@timeProfileId", (string)null, true);
                else
                    BindGuidType("@timeProfileId", entry.TimeProfileId, true);

                BindInt("@timeBackward", entry.TimeBackward);
                BindBoolean("@isDefault", entry.IsDefaultTimeProfile);
                BindGuidType("@session_id", sessionId.ToString());
                
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Sets the inheritance parent of an object. parentObjectId may be null and is bound as a
        /// nullable NVARCHAR(260).
        /// </summary>
        public void SetInheritance(Guid namespaceId, string securityToken, string parentObjectId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_set_inheritance");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", securityToken, 260, false, SqlDbType.NVarChar);
                BindString("@parent_object_id", parentObjectId, 260, true, SqlDbType.NVarChar);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Asks the database whether userSid may perform actionId on the object; the two legacy
        /// arguments are optional nullable strings. The scalar result is unboxed straight to bool.
        /// A null result therefore throws NullReferenceException and DBNull throws
        /// InvalidCastException, rather than either yielding false.
        /// </summary>
        public bool HasPermission(Guid namespaceId, string userSid, string actionId,
                                    string securityToken, string legacySecurityArea, string legacySecurityAttributeId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_is_permitted");
                BindUniqueIdentifier("namespace_id", namespaceId);
                BindSid("@user_sid", userSid);
                BindString("@action_name", actionId, 260, false, SqlDbType.NVarChar);
                BindString("@object_id", securityToken, 300, false, SqlDbType.NVarChar);
                BindString("@legacy_security_area", legacySecurityArea, 260, true, SqlDbType.NVarChar);
                BindString("@legacy_security_attribute", legacySecurityAttributeId, 260, true, SqlDbType.NVarChar);
                return (bool)ExecuteScalar();
            });
        }
        /// <summary>
        /// Returns the namespace id for a security token as text, or null when the scalar query
        /// returns no value; the text comes from the value's own ToString.
        /// </summary>
        public string GetSecurityNamespaceIdFromToken(string securityToken)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_namespace_from_token");
                BindString("@object_id", securityToken, 260, false, SqlDbType.NVarChar);
                object result = ExecuteScalar();
                if (result == null)
                    return null;
                else
                    return result.ToString();
            });
        }

        /// <summary>
        /// Reads only security_token. It serves as the second binder of QuerySecurityAces when
        /// inheritance information is requested.
        /// </summary>
        class NoInheritanceBinder : ObjectBinder<string>
        {
            DatabaseColumnBinder TokenColumn = new DatabaseColumnBinder("security_token");
            protected override string Bind()
            {
                return TokenColumn.GetString(Reader);
            }
        }

        /// <summary>
        /// Takes no parameters and returns a collection of ObjectToken rows, each pairing object_id
        /// with token.
        /// </summary>
        public ResultCollection QueryPrivateViewGroupTokens()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_private_viewgroup_tokens");
                var result = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                result.AddBinder(new ObjectTokenBinder());
                return result;
            });
        }

        class ObjectTokenBinder : ObjectBinder<ObjectToken>
        {
            DatabaseColumnBinder ObjectIdColumn = new DatabaseColumnBinder("object_id");
            DatabaseColumnBinder TokenColumn = new DatabaseColumnBinder("token");
            protected override ObjectToken Bind()
            {
                return new ObjectToken
                {
                    ObjectId = ObjectIdColumn.GetString(Reader).ToString(),
                    Token = TokenColumn.GetString(Reader).ToString()
                };
            }
        }

        /// <summary>
        /// Returns every object id the procedure lists for the namespace. userDefined is sent as an
        /// int, 1 for true and 0 for false. Rows are read in order through QuerySecurityObject into
        /// an array, which is empty when no rows come back.
        /// </summary>
        public string[] QuerySecurityObjects(Guid namespaceId, bool userDefined)
        {
            return Connection.ExecuteRetryable<string[]>(() =>
            {
                PrepareStoredProcedure("security_query_objectids");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindInt("@userDefined", (userDefined)?1:0);
                DatabaseDataReader reader = ExecuteReader();
                List<string> ids = new List<string>();
                while (reader.Read())
                {
                    ids.Add(QuerySecurityObject.Bind(reader));
                }
                return ids.ToArray();
            });
        }

        /// <summary>
        /// Returns (object_id, full_path) pairs, one per row, in the order the procedure returns
        /// them.
        /// </summary>
        public List<Tuple<string, string>> QuerySecurityObjectMaps(Guid namespaceId)
        {
            return Connection.ExecuteRetryable<List<Tuple<string, string>>>(() =>
            {
                PrepareStoredProcedure("security_query_objectid_maps");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                DatabaseDataReader reader = ExecuteReader();
                List<Tuple<string, string>> objectMaps = new List<Tuple<string, string>>();
                while (reader.Read())
                {
                    objectMaps.Add(QuerySecurityObjectMap.Bind(reader));
                }
                return objectMaps;
            });
        }

        /// <summary>
        /// The static column binders are created once for the type and shared by every call.
        /// </summary>
        static class QuerySecurityObjectMap
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("object_id");
            static DatabaseColumnBinder FullPath = new DatabaseColumnBinder("full_path");

            public static Tuple<string, string> Bind(VideoOS.Utilities.Database.DatabaseDataReader reader)
            {
                var objectId = ObjectId.GetString(reader);
                var fullPath = FullPath.GetString(reader);

                return new Tuple<string, string>(objectId, fullPath);
            }
        }

        /// <summary>
        /// Six namespaces that route to the device-specific procedures, tested by
        /// QueryRolePermissionsForObjects and QueryPermissionsForObject. Matrix is checked before
        /// this set is consulted. Any namespace that is neither Matrix nor in this set goes to the
        /// non-device procedures.
        /// </summary>
        static HashSet<Guid> _deviceSecurityNamespaces = new HashSet<Guid>
        {
            SecurityNamespaceIdentifier.Camera,
            SecurityNamespaceIdentifier.Microphone,
            SecurityNamespaceIdentifier.Speaker,
            SecurityNamespaceIdentifier.Metadata,
            SecurityNamespaceIdentifier.Input,
            SecurityNamespaceIdentifier.Output,
        };


        /// <summary>
        /// Reads the object_id column of the current row for QuerySecurityObjects.
        /// </summary>
        static class QuerySecurityObject
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("object_id");
            
            public static string Bind(VideoOS.Utilities.Database.DatabaseDataReader reader)
            {
                return ObjectId.GetString(reader);
            }
        }

        /// <summary>
        /// Maps object_id and action_name for the per-role queries. RoleId is left unset because
        /// the role is the one the caller passed in.
        /// </summary>
        static class QueryRolePermissionEntry
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("object_id");
            static DatabaseColumnBinder ActionName = new DatabaseColumnBinder("action_name");

            public static RolePermissionObjectEntry Bind(DatabaseDataReader reader)
            {
                return new RolePermissionObjectEntry
                {
                    ObjectId = ObjectId.GetString(reader),
                    ActionName = ActionName.GetString(reader),
                };
            }
        }

        /// <summary>
        /// All-roles variant that also fills RoleId from role_id.
        /// </summary>
        static class QueryRolePermissionEntryAll
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("object_id");
            static DatabaseColumnBinder ActionName = new DatabaseColumnBinder("action_name");
            static DatabaseColumnBinder RoleId = new DatabaseColumnBinder("role_id");

            public static RolePermissionObjectEntry Bind(DatabaseDataReader reader)
            {
                return new RolePermissionObjectEntry
                {
                    ObjectId = ObjectId.GetString(reader),
                    ActionName = ActionName.GetString(reader),
                    RoleId = RoleId.GetString(reader),
                };
            }
        }




        /// <summary>
        /// Reads matrix rows, whose columns are IDMatrix and SecurityAttributeID. MATRIXVISIBLE is
        /// reported as GENERIC_READ, the only action AddMatrixPermission accepts; any other
        /// attribute id passes through unchanged.
        /// </summary>
        static class QueryMatrixPermissionEntry
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("IDMatrix");
            static DatabaseColumnBinder ActionName = new DatabaseColumnBinder("SecurityAttributeID");

            public static RolePermissionObjectEntry Bind(DatabaseDataReader reader)
            {

                // The attribute is read once into a local before it is compared and mapped.
                var actionName = ActionName.GetString(reader);
                return new RolePermissionObjectEntry
                {
                    ObjectId = ObjectId.GetString(reader),
                    ActionName = actionName == "MATRIXVISIBLE" ? "GENERIC_READ" : actionName,
                };
            }
        }

        /// <summary>
        /// Applies the same MATRIXVISIBLE to GENERIC_READ translation as QueryMatrixPermissionEntry
        /// and adds the role from IDRole, for the all-roles matrix query.
        /// </summary>
        static class QueryMatrixRolePermissionEntry
        {
            static DatabaseColumnBinder ObjectId = new DatabaseColumnBinder("IDMatrix");
            static DatabaseColumnBinder ActionName = new DatabaseColumnBinder("SecurityAttributeID");
            static DatabaseColumnBinder Role = new DatabaseColumnBinder("IDRole");

            public static RolePermissionObjectEntry Bind(DatabaseDataReader reader)
            {

                var actionName = ActionName.GetString(reader);
                return new RolePermissionObjectEntry
                {
                    ObjectId = ObjectId.GetString(reader),
                    RoleId = Role.GetString(reader),
                    ActionName = actionName == "MATRIXVISIBLE" ? "GENERIC_READ" : actionName,
                };
            }
        }

        /// <summary>
        /// Reads security_changed. RegisterObject, UnregisterObject and the permission add and
        /// remove methods return this flag after confirming there is exactly one row.
        /// </summary>
        static class UpdateSecurityColumns
        {
            static DatabaseColumnBinder SecurityChanged = new DatabaseColumnBinder("security_changed");

            public static bool Bind(DatabaseDataReader reader)
            {
                return SecurityChanged.GetBoolean(reader);
            }
        }
        
        /// <summary>
        /// Returns the objects and actions a role has permissions on, choosing one of three
        /// procedures by namespace. For Matrix, objectIds is ignored and all matrix attributes of
        /// the role are returned. Device namespaces and all others send objectIds as an id table to
        /// separate procedures. Each branch returns an array that is empty when nothing matches.
        /// </summary>
        public RolePermissionObjectEntry[] QueryRolePermissionsForObjects(Guid namespaceId, string roleId, HashSet<Guid> objectIds)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Matrix)
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_matrix_role_access_entries");
                    BindGuidType("@IDRole", roleId);

                    DatabaseDataReader reader = ExecuteReader();
                    List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                    while (reader.Read())
                    {
                        ids.Add(QueryMatrixPermissionEntry.Bind(reader));
                    }
                    return ids.ToArray();
                });
            }

            // Device and non-device results both carry object_id and action_name, so both branches
            // share QueryRolePermissionEntry.
            if (_deviceSecurityNamespaces.Contains(namespaceId))
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_access_entries_for_objectids");
                    BindUniqueIdentifier("@namespace_id", namespaceId);
                    BindGuidType("@role_id", roleId);
                    BindIdTable("@object_ids", objectIds.Select(id => id.ToString()));

                    DatabaseDataReader reader = ExecuteReader();
                    List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                    while (reader.Read())
                    {
                        ids.Add(QueryRolePermissionEntry.Bind(reader));
                    }
                    return ids.ToArray();
                });
            }
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_non_device_role_access_entries");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindGuidType("@role_id", roleId);
                BindIdTable("@object_ids", objectIds.Select(id => id.ToString()));

                DatabaseDataReader reader = ExecuteReader();
                List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                while (reader.Read())
                {
                    ids.Add(QueryRolePermissionEntry.Bind(reader));
                }
                return ids.ToArray();
            });
        }

        /// <summary>
        /// Returns every role's permissions on one object, using the same three-way split by
        /// namespace. Rows include RoleId, and for Matrix the attribute is translated to
        /// GENERIC_READ by QueryMatrixRolePermissionEntry.
        /// </summary>
        public RolePermissionObjectEntry[] QueryPermissionsForObject(Guid namespaceId, Guid objectId)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Matrix)
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_matrix_access_entry_all_roles");
                    // Here the Guid overload of BindGuidType is used for the matrix id.
                    BindGuidType("@IDMatrix", objectId);

                    DatabaseDataReader reader = ExecuteReader();
                    List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                    while (reader.Read())
                    {
                        ids.Add(QueryMatrixRolePermissionEntry.Bind(reader));
                    }
                    return ids.ToArray();
                });
            }
            if (_deviceSecurityNamespaces.Contains(namespaceId))
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_access_entries_for_objectid_all_roles");
                    BindUniqueIdentifier("@namespace_id", namespaceId);
                    BindGuidType("@object_id", objectId);

                    DatabaseDataReader reader = ExecuteReader();
                    List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                    while (reader.Read())
                    {
                        ids.Add(QueryRolePermissionEntryAll.Bind(reader));
                    }
                    return ids.ToArray();
                });
            }
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_non_device_role_access_entries_all_roles");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindGuidType("@object_id", objectId);

                DatabaseDataReader reader = ExecuteReader();
                List<RolePermissionObjectEntry> ids = new List<RolePermissionObjectEntry>();
                while (reader.Read())
                {
                    ids.Add(QueryRolePermissionEntryAll.Bind(reader));
                }
                return ids.ToArray();
            });
        }

        /// <summary>
        /// Sends the object ids as an id table and returns the first column of each result row as a
        /// string. Which ids come back is decided by security_verify_objectIds.
        /// </summary>
        public List<string> VerifySecurityObjects(Guid namespaceId, HashSet<Guid> objectIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_verify_objectIds");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindIdTable("@object_ids", objectIds.Select(id => id.ToString()));
                DatabaseDataReader reader = ExecuteReader();
                List<string> ids = new List<string>();
                while (reader.Read())
                {
                    // The column is read by position 0 rather than by name, so this depends on the
                    // procedure's column order.
                    ids.Add(reader.GetString(0));
                }
                return ids;
            });
        }

        /// <summary>
        /// Removes the identity given by userSid through security_remove_identity; nothing is read
        /// back.
        /// </summary>
        public void RemoveUser(string userSid)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_remove_identity");
                BindSid("@user_sid", userSid);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Checks time-based access for a set of ACEs at the current UTC time. Any ACE without a
        /// time-profile entry, or whose effective profile id is null, grants access at once.
        /// Otherwise the profile ids are collected, and access is granted if at least one existing
        /// profile evaluates true. An empty array, or ACEs that yield no ids, give false.
        /// </summary>
        public bool TimeBasedSecurityIsPermitted(Guid namespaceId, string objectId, string actionId, AccessControlEntry[] accessControlEntry)
        {
            var timeProfileGuids = new List<Guid>();
            // First get all time profiles
            foreach (AccessControlEntry access in accessControlEntry)
            {
                // Each ACE triggers its own database query, and the loop can return true before
                // reaching later ACEs.
                var entry = QueryAccessTimeProfileEntryIsPermitted(namespaceId, objectId, access.Sid, actionId);
                if (entry == null)
                    return true; //no time profile, just return true

                // Default-profile entries resolve through the role's default profile, which
                // requires the Sid to parse as a GUID. A Sid that does not parse contributes
                // nothing, nor does a default id that is not a GUID (QueryDefaultTimeProfile then
                // returns null), and the loop moves on.
                if (entry.IsDefaultTimeProfile)
                {
                    Guid guid;
                    if(Guid.TryParse(access.Sid, out guid))
                    {
                        var defaultProfile = QueryDefaultTimeProfile(new Guid(access.Sid));
                        if (defaultProfile != null)
                        {
                            // QueryDefaultTimeProfile returns a profile with a null id when the
                            // role has no default row or a NULL id. Such a role therefore grants
                            // access here.
                            if(defaultProfile.TimeProfileId == null)
                                return true; // No time default profile
                            
                            timeProfileGuids.Add(new Guid(defaultProfile.TimeProfileId));
                        }
                    }
                }
                else
                {
                    if(entry.TimeProfileId == null)
                        return true; //no time profile, just return true
                    
                    timeProfileGuids.Add(new Guid(entry.TimeProfileId));    
                }
            }

            // Check if all time profiles are valid
            if (timeProfileGuids.Count == 0)
                return false; //no quired time profile

            // quiredGuids records ids that already evaluated false, so duplicates across ACEs are
            // not re-queried. With ids [P, P, Q], P is evaluated once, the second P is skipped,
            // and Q decides.
            var quiredGuids = new List<Guid>();
            // One timestamp is taken before the loop so every profile is judged against the same
            // instant.
            var evaluationTimeUtc = DateTime.UtcNow;
            
            foreach (Guid timeProfileGuid in timeProfileGuids)
            {
                if(quiredGuids.Contains(timeProfileGuid))
                    continue; // Allready quired

                // A profile missing from the database is skipped and not recorded in quiredGuids,
                // so a repeated missing id is looked up again.
                var timeProfile = QueryTimeProfile(timeProfileGuid);
                if (timeProfile == null)
                    continue; // Could not found profile, it might have been deleted
                
                // The first profile that evaluates true ends the check; only profiles that
                // evaluated false reach the Add below.
                if (VideoOS.Common.SharedTimeProfile.TimeProfileManager.EvaluateTimeProfile(timeProfile.Definition, timeProfile.TimeProfileType, evaluationTimeUtc))
                    return true;

                quiredGuids.Add(timeProfileGuid);
            }

            return false; // None of the time profiles were valid or exist
        }

        /// <summary>
        /// Returns the time-profile setting for one object, action and sid, or null when the
        /// procedure returns no row. The row is mapped by AccessControlTimeProfileColumns. A
        /// further result set throws, while further rows in the first set are not read.
        /// </summary>
        public AccessControlTimeProfile QueryAccessTimeProfileEntryIsPermitted(Guid namespaceId, string objectId, string userSid, string actionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_time_profile_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 300, false, SqlDbType.NVarChar);
                BindString("@action_name", actionId, 260, false, SqlDbType.NVarChar);
                BindSid("@user_sid", userSid);

                DatabaseDataReader reader = ExecuteReader();
                // This instance is replaced by the bound row, or discarded when null is returned.
                AccessControlTimeProfile timeProfile = new AccessControlTimeProfile();
                if (!reader.Read())
                    return null;

                timeProfile = AccessControlTimeProfileColumns.Bind(reader);

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return timeProfile;
            });
        }

        /// <summary>
        /// Decides time-based access for one role at evaluationTime and reports the profile used
        /// through timeProfileId. When the legacy procedure finds a row, that legacy application
        /// profile takes precedence over the namespace entry. A missing entry, a non-GUID role id
        /// or a null default-profile result denies access; a null profile id grants it.
        /// </summary>
        public bool TimeBasedSecurityIsPermitted(Guid namespaceId, string objectId, string roleId, string actionId, DateTime evaluationTime, out string timeProfileId)
        {
            // Every return path leaves timeProfileId either as set here or as overwritten by the
            // legacy lookup and the branches below.
            timeProfileId = null;
            // First get time profile
            if (!GetLegacyApplicationTimeProfile(roleId, actionId, out timeProfileId))
            {
                // Reached only when the legacy procedure returned no row. roleId is passed as the
                // user sid and bound through BindSid.
                var entry = QueryAccessTimeProfileEntryIsPermitted(namespaceId, objectId, roleId, actionId);
                
                if (entry == null)
                    return false;

                if (entry.IsDefaultTimeProfile)
                {
                    Guid guid;
                    if (Guid.TryParse(roleId, out guid) == false)
                        return false; // Not a guid!
                    
                    var defaultProfile = QueryDefaultTimeProfile(guid);
                    if (defaultProfile == null)
                        return false; // No time default profile
                    if(defaultProfile.TimeProfileId == null)
                        return true; // No time default profile
                    
                    // The id is reported through the out parameter even if the profile later turns
                    // out to be missing.
                    timeProfileId = defaultProfile.TimeProfileId;
                }
                else
                {
                    if(entry.TimeProfileId == null)
                        return true; //no time profile, just return true
                    
                    timeProfileId = entry.TimeProfileId;
                }
            }

            // Check if we got a profile time
            if (timeProfileId == null)
                return true; //no time profile, just return true
            
            // new Guid throws FormatException if the chosen id, legacy or not, is not GUID text.
            var timeProfile = QueryTimeProfile(new Guid(timeProfileId));

            // A profile id that points to no stored profile denies access.
            if (timeProfile == null)
                return false; // none of their time profiles were valid or exist
            // For example, a legacy row for role R naming profile T means the namespace entry is
            // never consulted, and T alone decides at evaluationTime.
            if (VideoOS.Common.SharedTimeProfile.TimeProfileManager.EvaluateTimeProfile(timeProfile.Definition, timeProfile.TimeProfileType, evaluationTime))
                return true;

            return false;
        }

        /// <summary>
        /// Looks up a legacy application-level profile for a role and attribute name. It returns
        /// false with a null id when there is no row, true with null when the first column is NULL,
        /// and true with the IDTimeProfile value otherwise. A second row throws.
        /// </summary>
        bool GetLegacyApplicationTimeProfile(string roleId, string attributeName, out string timeProfileId)
        {
            // The lambda returns a value tuple because a lambda cannot assign the method's out
            // parameter; the tuple is unpacked after ExecuteRetryable returns.
            var result = Connection.ExecuteRetryable(() =>
            {
                // Declared inside the delegate so each run starts from null.
                string timeProfile = null;
                PrepareStoredProcedure("security_legacy_GetApplicationTimeProfile");
                BindGuidType("@IDRole", roleId);
                BindNameType("@IDSecurityAttribute", attributeName);
                DatabaseDataReader reader1 = ExecuteReader();
                if (!reader1.Read())
                    return (false, timeProfile);

                // The NULL test looks at column 0 by position, while the value is then read by
                // name as IDTimeProfile.
                if (reader1.IsDBNull(0))
                    return (true, timeProfile);


                timeProfile = new DatabaseColumnBinder("IDTimeProfile").GetString(reader1);
                if (reader1.Read())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return (true, timeProfile);
            });
            timeProfileId = result.Item2;
            return result.Item1;
        }

        /// <summary>
        /// Works like QueryAccessTimeProfileEntryIsPermitted but returns the fuller entry with sid
        /// and action. When no row exists it returns an empty AccessControlTimeProfileEntry instead
        /// of null, so callers get an object in every case.
        /// </summary>
        public AccessControlTimeProfileEntry QueryAccessTimeProfileEntry(Guid namespaceId, string objectId, string identity, string actionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_access_time_profile_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 300, false, SqlDbType.NVarChar);
                BindString("@action_name", actionId, 260, false, SqlDbType.NVarChar);
                BindSid("@user_sid", identity);

                DatabaseDataReader reader = ExecuteReader();
                AccessControlTimeProfileEntry entry = new AccessControlTimeProfileEntry();
                if (reader.Read())
                    entry = AccessControlTimeProfileEntryColumns.Bind(reader);

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return entry;
            });
        }

        /// <summary>
        /// Creates or updates the time-profile setting for an object, action and sid. timeProfileId
        /// is bound with the nullable flag set, and is_default is stored alongside it.
        /// </summary>
        public void CreateUpdateAccessTimeProfileEntry(Guid namespaceId, string objectId, string objectName, string identitySid, string actionId, string timeProfileId, bool isDefaultTimeProfile, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_create_update_access_time_profile_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 300, false, SqlDbType.NVarChar);
                BindNameType("@object_name", objectName, false);
                BindString("@action_name", actionId, 260, false, SqlDbType.NVarChar);
                BindSid("@user_sid", identitySid);
                BindGuidType("@timeprofile_id", timeProfileId, true);
                BindBoolean("@is_default", isDefaultTimeProfile);
                BindGuidType("@session_id", sessionId.ToString());
                
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Removes that setting, passing the object name and session id along with the key fields.
        /// </summary>
        public void DeleteAccessTimeProfileEntry(Guid namespaceId, string objectId, string objectName, string identitySid, string actionId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_delete_access_time_profile_entry");
                BindUniqueIdentifier("@namespace_id", namespaceId);
                BindString("@object_id", objectId, 300, false, SqlDbType.NVarChar);
                BindNameType("@object_name", objectName, false);
                BindString("@action_name", actionId, 260, false, SqlDbType.NVarChar);
                BindSid("@user_sid", identitySid);
                BindGuidType("@session_id", sessionId.ToString());
                
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Loads a time profile by its key, or returns null when it is absent. The key is bound as
        /// text through BindObjectId, and an extra result set throws.
        /// </summary>
        public VmoTimeProfile QueryTimeProfile(Guid timeProfileId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("time_based_security_query_time_profile");
                BindObjectId("@pkid", timeProfileId.ToString());
                var reader = ExecuteReader();
                
                if (!reader.Read())
                    return null;
                
                var timeProfile = VmoTimeProfileColumns.Bind(reader);

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return timeProfile;
            });
        }

        /// <summary>
        /// Returns the role's default time profile. No row yields a DefaultTimeProfile with a null
        /// id rather than null; null is returned only when the stored id is not GUID text. The role
        /// id is bound as CHAR(36), the length of a Guid in its default hyphenated string form.
        /// </summary>
        DefaultTimeProfile QueryDefaultTimeProfile(Guid roleId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_default_time_profile_for_role");
                BindString("@IDRole", roleId.ToString(), 36, false, SqlDbType.Char);
                var reader = ExecuteReader();

                if (!reader.Read())
                    return new DefaultTimeProfile(null);

                var defaultProfile = DefaultTimeProfileColumns.Bind(reader);

                if (reader.NextResult())
                    throw new SecurityDatabaseConfigExtraRowsException();

                return defaultProfile;
            });
        }

        /// <summary>
        /// Holds one stored time profile. Definition and TimeProfileType are the values passed to
        /// TimeProfileManager.EvaluateTimeProfile; the other members are carried along.
        /// </summary>
        internal class VmoTimeProfile
        {
            public DateTime LastModified { get; set; }
            public string TimeProfileId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Definition { get; set; }
            public VideoOS.Common.SharedTimeProfile.TimeProfileType TimeProfileType { get; set; }
        }

        /// <summary>
        /// Maps a time-profile row, with Definition taken from the xml_data column. The type column
        /// is parsed into TimeProfileType by member name, ignoring case. Text that names no member
        /// makes Enum.Parse throw ArgumentException.
        /// </summary>
        static class VmoTimeProfileColumns
        {
            static DatabaseColumnBinder IDTimeProfile = new DatabaseColumnBinder("pkid");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            static DatabaseColumnBinder Definition = new DatabaseColumnBinder("xml_data");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            static DatabaseColumnBinder TimeProfileType = new DatabaseColumnBinder("type");
            
            public static VmoTimeProfile Bind(DatabaseDataReader reader)
            {
                return new VmoTimeProfile
                {
                    TimeProfileId = IDTimeProfile.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    Definition = Definition.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    TimeProfileType =
                        (VideoOS.Common.SharedTimeProfile.TimeProfileType)Enum.Parse(
                            typeof(VideoOS.Common.SharedTimeProfile.TimeProfileType),
                            TimeProfileType.GetString(reader), true)
                };
            }
        }

        #region AccessControlTimeProfile

        /// <summary>
        /// Maps the time-profile entry used by the permission checks. timeprofile_id is read
        /// nullable, with the Guid.Empty string supplied as the third argument. When the result
        /// equals that string, TimeProfileId is not assigned; is_default is read in either case.
        /// </summary>
        static class AccessControlTimeProfileColumns
        {
            static DatabaseColumnBinder TimeProfileId = new DatabaseColumnBinder("timeprofile_id");
            static DatabaseColumnBinder IsDefaultTimeProfile = new DatabaseColumnBinder("is_default");

            public static AccessControlTimeProfile Bind(DatabaseDataReader reader)
            {
                AccessControlTimeProfile item = new AccessControlTimeProfile();
                string timeprofileId = TimeProfileId.GetString(reader, true, Guid.Empty.ToString());
                if (!timeprofileId.Equals(Guid.Empty.ToString()))
                {
                    item.TimeProfileId = timeprofileId.ToString();
                }
                item.IsDefaultTimeProfile = IsDefaultTimeProfile.GetBoolean(reader);

                return item;
            }
        }
        #endregion

        #region AccessControlTimeProfileEntry

        /// <summary>
        /// Handles timeprofile_id the same way as AccessControlTimeProfileColumns, and also reads
        /// action_name as nullable and user_sid as not nullable.
        /// </summary>
        static class AccessControlTimeProfileEntryColumns
        {
            static DatabaseColumnBinder Sid = new DatabaseColumnBinder("user_sid");
            static DatabaseColumnBinder IDAction = new DatabaseColumnBinder("action_name");
            static DatabaseColumnBinder TimeProfileId = new DatabaseColumnBinder("timeprofile_id");
            static DatabaseColumnBinder IsDefaultTimeProfile = new DatabaseColumnBinder("is_default");

            public static AccessControlTimeProfileEntry Bind(DatabaseDataReader reader)
            {
                AccessControlTimeProfileEntry item = new AccessControlTimeProfileEntry();
                item.ActionId = IDAction.GetString(reader, true);
                item.Sid = Sid.GetString(reader, false);
                string timeprofileId = TimeProfileId.GetString(reader, true, Guid.Empty.ToString());
                if (!timeprofileId.Equals(Guid.Empty.ToString()))
                {
                    item.TimeProfileId = timeprofileId.ToString();
                }
                item.IsDefaultTimeProfile = IsDefaultTimeProfile.GetBoolean(reader);

                return item;
            }
        }
        #endregion

        #region DefaultTimeProfile

        /// <summary>
        /// Wraps a role's default profile id. A null TimeProfileId means the role has none, and the
        /// time checks grant access in that case.
        /// </summary>
        class DefaultTimeProfile
        {
            public string TimeProfileId { get; set; }

            public DefaultTimeProfile() { }
            public DefaultTimeProfile(string timeProfileId)
            {
                TimeProfileId = timeProfileId;
            }
        }

        /// <summary>
        /// Reads IDTimeProfile as nullable, and a NULL keeps a null id. Non-null text that does not
        /// parse as a GUID makes the whole result null, which the time checks treat differently
        /// from a null id.
        /// </summary>
        static class DefaultTimeProfileColumns
        {
            static DatabaseColumnBinder IDTimeProfile = new DatabaseColumnBinder("IDTimeProfile");

            public static DefaultTimeProfile Bind(DatabaseDataReader reader)
            {
                DefaultTimeProfile item = new DefaultTimeProfile();
                item.TimeProfileId = IDTimeProfile.GetString(reader, true);
                Guid guid;
                // TryParse only validates; the parsed value is discarded and the id stays as text.
                if (item.TimeProfileId != null && !Guid.TryParse(item.TimeProfileId, out guid))
                    return null;

                return item;
            }
        }
        #endregion
    }
}
