/*
 * Stores and reads hosting server rows in the configuration database through stored procedures,
 * mapping each row to a HostingServer. Each public method prepares its procedure, binds its
 * parameters and executes inside the lambda it passes to Connection.ExecuteRetryable. Rows are
 * turned into objects by the nested HostingServerColumns.Bind, which decrypts the password column,
 * while create and update encrypt the password before it is bound. A further result set after the
 * expected rows raises DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RESTCommunication;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class intended to manage the hosting server part of the configuration database.
    /// </summary>
    internal sealed class HostingServerComponent : GeminiResourceComponent, IHostingServerComponent
    {
        /// <summary>
        /// Read the HostingServer with the specific id in the configuration database
        /// </summary>
        /// <returns>HostingServer with specific id</returns>
        public HostingServer QueryHostingServer(int hostingServerId)
        {
            // Gives null when no row comes back; otherwise the first row is mapped. Later rows in
            // that same result set are not read.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosting_server_by_id");

                BindInt("@pkid", hostingServerId);

                DatabaseDataReader reader = this.ExecuteReader();

                if (!reader.Read())
                    return null;

                // The request context supplies the encryption service that Bind uses to decrypt
                // the password.
                var result = HostingServerColumns.Bind(reader, this.RequestContext);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Read HostingServers with the specific ids in the configuration database
        /// </summary>
        /// <returns>HostingServers with the specific ids</returns>
        public HostingServer[] QueryHostingServersByIds(int[] hostingServerIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosting_server_by_ids");

                // Ids become invariant-culture strings for the id table, so 5 is sent as "5" on
                // any locale.
                BindIdTable("@hostingServerIds", hostingServerIds.Select(f => f.ToString(CultureInfo.InvariantCulture)).ToArray());

                DatabaseDataReader reader = this.ExecuteReader();

                List<HostingServer> result = new List<HostingServer>();

                // The result follows the reader's row order, not the order of hostingServerIds.
                // Ids without a row are left out, and no rows gives an empty array.
                while (reader.Read())
                {
                    result.Add(HostingServerColumns.Bind(reader, this.RequestContext));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Get HostingServer ids.
        /// </summary>
        /// <returns>ids of HostingServers</returns>
        public string[] QueryHostingServerIds()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosting_server_ids");

                DatabaseDataReader reader = this.ExecuteReader();

                List<string> ids = new List<string>();
                // Only pkid is read from each row, and a fresh binder is made on every call. Each
                // Int32 is converted to an invariant string, for example 3 to "3". The method
                // takes no filter.
                var pkIdColumnBinder = new DatabaseColumnBinder("pkid");

                while (reader.Read())
                {
                    ids.Add(pkIdColumnBinder.GetInt32(reader).ToString(CultureInfo.InvariantCulture));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return ids.ToArray();
            });
        }

        /// <summary>
        /// Create a new HostingServer in the configuration database from the provided info structure.
        /// </summary>
        /// <param name="hostingServerToCreate">HostingServer to create.</param>
        /// <param name="sessionId">Session id</param>
        /// <returns>This method returns the ID of the newly created HostingServer.</returns>
        public int CreateHostingServer(HostingServer hostingServerToCreate, Guid sessionId, string hostingServerType)
        {
            // The type is taken from hostingServerType rather than from the object. The procedure
            // must return the new row, otherwise DatabaseConfigMissingRowException is thrown. Only
            // the Id of that row is returned.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_hosting_server");

                BindString("@type", hostingServerType, 256, false, SqlDbType.NVarChar);

                BindString("@name", hostingServerToCreate.Name, 256, false, SqlDbType.NVarChar);
                BindDescription("@description", hostingServerToCreate.Description);

                BindString("@user_name", hostingServerToCreate.UserName, 256, false, SqlDbType.NVarChar);
                // The encrypted password, not the plain one, is what gets bound with the 256
                // length; Bind reverses this on read.
                BindString("@password", RequestContext.GetEncryptionService().Encrypt(hostingServerToCreate.Password), 256, false, SqlDbType.NVarChar);

                // Both addresses are bound as NVarChar with a 256 length, in create and update
                // alike.
                BindString("@internal_address", hostingServerToCreate.InternalAddress, 256, false, SqlDbType.NVarChar);
                BindString("@external_address", hostingServerToCreate.ExternalAddress, 256, false, SqlDbType.NVarChar);

                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", hostingServerToCreate.CustomProperties);

                DatabaseDataReader reader = this.ExecuteReader();

                if (!reader.Read())
                    throw new DatabaseConfigMissingRowException();

                var hardwareDevice = HostingServerColumns.Bind(reader, this.RequestContext);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return hardwareDevice.Id;
            });
        }

        /// <summary>
        /// Update information for the specified HostingServer.
        /// </summary>
        /// <param name="hostingServer">New info to use. The HostingServer.Id property is
        /// used to identify which HostingServer in the configuration database should be updated.</param>
        /// <param name="sessionId">Session id</param>
        public void UpdateHostingServer(HostingServer hostingServer, Guid sessionId)
        {
            // Selects the row by hostingServer.Id. Type is not bound, so it stays as it was when
            // the row was created. The result of ExecuteNonQuery is not checked.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_hosting_server");

                BindInt("@pkid", hostingServer.Id);

                BindString("@name", hostingServer.Name, 256, false, SqlDbType.NVarChar);
                BindDescription("@description", hostingServer.Description);

                BindString("@user_name", hostingServer.UserName, 256, false, SqlDbType.NVarChar);
                BindString("@password", RequestContext.GetEncryptionService().Encrypt(hostingServer.Password), 256, false, SqlDbType.NVarChar);

                BindString("@internal_address", hostingServer.InternalAddress, 256, false, SqlDbType.NVarChar);
                BindString("@external_address", hostingServer.ExternalAddress, 256, false, SqlDbType.NVarChar);

                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", hostingServer.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete an HostingServer from the configuration database.
        /// </summary>
        /// <param name="hostingServerId">The ID of the HostingServer to delete.</param>
        /// <param name="sessionId">Session id</param>
        public void DeleteHostingServer(int hostingServerId, Guid sessionId)
        {
            // Deletes by pkid, passing the session id in its default Guid string form. No row
            // count is checked.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_hosting_server");

                BindInt("@pkid", hostingServerId);
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Maps each result column name to a static binder. Bind reads whatever row the reader
        /// currently points at, so Read must already have returned true. This mapper reads only the
        /// columns listed here, so, unlike the hosted hardware mapper, it has no hosting info,
        /// manufacturer or custom data.
        /// </summary>
        private static class HostingServerColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("pkid");
            private static readonly DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");

            private static readonly DatabaseColumnBinder Type = new DatabaseColumnBinder("type");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static readonly DatabaseColumnBinder UserName = new DatabaseColumnBinder("user_name");
            private static readonly DatabaseColumnBinder Password = new DatabaseColumnBinder("password");
            private static readonly DatabaseColumnBinder InternalAddress = new DatabaseColumnBinder("internal_address");
            private static readonly DatabaseColumnBinder ExternalAddress = new DatabaseColumnBinder("external_address");

            public static HostingServer Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                // Id is read as Int32, and the created and last-modified dates as DateTime. The
                // password is decrypted with the request's encryption service before it is stored
                // on the object.
                return new HostingServer
                {
                    Id = Id.GetInt32(reader),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    Type = Type.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    UserName = UserName.GetString(reader),
                    Password = requestContext.GetEncryptionService().Decrypt(Password.GetString(reader)),
                    InternalAddress = InternalAddress.GetString(reader),
                    ExternalAddress = ExternalAddress.GetString(reader)
                };
            }
        }
    }
}
