/*
 * Looks up a camera's identity in a SQL Server database from its host address, port and channel,
 * and DeviceManagerXPCO caches whatever this returns. The host and port are rebuilt into an http
 * URI that must match the stored URI text exactly, and the channel must match the camera's device
 * index. The first matching row becomes a camera FQID. The result is null when there is no
 * connection string or no row, and database errors are logged and rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using VideoOS.Central.Util;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Provides functionality for looking up camera id based on IP address and channel.
    /// </summary>
    public class DeviceProvider
    {
        [NotNull]
        readonly IDatabaseConnectionProvider _databaseConnectionProvider;

        /// <summary>
        /// Initializes a new instance of the DeviceProvider class.
        /// </summary>
        /// <param name="databaseConnectionProvider"></param>
        public DeviceProvider([NotNull]IDatabaseConnectionProvider databaseConnectionProvider)
        {
            _databaseConnectionProvider = databaseConnectionProvider;
        }

        /// <summary>
        /// Searches the corporate database for information.
        /// </summary>
        /// <param name="address">Ip address</param>
        /// <param name="port">Port number</param>
        /// <param name="channel">Camera channel number</param>
        /// <returns>Null if information cannot be found</returns>
        public virtual FQID LookupDevice(string address, int port, int channel)
        {
            FQID retFQID = null;
            string connectionString = _databaseConnectionProvider.ConnectionString();
            // An empty connection string skips the query entirely, so the method returns null as
            // if the camera were not found.
            if (!string.IsNullOrEmpty(connectionString))
            {
                try
                {
                    Uri uri = new UriBuilder("http", address, port).Uri;

                    string queryString =
                        @"SELECT [IDDevice], [IDRecorder], [dbo].[Devices].[Name] 
						FROM [dbo].[Hardware] 
						JOIN [dbo].[Devices] 
						ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware] 
						WHERE [DeviceType] = 'Camera' AND [DeviceIndex] = @channel AND CAST(URI as varchar(max)) = @uri";

                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        connection.Open();
                        using (SqlCommand command = new SqlCommand(queryString, connection))
                        {
                            // The channel is sent as text formatted with the current culture.
                            command.Parameters.AddWithValue("@channel", channel.ToString(CultureInfo.CurrentCulture));
                            command.Parameters.AddWithValue("@uri", uri.ToString());
                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                // Only the first row is read, and the query has no ORDER BY, so if
                                // several rows match, which one is used is not fixed.
                                if (reader.Read())
                                {
                                    Guid idDevice;
                                    // If the text is not a valid GUID, TryParse leaves the id as
                                    // Guid.Empty and does not throw.
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDDevice")), out idDevice);
                                    Guid idRecorder;
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDRecorder")), out idRecorder);
                                    string name = reader.GetString(reader.GetOrdinal("Name"));

                                    // The recorder id is used both inside the ServerId and as the
                                    // parent id, and the device id is the object id.
                                    retFQID = new FQID(new ServerId("", "", 0, idRecorder), idRecorder, idDevice, FolderType.No,
                                        Kind.Camera);

                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and rethrown, so the caller can tell
                    // "not found" from "failed".
                    EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup camera in database: " + ex.Message);
                    throw;
                }
            }
            return retFQID;
        }
    }
}
