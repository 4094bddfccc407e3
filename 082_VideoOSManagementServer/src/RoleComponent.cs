/*
 * Stores and reads security roles, their member SIDs, claims, a per-user update cache and per-role
 * time-profile settings through named stored procedures. Every database call is one lambda given
 * to Connection.ExecuteRetryable. Inside it, the lambda names a procedure with
 * PrepareStoredProcedure, binds parameters with the inherited Bind* helpers, then runs
 * ExecuteNonQuery, ExecuteScalar or ExecuteReader. Reader rows become objects through the private
 * static *Columns classes, whose binder fields hold the result column names and are shared by
 * every call. Each reader-based query throws if the procedure returns a second result set, and
 * write methods that take a session id pass it on to the procedure as a session-id parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Every method follows the same order: PrepareStoredProcedure, then the Bind* calls for that
    /// procedure's parameters, then exactly one Execute* call. The class declares no fields of its
    /// own; only the static binders in the nested classes persist between calls.
    /// </summary>
    internal sealed class RoleComponent : GeminiResourceComponent, IRoleComponent
    {
        #region Constructor

        /// <summary>
        /// Leaves connection handling to the base class's parameterless constructor.
        /// </summary>
        public RoleComponent()
        {
        }

        /// <summary>
        /// Hands a supplied connection manager to the base class, so the component can run against
        /// a given ISqlConnectionManager.
        /// </summary>
        internal RoleComponent(ISqlConnectionManager sqlConnectinManager)
            : base(sqlConnectinManager)
        {
        }

        #endregion Constructor

        #region IRoleComponent Members

        /// <summary>
        /// Queries all roles in database
        /// </summary>
        /// <returns></returns>
        public Role[] QueryRoles()
        {
            // The whole prepare, bind and read sequence sits inside the lambda. If
            // ExecuteRetryable runs it more than once, each run starts from a fresh
            // PrepareStoredProcedure and a new list rather than appending to an earlier partial
            // result.
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_roles");

                    // The using block disposes the reader whenever the lambda returns or throws,
                    // including when it throws the extra-result-set exception below.
                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Role> Roles = new List<Role>();

                        while (reader.Read())
                        {
                            Roles.Add(RoleColumns.Bind(reader));
                        }

                        // The loop has already drained the rows, so this checks for a second
                        // result set. Any extra set throws
                        // SecurityDatabaseConfigExtraRowsException instead of being ignored. With
                        // no rows the method returns an empty array, not null.
                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return Roles.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries role in database by id
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public Role QueryRoleById(string roleId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_role_by_id");

                    BindGuidType("@IDRole", roleId);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        // A missing role gives null rather than an exception, so callers must
                        // check the result for null.
                        if (!reader.Read())
                        {
                            return null;
                        }

                        Role Role = RoleColumns.Bind(reader);

                        // Only the first row is bound; this check looks for another result set,
                        // not for further rows in this one.
                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return Role;
                    }
                });
        }

        /// <summary>
        /// Queries role in database by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Role QueryRoleByName(string name)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_role_by_name");

                    // The same shape as QueryRoleById, but it matches on @Name instead of the id;
                    // the result is null when no row comes back.
                    BindNameType("@Name", name);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return null;
                        }

                        Role Role = RoleColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return Role;
                    }
                });
        }

        /// <summary>
        /// Queries all role ids in database
        /// </summary>
        /// <returns></returns>
        public string[] QueryRoleIds()
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_role_ids");

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<string> ids = new List<string>();

                        // A local binder for the single IDRole column, created on every run,
                        // unlike the static binders in RoleColumns; the ids are returned as
                        // strings.
                        DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");

                        while (reader.Read())
                        {
                            ids.Add(IDRole.GetString(reader));
                        }

                        if (reader.NextResult())
                        {
                            // This method and the other id-list queries throw
                            // DatabaseConfigExtraRowsException, whereas the Role-, member- and
                            // claim-returning queries throw
                            // SecurityDatabaseConfigExtraRowsException.
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return ids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries the Role ids where it is added as a "dynamic"/display member for user with the passed-in SID.
        /// </summary>
        /// <param name="memberSid"></param>
        /// <returns></returns>
        public Guid[] QueryRoleIdsByUserSidDynamic(string memberSid)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_role_ids_by_user_sid_dynamic");

                    BindSIDType("@SID", memberSid);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Guid> ids = new List<Guid>();

                        DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");

                        while (reader.Read())
                        {
                            // Each IDRole string is parsed with new Guid(string). A value that is
                            // not in a GUID text format throws FormatException and aborts the
                            // whole read.
                            ids.Add(new Guid(IDRole.GetString(reader)));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return ids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries SID where it is added as a "dynamic"/display member for the passed-in Role.
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public string[] QueryUserSidDynamicByRoleId(string roleId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_user_sid_dynamic_by_role_id");

                    BindGuidType("@IDRole", roleId);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<string> SIDs = new List<string>();

                        while (reader.Read())
                        {
                            // Each row is reduced to its SID column by RoleMemberColumns, the same
                            // binder that CallRoleMembersQuery uses.
                            SIDs.Add(RoleMemberColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return SIDs.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries role ids from database by Client Profile ID
        /// </summary>
        /// <returns></returns>
        public string[] QueryRoleIdsByClientProfileId(string parentId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_role_ids_by_client_profile_id");

                    // The client profile id goes in as @IDClientProfile, and the role ids come
                    // back as strings, read the same way as in QueryRoleIds.
                    BindGuidType("@IDClientProfile", parentId);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<string> ids = new List<string>();

                        DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");

                        while (reader.Read())
                        {
                            ids.Add(IDRole.GetString(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return ids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries the Roles with the specified ids from database
        /// </summary>
        /// <returns></returns>
        public Role[] QueryRolesByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_roles_by_ids");

                    // All ids are bound at once through BindIdTable. The returned array has one
                    // Role per row returned and is not checked against ids in count or order.
                    BindIdTable("@roleIds", ids);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Role> Roles = new List<Role>();

                        while (reader.Read())
                        {
                            Roles.Add(RoleColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return Roles.ToArray();
                    }
                });
        }

        /// <summary>
        /// Returns a list of Sids, that has been added to the Role identified by the passed-in Role id.
        /// </summary>
        /// <param name="roleId">Role identifier</param>
        /// <param name="includeDynamicallyAddedIdentities">false if dynamically added memebers should be ignored.  true if dynamically added members should be included.</param>
        /// <returns>List of SIDs</returns>
        public string[] QueryRoleMembers(string roleId, bool includeDynamicallyAddedIdentities)
        {
            // A thin wrapper that differs from QueryRoleMembersWithDeleted only in the procedure
            // name it hands to CallRoleMembersQuery.
            return CallRoleMembersQuery(roleId, includeDynamicallyAddedIdentities, "security_query_role_members");
        }

        /// <summary>
        /// Returns a list of Sids, that has been added to the Role identified by the passed-in Role id, including deleted ones.
        /// </summary>
        /// <param name="roleId">Role identifier</param>
        /// <param name="includeDynamicallyAddedIdentities">false if dynamically added members should be ignored.  true if dynamically added members should be included.</param>
        /// <returns>List of SIDs</returns>
        public string[] QueryRoleMembersWithDeleted(string roleId, bool includeDynamicallyAddedIdentities)
        {
            return CallRoleMembersQuery(roleId, includeDynamicallyAddedIdentities, "security_query_role_members_with_deleted");
        }

        private string[] CallRoleMembersQuery(string roleId, bool includeDynamicallyAddedIdentities, string procName)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure(procName);

                    BindGuidType("@IDRole", roleId, false);

                    BindBoolean("@IncludeDynamicallyAddedIdentities", includeDynamicallyAddedIdentities);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<string> sids = new List<string>();

                        while (reader.Read())
                        {
                            sids.Add(RoleMemberColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return sids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Adds a new Role to the database
        /// </summary>
        /// <param name="newRole"></param>
        /// <returns></returns>
        public string CreateRole(Role newRole)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_create_role");

                    // The id is taken from newRole and returned unchanged after ExecuteNonQuery.
                    // Nothing here generates an id, so the caller has to set newRole.Id before
                    // calling.
                    BindGuidType("@IDRole", newRole.Id);
                    BindNameType("@Name", newRole.Name);
                    BindDescription("@Description", newRole.Description);
                    // Every flag on newRole is written. No session id is bound, unlike the update,
                    // copy-free delete and membership procedures below.
                    BindBoolean("@DualAuthorizationRequired", newRole.DualAuthorizationRequired);
                    BindBoolean("@PtzReservedAsAnonymous", newRole.ShowPtzReservedNameAsAnonymous);
                    BindBoolean("@AllowMobileClientLogOn", newRole.AllowMobileClientLogOn);
                    BindBoolean("@AllowSmartClientLogOn", newRole.AllowSmartClientLogOn);
                    BindBoolean("@AllowWebClientLogOn", newRole.AllowWebClientLogOn);

                    ExecuteNonQuery();

                    return newRole.Id;
                });
        }

        /// <summary>
        /// Updates a Role to the database by roleId
        /// <param name="roleId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="dualAuthorizationRequired"></param>
        /// <param name="showPtzReservedNameAsAnonymous"></param>
        /// <param name="allowMobileClientLogOn"></param>
        /// <param name="allowSmartClientLogOn"></param>
        /// <param name="allowWebClientLogOn"></param>
        /// <param name="sessionId"></param>
        /// </summary>
        public void UpdateRole(string roleId,
            string name,
            string description,
            bool? dualAuthorizationRequired,
            bool? showPtzReservedNameAsAnonymous,
            bool? allowMobileClientLogOn,
            bool? allowSmartClientLogOn,
            bool? allowWebClientLogOn,
            Guid sessionId
            )
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_update_role");

                // Binds the same fields as CreateRole, but name and description get a trailing
                // true argument. Each flag is a bool?, so a caller can pass null for any of them;
                // what null means is left to the procedure.
                BindGuidType("@IDRole", roleId);
                BindNameType("@Name", name, true);
                BindDescription("@Description", description, true);
                BindBoolean("@DualAuthorizationRequired", dualAuthorizationRequired);
                BindBoolean("@PtzReservedAsAnonymous", showPtzReservedNameAsAnonymous);
                BindBoolean("@AllowMobileClientLogOn", allowMobileClientLogOn);
                BindBoolean("@AllowSmartClientLogOn", allowSmartClientLogOn);
                BindBoolean("@AllowWebClientLogOn", allowWebClientLogOn);

                // sessionId is bound in its string form, as in the other write methods;
                // UpdateClientLoginLegacyPermission is the one method that passes the Guid itself.
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Copy an existing Role to the database
        /// </summary>
        /// <param name="newRole"></param>
        /// <param name="sourceRoleId"></param>
        /// <returns></returns>
        public string CopyRole(Role newRole, string sourceRoleId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_copy_role");

                    // Only the source id, the new id, the name and the description are bound. None
                    // of newRole's flag values are passed, so the new role's other settings come
                    // from security_copy_role.
                    BindGuidType("@IDSourceRole", sourceRoleId);
                    BindGuidType("@IDRole", newRole.Id);
                    BindNameType("@Name", newRole.Name);
                    BindDescription("@Description", newRole.Description);

                    ExecuteNonQuery();

                    return newRole.Id;
                });
        }

        /// <summary>
        /// Deletes a Role from the database
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="sessionId"></param>
        public void DeleteRole(string roleId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_delete_role");

                    BindGuidType("@IDRole", roleId);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Adds a member to a Role
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="identity"></param>
        /// <param name="isDynamic">Specifies whether or not the identity should be added as "dynamic/display" members or not.</param>
        /// <param name="sessionId"></param>
        public void AddIdentityToRole(string roleId, Identity identity, bool isDynamic, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_add_role_member");

                    BindGuidType("@IDRole", roleId);
                    BindSIDType("@MemberSID", identity.Sid);
                    // The identity type is narrowed to a byte for @Type, so its numeric value must
                    // lie in 0 to 255 to arrive unchanged.
                    BindByte("@Type", (byte)identity.Type);
                    BindString("@DisplayName", identity.DisplayName, 512, false, SqlDbType.NVarChar);
                    // The description goes through Identity.GetFilteredDescription rather than
                    // being read off identity directly. It is the only string here bound with true
                    // as BindString's fourth argument.
                    BindString("@Description", Identity.GetFilteredDescription(identity), 2048, true, SqlDbType.NVarChar);
                    BindString("@Domain", identity.Domain, 512, false, SqlDbType.NVarChar);
                    BindString("@AccountName", identity.AccountName, 512, false, SqlDbType.NVarChar);
                    BindString("@DistinguishedName", identity.DistinguishedName, 2048, false, SqlDbType.NVarChar);
                    // The timestamp is taken inside the lambda, so each run records its own
                    // current UTC time rather than one fixed before the call.
                    BindDateTime("@CurrentUtcTime", DateTime.UtcNow);
                    // isDynamic marks the membership as the dynamic/display kind that
                    // QueryRoleIdsByUserSidDynamic and QueryUserSidDynamicByRoleId look up.
                    BindBoolean("@IsDynamic", isDynamic);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Removes a Role member
        /// <param name="roleId"></param>
        /// <param name="memberSid"></param>
        /// <param name="removeDynamic">If true, also remove the Role member if it has been added as a "dynamic/display name" user.</param>
        /// <param name="sessionId"></param>
        /// </summary>
        public void RemoveIdentityFromRole(string roleId, string memberSid, bool removeDynamic, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_remove_role_member");

                    // Removal is keyed only by role id and SID. None of the identity details that
                    // AddIdentityToRole stores are needed here.
                    BindGuidType("@IDRole", roleId);
                    BindSIDType("@MemberSID", memberSid);
                    BindBoolean("@RemoveDynamic", removeDynamic);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Attaches a claim, given by provider, name and value, to a role. claimProvider arrives as
        /// a string and is bound with BindUniqueIdentifier, whereas QueryRolesByClaim takes the
        /// provider as a Guid.
        /// </summary>
        public void AddClaimToRole(string roleId, string claimProvider, string claimName, string claimValue, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_role_claim_add");

                    BindGuidType("@IDRole", roleId);
                    BindUniqueIdentifier("@LoginProviderId", claimProvider);
                    // The claim name and value are bound with the same sizes (128 and 512) in the
                    // add, remove and lookup methods, so a change to one should be made in all
                    // three.
                    BindString("@ClaimName", claimName, 128, false, SqlDbType.NVarChar);
                    BindString("@ClaimValue", claimValue, 512, false, SqlDbType.NVarChar);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Mirrors AddClaimToRole: the same provider, name and value plus the session id are sent
        /// to security_role_claim_remove, so the claim is identified by all three values together.
        /// </summary>
        public void RemoveClaimFromRole(string roleId, string claimProvider, string claimName, string claimValue, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_role_claim_remove");

                    BindGuidType("@IDRole", roleId);
                    BindUniqueIdentifier("@LoginProviderId", claimProvider);
                    BindString("@ClaimName", claimName, 128, false, SqlDbType.NVarChar);
                    BindString("@ClaimValue", claimValue, 512, false, SqlDbType.NVarChar);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Returns every claim on a role as Claim objects built by RoleClaimColumns, or an empty
        /// array when no rows come back.
        /// </summary>
        public Claim[] QueryClaimsForRole(string roleId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_role_claim_query_by_role");

                    BindGuidType("@IDRole", roleId);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Claim> Claims = new List<Claim>();

                        while (reader.Read())
                        {
                            Claims.Add(RoleClaimColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return Claims.ToArray();
                    }
                });
        }

        /// <summary>
        /// A reverse lookup that finds the ids of roles carrying a given claim. The provider is
        /// bound with BindGuid, and a single malformed IDRole value throws FormatException for the
        /// whole call.
        /// </summary>
        public Guid[] QueryRolesByClaim(Guid claimProvider, string claimName, string claimValue)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_roles_by_claim");

                    BindGuid("@LoginProviderId", claimProvider);
                    BindString("@ClaimName", claimName, 128, false, SqlDbType.NVarChar);
                    BindString("@ClaimValue", claimValue, 512, false, SqlDbType.NVarChar);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Guid> ids = new List<Guid>();

                        DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");

                        while (reader.Read())
                        {
                            ids.Add(new Guid(IDRole.GetString(reader)));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return ids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Returns full Role objects, bound with RoleColumns, for the given SID.
        /// QueryRoleIdsByUserSidDynamic, by contrast, returns only Guid ids and calls the dynamic
        /// procedure.
        /// </summary>
        public Role[] QueryRolesByUserSid(string memberSid)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("security_query_roles_by_user_sid");

                    BindSIDType("@SID", memberSid);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Role> Roles = new List<Role>();

                        while (reader.Read())
                        {
                            Roles.Add(RoleColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return Roles.ToArray();
                    }
                });
        }

        /// <summary>
        /// Returns a list of UserUpdateInfo for updated users.
        /// This call will also clean up the backing database tables.
        /// </summary>
        /// <returns>List of users with update info</returns>
        public UserUpdateInfo[] UserUpdatedCacheQueryWithCleanup()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_userupdatedcache_query_with_cleanup");

                using (DatabaseDataReader reader = ExecuteReader())
                {
                    List<UserUpdateInfo> updatedUsers = new List<UserUpdateInfo>();

                    while (reader.Read())
                    {
                        // Each row becomes a UserUpdateInfo holding a user id and a last-modified
                        // time, via UserUpdatedCacheColumns.
                        updatedUsers.Add(UserUpdatedCacheColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                    {
                        throw new SecurityDatabaseConfigExtraRowsException();
                    }

                    return updatedUsers.ToArray();
                }
            });
        }

        /// <summary>
        /// Update the shared state on user changes (adding, updated privs, deleting...)
        /// </summary>
        /// <param name="userId">Unique user identifer in the security subsystem</param>
        /// <param name="lastModified">Date and time for the update (for change detection)</param>
        public void UserUpdatedCacheCreateOrUpdate(Guid userId, DateTime lastModified)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_userupdatedcache_create_or_update");

                // Writes the user id and time into the cache that UserUpdatedCacheQueryWithCleanup
                // reads. The time is bound with BindDateTime2, while AddIdentityToRole uses
                // BindDateTime.
                BindUniqueIdentifier("@IDUser", userId);
                BindDateTime2("@LastModified", lastModified);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Update by role the CLP and TimeProfile id corresponsing to the email invite
        /// </summary>
        /// <param name="roleId">inviting role</param>
        /// <param name="timeProfileId">Time profile for the invite</param>
        /// <param name="isDefaultTimeProfile">whether it is the default legacy invite or not</param>
        /// <param name="sessionId">sessiond id for audit logging</param>
        public void UpdateClientLoginLegacyPermission(string roleId, string timeProfileId, bool isDefaultTimeProfile, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_update_client_login_legacy_permission");

                BindGuidType("@IDRole", roleId);
                // The time profile id is bound as a fixed Char of length 36 rather than through
                // BindGuidType. 36 is the length of a GUID in its hyphenated text form: 32 hex
                // digits plus 4 hyphens.
                BindString("@IDTimeProfile", timeProfileId, 36, true, SqlDbType.Char);
                BindBoolean("@IsDefaultTimeProfile", isDefaultTimeProfile);
                // Unlike the other session bindings in this class, the Guid is passed directly
                // rather than as sessionId.ToString(), and the parameter name is spelled
                // @Session_id.
                BindGuidType("@Session_id", sessionId);
                
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Query and return the clent login legacy permission value associated with a certain role
        /// </summary>
        /// <param name="roleId">the role id for query</param>
        /// <returns></returns>
        public string QueryClientLoginLegacyPermission (string roleId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_client_login_legacy_permission");

                BindGuidType("@IDRole", roleId);

                // ExecuteScalar's result is cast to string, so the value must be a string or null;
                // any other type throws InvalidCastException.
                return (string) ExecuteScalar();
           });
        }

        /// <summary>
        /// Query and return the time profile id and IsDeafult flag associated with the
        /// role that can use the client login legacy invite
        /// </summary>
        /// <param name="roleId">the role id for query</param>
        /// <returns>Tuple with time profile id in Item 1 and IsDefault id in Item 2</returns>
        public Tuple<string, bool> QueryClientLoginLegacyPermissionId(string roleId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_query_client_login_legacy_permission_id");

                BindGuidType("@IDRole", roleId);

                using (DatabaseDataReader reader = ExecuteReader())
                {
                    // cLPTuple stays null when no row comes back. The loop overwrites it on every
                    // row, so if there are several rows, the last one wins.
                    Tuple<string, bool> cLPTuple = null;
                    while (reader.Read())
                    {
                        cLPTuple = ClientLoginTimeProfileColumns.Bind(reader);
                    }

                    if (reader.NextResult())
                    {
                        throw new SecurityDatabaseConfigExtraRowsException();
                    }

                    return cLPTuple;
                }
            });
        }

        /// <summary>
        /// Updates the default time profile for a certain role.
        /// </summary>
        /// <param name="roleId">the role id for update</param>
        /// <param name="timeProfileId">the new time profile</param>
        /// <param name="sessionId">sessiond id for audit logging</param>
        public void UpdateDefaultTimeProfileId(string roleId, string timeProfileId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_default_time_profile_for_role");

                BindGuidType("@IDRole", roleId);
                // Here the time profile id goes through BindGuidType with a true third argument,
                // while UpdateClientLoginLegacyPermission binds its time profile id as a
                // 36-character Char string.
                BindGuidType("@IDTimeProfile", timeProfileId, true);
                BindGuidType("@Session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Queries the role time profile id for a certain role 
        /// </summary>
        /// <param name="roleId">the role id for query</param>
        /// <returns>the default time profile id</returns>
        public string QueryDefaultTimeProfileId(string roleId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_default_time_profile_for_role");

                BindGuidType("@IDRole", roleId);

                // The same string cast as in QueryClientLoginLegacyPermission: a non-string value
                // throws InvalidCastException.
                return (string)ExecuteScalar();
            });
        }

        #endregion IRoleComponent Members

        #region Private Classes

        /// <summary>
        /// Maps one result row to a Role. The binder fields are static, so they are created once
        /// and shared by every query that returns roles. Each field names a column the procedures
        /// must return, and some column names differ from the Role properties: DualRequired feeds
        /// DualAuthorizationRequired, and PtzReservedAsAnonymous feeds
        /// ShowPtzReservedNameAsAnonymous.
        /// </summary>
        private static class RoleColumns
        {
            private static DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            private static DatabaseColumnBinder DualAuthorizationRequired = new DatabaseColumnBinder("DualRequired");
            private static DatabaseColumnBinder ShowPtzReservedNameAsAnonymous = new DatabaseColumnBinder("PtzReservedAsAnonymous");
            private static DatabaseColumnBinder AllowMobileClientLogOn = new DatabaseColumnBinder("AllowMobileClientLogOn");
            private static DatabaseColumnBinder AllowSmartClientLogOn = new DatabaseColumnBinder("AllowSmartClientLogOn");
            private static DatabaseColumnBinder AllowWebClientLogOn = new DatabaseColumnBinder("AllowWebClientLogOn");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static Role Bind(DatabaseDataReader reader)
            {
                // Id and Name are read with false and Description with true as the second
                // argument. Type is read as a byte and cast to RoleType, so any byte produces a
                // Role without error, even one with no named RoleType member.
                return new Role
                    {
                        Id = IDRole.GetString(reader, false),
                        Name = Name.GetString(reader, false),
                        Description = Description.GetString(reader, true),
                        Type = (RoleType)Type.GetByte(reader),
                        DualAuthorizationRequired = DualAuthorizationRequired.GetBoolean(reader),
                        ShowPtzReservedNameAsAnonymous = ShowPtzReservedNameAsAnonymous.GetBoolean(reader, true, false),
                        AllowMobileClientLogOn = AllowMobileClientLogOn.GetBoolean(reader, false, false),
                        AllowSmartClientLogOn = AllowSmartClientLogOn.GetBoolean(reader, false, true), // SC login default allow
                        AllowWebClientLogOn = AllowWebClientLogOn.GetBoolean(reader, false, false), // WC login default deny
                        LastModified = LastModified.GetDateTime(reader)
                    };
            }
        }

  /// <summary>
  /// Reads only the SID column of a member row; it serves both the member queries and the
  /// dynamic-member lookup by role.
  /// </summary>
  private static class RoleMemberColumns
        {
            private static DatabaseColumnBinder MemberSid = new DatabaseColumnBinder("SID");

            public static string Bind(DatabaseDataReader reader)
            {
                return MemberSid.GetString(reader, false);
            }
        }

        /// <summary>
        /// Builds a Claim from the provider id, claim name and claim value. The provider column is
        /// read with GetGuid2, the same getter UserUpdatedCacheColumns uses for IDUser.
        /// </summary>
        private static class RoleClaimColumns
        {
            private static DatabaseColumnBinder LoginProviderId = new DatabaseColumnBinder("LoginProviderId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("ClaimName");
            private static DatabaseColumnBinder Value = new DatabaseColumnBinder("ClaimValue");

            public static Claim Bind(DatabaseDataReader reader)
            {
                Guid loginProviderId = LoginProviderId.GetGuid2(reader);
                string name = Name.GetString(reader);
                string value = Value.GetString(reader);

                return new Claim(loginProviderId, name, value);
            }
        }

        /// <summary>
        /// Turns one cache row into a UserUpdateInfo made from the IDUser and LastModified columns.
        /// </summary>
        private static class UserUpdatedCacheColumns
        {
            private static DatabaseColumnBinder IDUser = new DatabaseColumnBinder("IDUser");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            public static UserUpdateInfo Bind(DatabaseDataReader reader)
            {
                Guid idUser = IDUser.GetGuid2(reader);
                DateTime lastModified = LastModified.GetDateTime(reader);

                return new UserUpdateInfo(idUser, lastModified);
            }
        }

        /// <summary>
        /// The column names time_profile_id and isDefault differ in style from the other binders
        /// and must match what security_query_client_login_legacy_permission_id returns.
        /// </summary>
        private static class ClientLoginTimeProfileColumns
        {
            private static DatabaseColumnBinder TimeProfileId = new DatabaseColumnBinder("time_profile_id");
            private static DatabaseColumnBinder IsDefault = new DatabaseColumnBinder("isDefault");

            /// <summary>
            /// The function reads the time profile is Item 1 and the default flag in Item 2.
            /// </summary>
            /// <param name="reader">reader with query data</param>
            /// <returns></returns>
            public static Tuple<string, bool> Bind(DatabaseDataReader reader)
            {
                string timeProfileId = TimeProfileId.GetString(reader, true);
                bool isDefault = IsDefault.GetBoolean(reader);

                return new Tuple<string, bool>(timeProfileId, isDefault);
            }
        }

        #endregion Private Classes
    }
}
