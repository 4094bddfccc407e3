/*
 * Reads this server's own information and reads or writes named system settings, each through a
 * stored procedure run inside Connection.ExecuteRetryable. GetServerInformation expects exactly
 * two result sets: a server row mapped by ServerInformationColumns, then a row holding the Created
 * flag mapped by CreatedColumns. It throws when either is missing or a third appears. Settings are
 * keyed by name, with the SettingList overload using the enum member's name. Reads return an empty
 * string for an unknown name, and writes report success from a RowCount column.
 */
using System;
using System.Data;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Management.Server
{
    internal class ManagementServerComponent : GeminiResourceComponent, IManagementServerComponent
    {
        /// <summary>
        /// Gets currently-logged-in server's information, plus important
        /// configuration information for this server.
        /// </summary>
        public ServerInformation GetServerInformation(string userSid, out bool privateViewGroupCreated)
        {
            // The delegate returns a tuple because a lambda cannot assign the out parameter; the
            // flag is copied out after ExecuteRetryable returns.
            var result = this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_server_information");
                this.BindSIDType("@UserSid", userSid);
                DatabaseDataReader reader = this.ExecuteReader();
                // No server row for the call counts as missing configuration, not as an empty
                // result.
                if (reader.Read() == false)
                    throw new SecurityDatabaseConfigMissingRowException();
                ServerInformation serverInformation = ServerInformationColumns.Bind(reader);
                var privateViewGroupCreated2 = false;
                // The second result set carries only the Created flag for the private view group.
                // Its absence throws the same missing-row exception as a missing server row.
                if (reader.NextResult() == true)
                {
                    reader.Read();
                    privateViewGroupCreated2 = CreatedColumns.Bind(reader);
                }
                else
                {
                    throw new SecurityDatabaseConfigMissingRowException();
                }
                // A third result set is treated as unexpected extra rows.
                if (reader.NextResult() == true)
                    throw new DatabaseConfigExtraRowsException();
                return (serverInformation, privateViewGroupCreated2);
            });
            privateViewGroupCreated = result.Item2;
            return result.Item1;
        }

        public string GetSystemSetting(SettingList setting)
        {
            // The enum member's name is the setting key, so renaming a SettingList member changes
            // which setting is read.
            return GetSystemSetting(setting.ToString());
        }

        public string GetSystemSetting(string setting)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_system_setting");
                this.BindNameType("@settingName", setting);
                // The binder is created on each run of the delegate rather than held in a static
                // field like the other column binders.
                DatabaseColumnBinder SettingValue = new DatabaseColumnBinder("Setting");
                DatabaseDataReader reader = this.ExecuteReader();
                // An unknown setting name returns string.Empty instead of throwing.
                if (reader.Read() == false)
                    return string.Empty;
                string ret = SettingValue.GetString(reader);
                if (reader.NextResult() == true)
                    throw new DatabaseConfigExtraRowsException();

                return ret;
            });
        }

        public bool SetSystemSetting(string setting, string value)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("update_system_setting");
                this.BindNameType("@settingName", setting);
                this.BindText("@settingValue", value, true);

                DatabaseDataReader reader = this.ExecuteReader();
                if (reader.Read() == false)
                    return false;

                DatabaseColumnBinder SettingRowCount = new DatabaseColumnBinder("RowCount");
                int rowCount = SettingRowCount.GetInt32(reader);

                if (reader.NextResult() == true)
                    throw new DatabaseConfigExtraRowsException();

                // Success means the procedure reported at least one affected row. For example,
                // RowCount 1 gives true and 0 gives false, and a missing row also gives false.
                if (rowCount > 0)
                    return true;

                return false;
            });
        }
        private static class ServerInformationColumns
        {

            public static ServerInformation Bind(DatabaseDataReader reader)
            {
                // Addresses is stored as XML text and parsed into an array by
                // ServerAddresses.GetFromXml, while Version comes from the running application
                // rather than from the row.
                var addresses = Addresses.GetString(reader);
                return new ServerInformation()
                {
                    Id = SiteId.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    MasterSite = MasterSite.GetString(reader, true, string.Empty),
                    LastStatusHandshake = LastStatusHandshake.GetDateTime(reader),
                    SynchronizationStatus = SynchronizationStatus.GetInt32(reader),
                    Version = GeminiApplicationCore.ServerVersion(),
                    Addresses = ServerAddresses.GetFromXml(addresses).ToArray(),
                    PrivateViewGroupId = PrivateViewGroupId.GetString(reader, true)
                };
            }

            private static readonly DatabaseColumnBinder SiteId = new DatabaseColumnBinder("IDSite");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static readonly DatabaseColumnBinder Addresses = new DatabaseColumnBinder("Addresses");
            private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static readonly DatabaseColumnBinder MasterSite = new DatabaseColumnBinder("IDSiteMaster");
            private static readonly DatabaseColumnBinder LastStatusHandshake = new DatabaseColumnBinder("LastStatusHandshake");
            private static readonly DatabaseColumnBinder SynchronizationStatus = new DatabaseColumnBinder("SynchronizationStatus");
            private static readonly DatabaseColumnBinder PrivateViewGroupId = new DatabaseColumnBinder("PrivateViewGroupId");
        }

        private static class CreatedColumns
        {
            /// <summary>
            /// Reads the single Created column of the current row, so the caller must have moved
            /// the reader onto that row first.
            /// </summary>
            public static bool Bind(DatabaseDataReader reader)
            {
                return Created.GetBoolean(reader);
            }

            private static readonly DatabaseColumnBinder Created = new DatabaseColumnBinder("Created");
        }
    }
}
