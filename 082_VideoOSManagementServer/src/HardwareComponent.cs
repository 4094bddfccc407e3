/*
 * Reads and writes hardware records, hardware blocks and hardware event settings through stored
 * procedures, each run inside a lambda handed to Connection.ExecuteRetryable. Query methods build
 * objects through the nested column mapper classes, and most of them throw
 * DatabaseConfigExtraRowsException if the reader has another result set after the first. Passwords
 * pass through the request's encryption service: UpdateHardware encrypts a non-empty password
 * before binding it, and QueryPasswordById decrypts the stored value. HardwareColumns turns
 * sentinel defaults for missing values back into nulls, so callers see nullable properties instead
 * of -1 or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class HardwareComponent : GeminiResourceComponent, IHardwareComponent
    {
        public HardwareComponent()
        { }

        /// <summary>
        /// Passes the given connection manager to the base class; the parameterless constructor
        /// relies on the base default.
        /// </summary>
        internal HardwareComponent(ISqlConnectionManager sqlConnectinManager) : base(sqlConnectinManager)
        { }

        public Hardware[] QueryHardwareByRecordingServer(string recordingServerId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_by_recorder");
                BindGuidType("@IDRecorder", recordingServerId);
                var reader = ExecuteReader();
                var hardware = new List<Hardware>();
                while (reader.Read())
                    hardware.Add(HardwareColumns.Bind(reader));
                // Only a further result set is rejected; any number of rows in the first set is
                // accepted.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return hardware.ToArray();
            });
        }

        public Hardware QueryHardwareById(string hardwareId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware");
                BindGuidType("@IDHardware", hardwareId);
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;
                var hardware = HardwareColumns.Bind(reader);
                // Unlike the list queries, a second row in the first result set is not checked
                // here. Only another result set raises.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return hardware;
            });
        }

        public Hardware[] QueryHardwareByIds(IEnumerable<string> ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_by_ids");
                // The ids are sent as one table-valued parameter, so the lookup takes a single
                // round trip whatever the count.
                BindIdTable("@ids", ids);
                var reader = ExecuteReader();
                var hardware = new List<Hardware>();
                while (reader.Read())
                    hardware.Add(HardwareColumns.Bind(reader));
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return hardware.ToArray();
            });
        }

        public string[] QueryHardwareIdsByRecorder(string recorderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_ids_by_recorder");
                BindGuidType("@IDRecorder", recorderId);
                var reader = ExecuteReader();
                var ids = new List<string>();
                // The binder is created inside the lambda, so each run of the body gets its own.
                var idHardware = new DatabaseColumnBinder("IDHardware");
                while (reader.Read())
                    ids.Add(idHardware.GetString(reader));
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return ids.ToArray();
            });
        }

        /// <summary>
        /// The nullable parameters are bound with their nullable flags set, so null values are
        /// passed to the procedure as they are.
        /// </summary>
        public void UpdateHardware(string id, string name, string description, string hardwareAddress, string userName, bool? enabled, string password, Guid sessionId, DateTime? credentialsLastModified,
            DateTime? hardwareDataLastUpdated)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_hardware");
                BindGuidType("@IDHardware", id);
                BindNameType("@name", name, true);
                BindDescription("@description", description, true);
                BindUriTypeShort("@URI", hardwareAddress, true);
                BindDescription("@LoginID", userName, true);
                BindBoolean("@enabled", enabled);
                // A null or empty password is bound unchanged. Anything else is encrypted first,
                // so the plain text is never bound.
                if (string.IsNullOrEmpty(password))
                    BindPasswordType("@encryptedPassword", password, true);
                else
                    BindPasswordType("@encryptedPassword", RequestContext.GetEncryptionService().Encrypt(password), true);
                // The session id goes through the GUID binder as its string form.
                BindGuidType("@session_id", sessionId.ToString());
                BindDateTime("@credentialsLastModified", credentialsLastModified);
                BindDateTime("@hardwareDataLastUpdated", hardwareDataLastUpdated);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Reuses the query_hardware procedure and reads only its EncryptedPassword column. It
        /// returns null when there is no row or the stored value is null, and the decrypted text
        /// otherwise.
        /// </summary>
        public string QueryPasswordById(string hardwareId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware");
                BindGuidType("@IDHardware", hardwareId);
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;
                var encryptedPassword = new DatabaseColumnBinder("EncryptedPassword").GetString(reader, true);
                // The result-set check runs before decryption, so an unexpected shape fails
                // without decrypting anything.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                if (encryptedPassword == null)
                    return null;
                return RequestContext.GetEncryptionService().Decrypt(encryptedPassword);
            });
        }

        public int CreateHardwareBlock(string hardwareId, DateTime expires, string owner, string data)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_hardware_block");
                BindGuidType("@hardware_id", hardwareId);
                BindDateTime("@expires", expires);
                // Owner is capped at 256 and data at 4000 NVarChar characters.
                BindString("@owner", owner, 256, false, SqlDbType.NVarChar);
                BindString("@data", data, 4000, false, SqlDbType.NVarChar);
                return (int)ExecuteScalar();
            });
        }

        public void DeleteHardwareBlock(int id)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_hardware_block");
                BindInt("@pkid", id);
                // The scalar result is not used; the call only runs the delete.
                ExecuteScalar();
            });
        }

        public HardwareBlock[] QueryHardwareBlocks()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_blocks");
                var reader = ExecuteReader();
                var hardwareBlocks = new List<HardwareBlock>();
                while (reader.Read())
                    hardwareBlocks.Add(HardwareBlockColumns.Bind(reader));
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return hardwareBlocks.ToArray();
            });
        }

        #region Private - Columns

        /// <summary>
        /// Maps one hardware_block row, using lower-case column names, to a HardwareBlock.
        /// </summary>
        private static class HardwareBlockColumns
        {
            public static HardwareBlock Bind(DatabaseDataReader reader)
            {
                var hardwareBlock = new HardwareBlock
                {
                    Id = Id.GetInt32(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    Expires = Expires.GetDateTime(reader),
                    Owner = Owner.GetString(reader),
                    Data = Data.GetString(reader)
                };
                return hardwareBlock;
            }

            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("hardware_id");
            private static DatabaseColumnBinder Expires = new DatabaseColumnBinder("expires");
            private static DatabaseColumnBinder Owner = new DatabaseColumnBinder("owner");
            private static DatabaseColumnBinder Data = new DatabaseColumnBinder("data");
        }

        /// <summary>
        /// Maps one hardware row to a Hardware, turning missing optional values into nulls.
        /// </summary>
        private static class HardwareColumns
        {
            public static Hardware Bind(DatabaseDataReader reader)
            {
                // A null HostedHardware_id is read as -1 and becomes a null HostedHardwareId
                // further down. For example, NULL gives null and 7 gives 7; a stored -1 would also
                // come out as null.
                var hostedHardwareId =
                    HostedHardwareId.GetInt32(reader, true, -1);
                // A null date is read as DateTime.MinValue and is turned into a null DateTime? in
                // the initializer below.
                DateTime credentialsLastModified = CredentialsLastModified.GetDateTime(reader, true, DateTime.MinValue);
                DateTime hardwareUpdateLastUpdated =
                    HardwareDataLastUpdated.GetDateTime(reader, true, DateTime.MinValue);
                // CreatedDate is always DateTime.MinValue because no column is read for it.
                var hardware = new Hardware
                {
                    Id = IDHardware.GetGuid(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    Address = Address.GetString(reader),
                    CreatedDate = DateTime.MinValue,
                    LastModified = LastModified.GetDateTime(reader),
                    Enabled = Enabled.GetBoolean(reader),
                    HardwareDriverId = IDHardwareDriver.GetGuid(reader),
                    LoginId = LoginID.GetString(reader),
                    ProductId = VendorProductID.GetString(reader),
                    DriverNumber = DriverNumber.GetInt32(reader),
                    RecordingServerId = IDRecorder.GetGuid(reader),
                    DetectedModel = DetectedModel.GetString(reader, true),
                    HostedHardwareId = (hostedHardwareId != -1) ? hostedHardwareId : new int?(),
                    CredentialsLastModified = (credentialsLastModified != DateTime.MinValue) ? credentialsLastModified : new DateTime?(),
                    HardwareDataLastUpdated = (hardwareUpdateLastUpdated != DateTime.MinValue) ? hardwareUpdateLastUpdated : new DateTime?()
                };
                return hardware;
            }

            private static DatabaseColumnBinder IDHardware = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder IDHardwareDriver = new DatabaseColumnBinder("IDHardwareDriver");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HostedHardwareId = new DatabaseColumnBinder("HostedHardware_id");
            private static DatabaseColumnBinder LoginID = new DatabaseColumnBinder("LoginID");
            private static DatabaseColumnBinder Address = new DatabaseColumnBinder("Address");
            private static DatabaseColumnBinder VendorProductID = new DatabaseColumnBinder("VendorProductID");
            private static DatabaseColumnBinder DriverNumber = new DatabaseColumnBinder("DriverNumber");
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder DetectedModel = new DatabaseColumnBinder("DetectedModel");
            private static DatabaseColumnBinder CredentialsLastModified = new DatabaseColumnBinder("CredentialsLastModified");
            private static DatabaseColumnBinder HardwareDataLastUpdated = new DatabaseColumnBinder("HardwareDataLastUpdated");
        }

        /// <summary>
        /// Returns the event settings and hardware definition of the first row only, or null when
        /// there is none. No extra-row or extra-result check is made.
        /// </summary>
        public DeviceEvents QueryHardwareEvents(string hardwareId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_events_and_definition_by_hardware_id");
                BindGuidType("@IDHardware", hardwareId);
                var reader = ExecuteReader();
                return reader.Read() ? HardwareEventsColumns.Bind(reader) : null;
            });
        }

        private static class HardwareEventsColumns
        {
            private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static readonly DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static readonly DatabaseColumnBinder HardwareDefinitionDigest = new DatabaseColumnBinder("HardwareDefinitionDigest");
            private static readonly DatabaseColumnBinder EventSettings = new DatabaseColumnBinder("EventSettings");
            private static readonly DatabaseColumnBinder HardwareDefinition = new DatabaseColumnBinder("HardwareDefinition");

            public static DeviceEvents Bind(DatabaseDataReader reader)
            {
                // Id and HardwareId are both read from the IDHardware column, so they always hold
                // the same value.
                return new DeviceEvents
                {
                    Id = HardwareId.GetGuid(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    HardwareDefinitionDigest = HardwareDefinitionDigest.GetString(reader),
                    EventSettings = EventSettings.GetString(reader),
                    HardwareDefinition = HardwareDefinition.GetString(reader)
                };
            }
        }
        #endregion Private - Columns
    }
}
