using System;
using System.Globalization;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Creates a database connection for the PP
    /// </summary>
    public class DatabaseConnection
    {
        /// <summary>
        /// Cached after the first read. Null means not looked up yet; an empty string means the
        /// lookup failed, and it is never retried.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Gets the connection string used for database connector.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                // The registry is read only once per instance, so a changed connection string
                // needs a new instance.
                if (_connectionString == null)
                {
                    try
                    {
                        // Look up the connection string for the database in registry
                        if (IntPtr.Size == 8)
                        {
                            // In a 64-bit process the value is read from the 32-bit view key. If
                            // the key is missing, OpenSubKey returns null and the GetValue call
                            // throws, which lands in the catch below.
                            using (var eventServerRegistryKey =
                                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                                    @"SOFTWARE\Wow6432Node\Calbevia\MeltaLio Event Server"))
                            {
                                // The cast throws when the value is not a string. A missing value
                                // yields null, so the lookup runs again on the next access.
                                _connectionString = (string) eventServerRegistryKey.GetValue("ConnectionString");
                            }
                        }
                        else
                        {
                            using (var eventServerRegistryKey =
                                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                                    @"SOFTWARE\Calbevia\MeltaLio Event Server"))
                            {
                                _connectionString = (string) eventServerRegistryKey.GetValue("ConnectionString");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Create empty connection that will fail when trying to use it since it's not able to find the needed setup in the 64-bit registry.
                        _connectionString = String.Empty;

                        // Failures are logged and swallowed, so callers see only an empty string.
                        VideoOS.Platform.EnvironmentManager.Instance.Log(true, @"Analytics Events", "Failed to lookup connection string in regitry: " + e.Message);
                    }
                }
                    
                return _connectionString;
            }
        }

        /// <summary>
        /// Finds recorder and device by querying the VMS database using a camera address, port and channel.
        /// </summary>
        /// <param name="address">the host address of the source where the camera belongs</param>
        /// <param name="port">the port for the host address of the source where the camera belongs</param>
        /// <param name="channel">the channel of the spoource where the camera belongs</param>
        /// <returns></returns>
        public virtual VideoOS.Platform.FQID LookupDevice(string address, int port, int channel)
        {
            VideoOS.Platform.FQID fqid = null;

            // With no connection string the method returns null and never touches the database.
            if (!String.IsNullOrEmpty(ConnectionString))
            {
                try
                {
                    // Create the URI used to compare with the URI stored in the database.
                    Uri finalUri = new UriBuilder("http", address, port).Uri;

                    // SQL command to get deviceID and recorderID
                    string command =
                        "SELECT [IDDevice], [IDRecorder], [dbo].[Devices].[Name]" +
                        "FROM [dbo].[Hardware]" +
                        "JOIN [dbo].[Devices]" +
                        "ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware]" +
                        "WHERE [DeviceType] = 'Camera' AND [DeviceIndex] = @channel AND CAST(URI as varchar(max)) = @uri";

                    // Exequte command and extract recorder and device id from output
                    using (SqlConnection sqlCon = new SqlConnection(ConnectionString))
                    {
                        sqlCon.Open();
                        using (SqlCommand selectAllCommand = new SqlCommand(command, sqlCon))
                        {
                            // The channel is sent as a string, so the comparison with DeviceIndex
                            // relies on SQL Server's implicit conversion.
                            selectAllCommand.Parameters.AddWithValue("@channel", channel.ToString(CultureInfo.CurrentCulture));
                            selectAllCommand.Parameters.AddWithValue("@uri", finalUri.ToString());

                            using (SqlDataReader reader = selectAllCommand.ExecuteReader())
                            {
                                // Only the first matching row is used. Any further matches for the
                                // same address and channel are ignored.
                                if (reader.Read())
                                {
                                    Guid deviceID = new Guid();
                                    // If parsing fails, the id stays Guid.Empty and no error is
                                    // raised. GetString throws when the column is not a string
                                    // type, and the catch below handles that.
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDDevice")), out deviceID);
                                    Guid recID = new Guid();
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDRecorder")), out recID);
                                    // The camera name is read but not placed into the FQID.
                                    string cameraName = reader.GetString(reader.GetOrdinal("Name"));

                                    // The recorder id serves as both the server id and the parent
                                    // id. Host, scheme and port are left empty or zero.
                                    fqid = new VideoOS.Platform.FQID(
                                                        new VideoOS.Platform.ServerId("", "", 0, recID),
                                                        recID,
                                                        deviceID,
                                                        VideoOS.Platform.FolderType.No,
                                                        VideoOS.Platform.Kind.Camera);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure gives a null result, the same as when no camera matches.
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, @"Analytics Events",
                        "Failed to lookup camera in database: " + e.Message);
                }
            }

            return fqid;
        }
    }
}
