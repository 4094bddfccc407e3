/*
 * Stores and reads hosted hardware rows in the configuration database through stored procedures,
 * turning each result row into a HostedHardware object. Every public method does its work inside a
 * lambda passed to Connection.ExecuteRetryable: the lambda prepares the procedure, binds the
 * parameters and executes, all in the same call. The read paths and the create path map rows
 * through the nested HostedHardwareColumns.Bind, which decrypts the stored password, while create
 * and update encrypt the password before binding it. Whenever a reader is used, a further result
 * set after the expected rows is treated as an error.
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
    /// Class intended to manage the hosted hardware part of the configuration database.
    /// </summary>
    internal sealed class HostedHardwareComponent : GeminiResourceComponent, IHostedHardwareComponent
    {
        /// <summary>
        /// Read the HostedHardware with the specific id in the configuration database
        /// </summary>
        /// <returns>HostedHardware with specific id</returns>
        public HostedHardware QueryHostedHardware(int hostedHardwareId)
        {
            // Returns null when the procedure yields no row; otherwise the first row is mapped and
            // returned. Only that first row is read, and the later check looks for another result
            // set rather than for more rows in the first one.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosted_hardware_by_id");

                BindInt("@pkid", hostedHardwareId);

                DatabaseDataReader reader = this.ExecuteReader();

                if (!reader.Read())
                    return null;

                // RequestContext is passed so that Bind can decrypt the password column through
                // the request's encryption service.
                HostedHardware result = HostedHardwareColumns.Bind(reader, this.RequestContext);

                // A second result set from the procedure is rejected with
                // DatabaseConfigExtraRowsException instead of being ignored.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Read HostedHardwares with the specific ids in the configuration database
        /// </summary>
        /// <returns>HostedHardwares with the specific ids</returns>
        public HostedHardware[] QueryHostedHardwaresByIds(int[] hostedHardwareIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosted_hardware_by_ids");

                // The ids are sent as a table of strings formatted with the invariant culture, so
                // 42 becomes "42" and -7 becomes "-7" regardless of the server's locale settings.
                BindIdTable("@hostedHardwareIds", hostedHardwareIds.Select(f => f.ToString(CultureInfo.InvariantCulture)).ToArray());

                DatabaseDataReader reader = this.ExecuteReader();

                List<HostedHardware> result = new List<HostedHardware>();

                // Objects are collected in the order the reader returns them, which need not match
                // the order of hostedHardwareIds. An id with no row is simply absent, and if no
                // rows come back the result is an empty array.
                while (reader.Read())
                {
                    result.Add(HostedHardwareColumns.Bind(reader, this.RequestContext));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Get HostedHardware ids.
        /// </summary>
        /// <returns>ids of HostedHardwares</returns>
        public string[] QueryHostedHardwareIds(int hostingServerId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hosted_hardware_ids");

                BindInt("@hosting_server_id", hostingServerId);

                DatabaseDataReader reader = this.ExecuteReader();

                List<string> ids = new List<string>();
                // The binder reads only the pkid column. Each value is read as Int32 and converted
                // to an invariant string, so 17 becomes "17". A hosting server with no hosted
                // hardware gives an empty array.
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
        /// Create a new HostedHardware in the configuration database from the provided info structure.
        /// </summary>
        /// <param name="hostedHardwareToCreate">HostedHardware to create.</param>
        /// <param name="sessionId">Session id</param>
        /// <returns>This method returns the ID of the newly created HostedHardware.</returns>
        public int CreateHostedHardware(HostedHardware hostedHardwareToCreate, Guid sessionId, string hostedHardwareType)
        {
            // The stored type comes from the hostedHardwareType argument, not from
            // hostedHardwareToCreate.Type. The procedure is expected to return the created row; if
            // it returns none, DatabaseConfigMissingRowException is thrown.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_hosted_hardware");

                BindString("@type", hostedHardwareType, 256, false, SqlDbType.NVarChar);

                BindString("@name", hostedHardwareToCreate.Name, 256, false, SqlDbType.NVarChar);
                BindDescription("@description", hostedHardwareToCreate.Description);

                BindString("@user_name", hostedHardwareToCreate.UserName, 256, false, SqlDbType.NVarChar);
                // The password is encrypted before binding, so the column holds the encrypted
                // text, bound with a 256 length. HostedHardwareColumns.Bind decrypts it again on
                // read.
                BindString("@password", RequestContext.GetEncryptionService().Encrypt(hostedHardwareToCreate.Password), 256, false, SqlDbType.NVarChar);

                // On create, hosting_info, manufacturer_id and custom_data are all bound as
                // NVarChar with int.MaxValue as the length.
                BindString("@hosting_info", hostedHardwareToCreate.HostingInfo, int.MaxValue, false, SqlDbType.NVarChar);
                BindString("@manufacturer_id", hostedHardwareToCreate.ManufacturerId, int.MaxValue, false, SqlDbType.NVarChar);
                BindString("@custom_data", hostedHardwareToCreate.CustomData, int.MaxValue, false, SqlDbType.NVarChar);

                BindInt("@hosting_server_id", hostedHardwareToCreate.HostingServerId);
                // The session Guid is bound as its default hyphenated string form.
                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", hostedHardwareToCreate.CustomProperties);

                DatabaseDataReader reader = this.ExecuteReader();

                if (!reader.Read())
                    throw new DatabaseConfigMissingRowException();

                var hardwareDevice = HostedHardwareColumns.Bind(reader, this.RequestContext);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                // The whole returned row is mapped, including decryption of the password, but only
                // its Id reaches the caller.
                return hardwareDevice.Id;
            });
        }

        /// <summary>
        /// Update information for the specified HostedHardware.
        /// </summary>
        /// <param name="hostedHardware">New info to use. The HostedHardware.Id property is
        /// used to identify which HostedHardware in the configuration database should be updated.</param>
        /// <param name="sessionId">Session id</param>
        public void UpdateHostedHardware(HostedHardware hostedHardware, Guid sessionId)
        {
            // The row to change is chosen by hostedHardware.Id. No type parameter is bound, so
            // this method cannot change the stored type. Nothing is read back, and the
            // affected-row count from ExecuteNonQuery is not inspected.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_hosted_hardware");

                BindInt("@pkid", hostedHardware.Id);

                BindString("@name", hostedHardware.Name, 256, false, SqlDbType.NVarChar);
                BindDescription("@description", hostedHardware.Description);

                BindString("@user_name", hostedHardware.UserName, 256, false, SqlDbType.NVarChar);
                BindString("@password", RequestContext.GetEncryptionService().Encrypt(hostedHardware.Password), 256, false, SqlDbType.NVarChar);

                // Unlike create, hosting_info and custom_data are bound here as NText with a
                // 1073741823 length, while manufacturer_id stays NVarChar with int.MaxValue.
                BindString("@hosting_info", hostedHardware.HostingInfo, 1073741823, false, SqlDbType.NText);
                BindString("@manufacturer_id", hostedHardware.ManufacturerId, int.MaxValue, false, SqlDbType.NVarChar);
                BindString("@custom_data", hostedHardware.CustomData, 1073741823, false, SqlDbType.NText);

                BindInt("@hosting_server_id", hostedHardware.HostingServerId);
                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", hostedHardware.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete an HostedHardware from the configuration database.
        /// </summary>
        /// <param name="hostedHardwareId">The ID of the HostedHardware to delete.</param>
        /// <param name="sessionId">Session id</param>
        public void DeleteHostedHardware(int hostedHardwareId, Guid sessionId)
        {
            // The row is identified only by its pkid, and the session id is passed alongside it.
            // As with update, the affected-row count is not inspected.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_hosted_hardware");

                BindInt("@pkid", hostedHardwareId);
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Holds one static binder per result column name, and these names must match the columns
        /// the procedures return. Bind reads the reader's current row, so callers must first call
        /// Read and get true. Type is read back from its column, even though create takes it as a
        /// separate argument.
        /// </summary>
        private static class HostedHardwareColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("pkid");
            private static readonly DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");

            private static readonly DatabaseColumnBinder Type = new DatabaseColumnBinder("type");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static readonly DatabaseColumnBinder UserName = new DatabaseColumnBinder("user_name");
            private static readonly DatabaseColumnBinder Password = new DatabaseColumnBinder("password");
            private static readonly DatabaseColumnBinder HostingInfo = new DatabaseColumnBinder("hosting_info");
            private static readonly DatabaseColumnBinder ManufacturerId = new DatabaseColumnBinder("manufacturer_id");
            private static readonly DatabaseColumnBinder CustomData = new DatabaseColumnBinder("custom_data");
            private static readonly DatabaseColumnBinder HostingServerId = new DatabaseColumnBinder("hosting_server_id");

            public static HostedHardware Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                // The password is decrypted here, the reverse of the encryption applied in create
                // and update. Id and HostingServerId are read as Int32, and the two dates are read
                // as DateTime.
                return new HostedHardware
                {
                    Id = Id.GetInt32(reader),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    Type = Type.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    UserName = UserName.GetString(reader),
                    Password=requestContext.GetEncryptionService().Decrypt(Password.GetString(reader)),
                    HostingInfo=HostingInfo.GetString(reader),
                    ManufacturerId=ManufacturerId.GetString(reader),
                    CustomData=CustomData.GetString(reader),
                    HostingServerId=HostingServerId.GetInt32(reader)
                };
            }
        }
    }
}
