using System;
using System.Text;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Class used to access the database with definitions of the cameras managed by the Recording Server.
    /// Note that the reg. key "ConnectionString" is stored encrypted, so using the SqlConnectionSecureStorage class to read a decrypted key.
    /// </summary>
    public class DatabaseAccess
    {
        /// <summary>
        /// Lookup the specified device using the address and port information
        /// </summary>
        /// <param name="address">IP Address of device</param>
        /// <param name="port">IP port</param>
        /// <param name="channel">The internal channel number on the device. 0 is typcially used in case the device only has one channel/stream</param>
        public virtual FQID LookupDevice(string address, int port, int channel)
        {
            SqlConnectionSecureStorage sqlConnectionSecureStorage = new SqlConnectionSecureStorage(SqlConnectionServerType.ManagementServer);
            // Without a stored connection string no database connection can be made, so the lookup
            // returns null at once.
            if (String.IsNullOrEmpty(sqlConnectionSecureStorage.ReadAndSecureConnectionString()))
            {
                EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup connection string in registry");
                return null;
            }

            ISqlConnectionManager sqlConnectionManager = new SqlConnectionManager(sqlConnectionSecureStorage);

            try
            {
                // The URI is rebuilt from address and port so its text can be compared with the
                // stored Hardware URI as a whole string; the scheme is always http, so a device
                // stored under another scheme never matches.
                Uri uri = new UriBuilder("http", address, port).Uri;
                // Only the URI's single quotes are doubled; channel is an int, so it cannot carry
                // a quote into the statement.
                string sqlCommand =
                    String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                  "SELECT [IDDevice], [IDRecorder], [dbo].[Devices].[Name]" +
                                  "FROM [dbo].[Hardware]" +
                                  "JOIN [dbo].[Devices]" +
                                  "ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware]" +
                                  "WHERE [DeviceType] = 'Camera' AND [DeviceIndex] = '{0}' AND CAST(URI as varchar(MAX)) = '{1}'",
                                  channel,
                                  uri.ToString().Replace("'", "''"));

                using (VideoOS.Utilities.Database.DatabaseConnection databaseConnection = sqlConnectionManager.GetSqlConnection())
                {
                    using (DatabaseCommand databaseCommand = databaseConnection.CreateCommand(sqlCommand))
                    {
                        using (DatabaseDataReader reader = databaseCommand.ExecuteReader())
                        {
                            // Only the first matching row is used; any further cameras with the
                            // same URI and channel are ignored.
                            if (reader.Read())
                            {
                                // If TryParse fails the id stays Guid.Empty and the FQID is still
                                // returned with it.
                                Guid deviceId;
                                Guid.TryParse(reader.GetString(reader.GetOrdinal("IDDevice")), out deviceId);
                                Guid serverId;
                                Guid.TryParse(reader.GetString(reader.GetOrdinal("IDRecorder")), out serverId);
                                string name = reader.GetString(reader.GetOrdinal("Name"));
                                // ServerId here holds only the recorder Guid, with no host name or
                                // port, and the same Guid is also passed as the parent id.
                                return new FQID(new ServerId("", "", 0, serverId), serverId, deviceId, FolderType.No, Kind.Camera);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while connecting, querying or reading is logged and turned into a
                // null result, the same as no match.
                EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup camera in database: " + e.Message);
            }
            return null;
        }
    }
}
