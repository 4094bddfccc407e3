/*
 * Reads and updates hardware records in the database: lookups by hardware id, by recorder id or by
 * shared MAC address, hardware blocks, credential updates, and the data used for password changes.
 * Each public method of HardwareConfigDataComponent prepares a stored procedure, binds parameters
 * and executes it inside a lambda passed to Connection.ExecuteRetryable, then passes any
 * DatabaseException to MapException and rethrows it. Two nested static binder classes turn rows
 * into HardwareConfigData or HardwarePasswordConfigData. Passwords are encrypted to Base64 before
 * storage and decrypted after reading through the injected ISymmetricEncryption, and credential
 * updates are logged against the caller through the injected ISqlLogFactory.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Holds one row of the query_hardware_info or query_hardware_with_same_macaddress_by_id
    /// results, filled by HardwareConfigDataColumns.Bind.
    /// </summary>
    internal sealed class HardwareConfigData
    {
        public Guid RecorderId { get; set; }

        public Guid HardwareId { get; set; }

        public string Name { get; set; }

        public string MacAddress { get; set; }

        public string Username { get; set; }
    }

    internal sealed class HardwareConfigDataComponent : VmoResourceComponent, IHardwareConfigDataComponent
    {
        /// <summary>
        /// Both dependencies are set once in the constructor; the log factory is used only by
        /// UpdateCredentials, and the encryption only by UpdateCredentials and QueryPasswordById.
        /// </summary>
        private ISqlLogFactory _sqlLogFactory;
        private ISymmetricEncryption _symmetricEncryption;
        // ReSharper disable once ClassNeverInstantiated.Local
        private static class HardwareConfigDataColumns
        {
            public static HardwareConfigData Bind(DatabaseDataReader reader)
            {
                var result = new HardwareConfigData();
                result.RecorderId = RecorderId.GetStringAsGuid(reader);
                result.HardwareId = HardwareId.GetStringAsGuid(reader);
                result.Name = Name.GetString(reader);
                result.MacAddress = MacAddress.GetString(reader);
                result.Username = Username.GetString(reader);
                return result;
            }


            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("recorder_id");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("hardware_id");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder MacAddress = new DatabaseColumnBinder("mac_address");
            private static DatabaseColumnBinder Username = new DatabaseColumnBinder("username");
        }

        // ReSharper disable once ClassNeverInstantiated.Local
        private static class HardwarePasswordConfigDataColumns
        {
            public static HardwarePasswordConfigData Bind(DatabaseDataReader reader)
            {
                var result = new HardwarePasswordConfigData();
                result.HardwareId = HardwareId.GetStringAsGuid(reader);
                result.MacAddress = MacAddress.GetString(reader);
                result.Username = Username.GetString(reader);
                // The -1 passed here is checked below and replaced with null, so a missing
                // min_password_len ends up null while 8 stays 8; a stored -1 also becomes null.
                result.MinPasswordLength = MinPasswordLength.GetInt32(reader,true,-1);
                result.MaxPasswordLength = MaxPasswordLength.GetInt32(reader,true,-1);
                result.PasswordRequirements = PasswordRequirements.GetString(reader,true);

                if (result.MinPasswordLength == -1)
                    result.MinPasswordLength = null;
                if (result.MaxPasswordLength == -1)
                    result.MaxPasswordLength = null;
                return result;
            }

            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("hardware_id");
            private static DatabaseColumnBinder MacAddress = new DatabaseColumnBinder("mac_address");
            private static DatabaseColumnBinder Username = new DatabaseColumnBinder("username");
            private static DatabaseColumnBinder MinPasswordLength = new DatabaseColumnBinder("min_password_len");
            private static DatabaseColumnBinder MaxPasswordLength = new DatabaseColumnBinder("max_password_len");
            private static DatabaseColumnBinder PasswordRequirements = new DatabaseColumnBinder("password_requirements");
        }

        /// <summary>
        /// Internal, so instances are created only inside this assembly, with both dependencies
        /// supplied.
        /// </summary>
        internal HardwareConfigDataComponent(
            ISqlLogFactory sqlLogFactory,
            ISymmetricEncryption symmetricEncryption)
        {
            _sqlLogFactory = sqlLogFactory;
            _symmetricEncryption = symmetricEncryption;
        }

        /// <summary>
        /// The (int) unboxing cast needs the first column of the first row to be a boxed Int32; a
        /// DBNull or another numeric type throws InvalidCastException.
        /// </summary>
        public int CreateHardwareBlock(Guid hardwareId, DateTime expires, string owner, string data)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("create_hardware_block");
                    BindGuidType("@hardware_id", hardwareId);
                    BindDateTime("@expires", expires);
                    // 256 and 4000 are the declared NVarChar sizes of the owner and data
                    // parameters.
                    BindString("@owner", owner, 256, false, System.Data.SqlDbType.NVarChar);
                    BindString("@data", data, 4000, false, System.Data.SqlDbType.NVarChar);
                    var result = (int) ExecuteScalar();
                    return result;
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the procedure with ExecuteScalar but discards the result, so the caller is not told
        /// whether a row with that id existed.
        /// </summary>
        public void DeleteHardwareBlock(int id)
        {
            try
            {
                Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_hardware_block");
                    BindInt("@pkid", id);
                    ExecuteScalar();
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null when the procedure yields no row; when it yields several, only the first is
        /// bound and the rest are never read.
        /// </summary>
        public HardwareConfigData QueryHardwareById(Guid hardwareId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_hardware_info");
                    BindGuidType("@hardware_id", hardwareId);
                    var reader = ExecuteReader();
                    if (!reader.Read())
                        return null;

                    var hardware = HardwareConfigDataColumns.Bind(reader);
                    return hardware;
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public HardwareConfigData[] QueryHardwareByRecorderId(Guid recorderId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_hardware_info");
                    BindGuidType("@recorder_id", recorderId);
                    var reader = ExecuteReader();
                    var hardwareList = new List<HardwareConfigData>();
                    while (reader.Read())
                        hardwareList.Add(HardwareConfigDataColumns.Bind(reader));

                    return hardwareList.ToArray();
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public void UpdateCredentials(Guid id, string userName, string password, DateTime credentialsLastModified, ICallContextInfo callContextInfo)
        {
            try
            {
                Connection.ExecuteRetryable(() =>
                {
                    // A new session id is made on each run of the lambda and used both in the
                    // update and in the log entry, which ties the stored change to the caller's
                    // account and IP address.
                    var sessionId = Guid.NewGuid();
                    PrepareStoredProcedure("update_hardware");
                    BindGuidType("@IDHardware", id);
                    // Name, description, URI, enabled flag and hardware data timestamp are bound
                    // as null, so only the login, password and credential timestamp carry values
                    // in this call.
                    BindNameType("@name", null, true);
                    BindDescription("@description", null, true);
                    BindDescription("@URI", null, true);
                    BindDescription("@LoginID", userName);
                    BindBoolean("@enabled", (bool?)null);
                    // The plain password is encrypted to a Base64 string before binding;
                    // QueryPasswordById reverses this with DecryptFromBase64String.
                    BindPasswordType("@encryptedPassword", _symmetricEncryption.EncryptToBase64String(password));
                    BindGuidType("@session_id", sessionId);
                    BindDateTime("@credentialsLastModified", credentialsLastModified);
                    BindDateTime("@hardwareDataLastUpdated", (DateTime?)null);
                    ExecuteNonQuery();
                
                    // Logging comes after ExecuteNonQuery, so an update that throws records no
                    // session; the processor is disposed once the entry is written.
                    using (var sqlLogProcessor = _sqlLogFactory.CreateSqlLogProcessor())
                        sqlLogProcessor.LogSession(
                            sessionId: sessionId,
                            userCredentials: callContextInfo.UserDomainAccountName,
                            remoteIPAddress: callContextInfo.LocationIPAddress);
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public HardwareConfigData[] QueryHardwareWithSameMacAddressById(Guid hardwareId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_hardware_with_same_macaddress_by_id");
                    BindGuidType("@IDHardware", hardwareId);
                    var reader = ExecuteReader();
                    var hardwareList = new List<HardwareConfigData>();
                    while (reader.Read())
                        hardwareList.Add(HardwareConfigDataColumns.Bind(reader));

                    return hardwareList.ToArray();
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public HardwarePasswordConfigData[] QueryHardwareForPasswordChange(bool selectAllHardware, Guid[] activeRecordingServers, Guid[] hardwareIds = null)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_hardware_for_password_change");
                    if (activeRecordingServers != null && activeRecordingServers.Length > 0)
                        BindIdTable("@ActiveRecordingServers", Array.ConvertAll(activeRecordingServers, x => x.ToString()));
                    if (selectAllHardware)
                        BindBoolean("@SelectAll", selectAllHardware);
                    else
                    {
                        if (hardwareIds != null && hardwareIds.Length > 0)
                            BindIdTable("@hardwareIds", Array.ConvertAll(hardwareIds, x => x.ToString()));
                    }
                    var reader = ExecuteReader();
                    var hardwarePasswordData = new List<HardwarePasswordConfigData>();
                    while (reader.Read())
                        hardwarePasswordData.Add(HardwarePasswordConfigDataColumns.Bind(reader));

                    return hardwarePasswordData.ToArray();
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the decrypted password, or null when no hardware row matches or no password
        /// is stored (a NULL column).
        /// </summary>
        public string QueryPasswordById(Guid hardwareId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_hardware");
                    BindGuidType("@IDHardware", hardwareId);
                    var reader = ExecuteReader();
                    if (!reader.Read())
                        return null;

                    // Created on every call, unlike the static binders of the nested column
                    // classes.
                    var passwordIndex = new DatabaseColumnBinder("EncryptedPassword");
                    var encryptedPassword = passwordIndex.GetString(reader, true);

                    // NextResult looks for a further result set, not a further row; any second
                    // result set throws, even when the password is NULL, because this check comes
                    // before the null test.
                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    if (encryptedPassword == null)
                        return null;

                    // Only a non-null value reaches decryption, so a missing password returns null
                    // without calling the encryption service.
                    var password = _symmetricEncryption.DecryptFromBase64String(encryptedPassword);
                    return password;
                });
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }
    }
}
