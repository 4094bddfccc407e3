using System;
using System.Collections.Generic;
using System.Data;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for ClientProfile
    /// </summary>
    internal sealed class ClientProfileComponent : GeminiResourceComponent, IClientProfileComponent
    {
        /// <summary>
        /// Object keeps column order from query responses to dataset.
        /// It is assumed that callers passes columns in this particular order
        /// and calling methods later can rely on this
        /// </summary>
        static class ClientProfileColumns
        {
            /// <summary>
            /// The key column is IDClientProfile, not ID, and every id query in this class reads
            /// that name.
            /// </summary>
            static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDClientProfile");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            static DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");
            static DatabaseColumnBinder DefaultProfile = new DatabaseColumnBinder("DefaultProfile");
            static DatabaseColumnBinder ProfileType = new DatabaseColumnBinder("profile_type");

            public static ClientProfile Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                return new ClientProfile()
                {
                    Id = Id.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    LastModified = LastModified.GetDateTime(reader),
                    SettingsXml = ClientProfileEncryptionHelper.ClientProfileSettingsDecrypt(Settings.GetString(reader), GeminiApplicationCore.ClientProfileSpecificationCacheManager, requestContext),
                    IsDefaultProfile = DefaultProfile.GetBoolean(reader),
                    Profiletype = (ClientProfileType) Enum.Parse(typeof(ClientProfileType), ProfileType.GetString(reader),true)
                };
            }
        }

        /// <summary>
        /// Query client profile ids.
        /// </summary>
        /// <returns>Client profile ids.</returns>
        public string[] QueryClientProfileIds(ClientProfileType profileType)
        {
            return Connection.ExecuteRetryable(() =>
                    {
                        PrepareStoredProcedure("query_client_profile_ids");
                        // The profile type is sent as its enum name in varchar(50), so that name
                        // must match the stored text.
                        BindString("@profile_type", profileType.ToString(), 50, false, SqlDbType.VarChar);

                        DatabaseDataReader reader = ExecuteReader();

                        // Read ClientProfile Infos
                        List<string> list = new List<string>();

                        DatabaseColumnBinder idColumnBinder = new DatabaseColumnBinder("IDClientProfile");

                        while (reader.Read())
                        {
                            var id = idColumnBinder.GetString(reader);
                            list.Add(id);
                        }
                        if (reader.NextResult())
                        {
                            // extra result sets may exist if the stored proc is not written correctly
                            throw new DatabaseConfigExtraRowsException();
                        }

                        //now create array from result;
                        return (list.ToArray());
                    }
            );
        }

        /// <summary>
        /// Query client profile by id.
        /// </summary>
        /// <param name="id">Client profile id.</param>
        /// <returns>Client profile info.</returns>
        public ClientProfile QueryClientProfileById(string id)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_client_profile_by_id");
                    BindGuidType("@IDClientProfile", id);

                    DatabaseDataReader reader = ExecuteReader();
                    if (reader.Read())
                    {
                        // RequestContext is passed so decryption uses the current request's
                        // context.
                        ClientProfile res = ClientProfileColumns.Bind(reader, RequestContext);

                        if (reader.NextResult())
                        {
                            // extra result sets may exist if the stored proc is not written correctly
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return res;
                    }
                    // Returning no row throws ClientProfileNotExistException; null is never
                    // returned.
                    throw new ClientProfileNotExistException();
                }
            );
        }

        /// <summary>
        /// Query client profile by ids.
        /// </summary>
        /// <param name="ids">Client profile ids.</param>
        /// <returns>A list of client profiles.</returns>
        public ClientProfile[] QueryClientProfilesByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_client_profiles_by_ids");
                    BindIdTable("@ids", ids);

                    DatabaseDataReader reader = ExecuteReader();

                    // Read ClientProfile Infos
                    List<ClientProfile> list = new List<ClientProfile>();
                    while (reader.Read())
                    {
                        list.Add(ClientProfileColumns.Bind(reader, RequestContext));
                    }
                    if (reader.NextResult())
                    {
                        // extra result sets may exist if the stored proc is not written correctly
                        throw new DatabaseConfigExtraRowsException();
                    }

                    //now create array from result;
                    return (list.ToArray());
                }
            );
        }

        /// <summary>
        /// Create a new client profile
        /// </summary>
        /// <param name="id">Client profile id</param>
        /// <param name="name">Client profile name</param>
        /// <param name="description">Client profile description</param>
        /// <param name="settings">Client profile settins.</param>
        /// <param name="profileType">Client profile type.</param>
        public void CreateClientProfile(string id, string name, string description, string settings, ClientProfileType profileType)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("create_client_profile");
                    BindGuidType("@IDClientProfile", id);
                    BindNameType("@name", name);
                    BindDescription("@description", description);
                    // The settings are encrypted before binding and stored in a description-typed
                    // parameter, so their size limit is whatever BindDescription applies.
                    BindDescription("@settings", ClientProfileEncryptionHelper.ClientProfileSettingsEncrypt(settings, GeminiApplicationCore.ClientProfileSpecificationCacheManager, RequestContext));
                    // The profile type is set only at creation; update has no parameter to change
                    // it.
                    BindString("@profile_type", profileType.ToString(), 50, false, SqlDbType.VarChar);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Update a new client profile
        /// </summary>
        /// <param name="id">Client profile id</param>
        /// <param name="name">Client profile name</param>
        /// <param name="description">Client profile description</param>
        /// <param name="settings">Client profile settins.</param>
        public void UpdateClientProfile(string id, string name, string description, string settings)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_client_profile");
                    BindGuidType("@IDClientProfile", id);
                    BindNameType("@name", name);
                    BindDescription("@description", description);
                    // The encryption runs again on every retry attempt.
                    BindDescription("@settings", ClientProfileEncryptionHelper.ClientProfileSettingsEncrypt(settings, GeminiApplicationCore.ClientProfileSpecificationCacheManager, RequestContext));

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Delete a client profile
        /// </summary>
        /// <param name="id">Client profile id to delete.</param>
        public void DeleteClientProfile(string id)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_client_profile");
                    BindGuidType("@IDClientProfile", id);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Update the client profile priority up.
        /// </summary>
        /// <param name="id">Client profile id.</param>
        public void MovePriorityUp(string id)
        {
            Connection.ExecuteRetryable(() =>
                {
                    // How priorities are reordered, including at the top or bottom, is decided
                    // only by the stored procedure.
                    PrepareStoredProcedure("update_client_profile_priority_up");
                    BindGuidType("@IDClientProfile", id);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Update the client profile priority down.
        /// </summary>
        /// <param name="id">Client profile id.</param>
        public void MovePriorityDown(string id)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_client_profile_priority_down");
                    BindGuidType("@IDClientProfile", id);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Query the active client profile id by a user sid.
        /// </summary>
        /// <param name="userSid">the user sid.</param>
        /// <returns>the active client profile id</returns>
        public string QueryActiveProfileId(string userSid, ClientProfileType profileType)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_client_profile_id_by_user_sid");
                    // Only the first profile id the procedure returns is used, so which profile
                    // wins for a user is up to the procedure's ordering.
                    BindSIDType("@userSID", userSid);
                    BindString("@profile_type", profileType.ToString(), 50, false, SqlDbType.VarChar);

                    DatabaseDataReader reader = ExecuteReader();
                    DatabaseColumnBinder idColumnBinder = new DatabaseColumnBinder("IDClientProfile");
                    if (reader.Read())
                    {
                        string res = idColumnBinder.GetString(reader);
                        if (reader.NextResult())
                        {
                            // extra result sets may exist if the stored proc is not written correctly
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return res;
                    }

                    // A user with no matching profile throws instead of returning null or a
                    // default id.
                    throw new ClientProfileNotExistException();
                }
            );
        }

        /// <summary>
        /// Query the client profile id by role id.
        /// </summary>
        /// <param name="roleId">the role id.</param>
        /// <returns>the client profile id</returns>
        public string QueryProfileIdByRoleId(string roleId, ClientProfileType profileType)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_client_profile_id_by_role_id");
                    // The role id is bound as a SID type here, but as a GUID type in
                    // AttachClientProfileToRole.
                    BindSIDType("@IDRole", roleId);
                    BindString("@profile_type", profileType.ToString(), 50, false, SqlDbType.VarChar);

                    DatabaseDataReader reader = ExecuteReader();
                    DatabaseColumnBinder idColumnBinder = new DatabaseColumnBinder("IDClientProfile");
                    if (reader.Read())
                    {
                        string res = idColumnBinder.GetString(reader);
                        if (reader.NextResult())
                        {
                            // extra result sets may exist if the stored proc is not written correctly
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return res;
                    }

                    throw new ClientProfileNotExistException();
                }
            );
        }

        /// <summary>
        /// Attach or detach the client profile to a role.
        /// </summary>
        /// <param name="id">the client profile id</param>
        /// <param name="roleId">To this role id</param>
        public void AttachClientProfileToRole(string id, string roleId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_client_profile_attach_to_role");
                    BindGuidType("@IDClientProfile", id);
                    BindGuidType("@IDRole", roleId);
                    // This passes a Guid directly instead of ToString(), unlike the other session
                    // id bindings.
                    BindGuidType("@Session_id", sessionId);

                    ExecuteNonQuery();
                }
            );
        }
    }
}
