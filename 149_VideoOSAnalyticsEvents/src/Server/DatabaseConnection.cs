/*
 * Looks up a camera's identity directly in a SQL database, using a connection string read once
 * from the local machine registry. ConnectionString caches the registry value. LookupDevice
 * queries the hardware and device tables by device URI and channel, then builds a camera FQID from
 * the first matching row. Failures are logged and surface as a null result rather than as an
 * exception.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Data.SqlClient;
    using System.Globalization;
    using Microsoft.Win32;
    using Platform;

    public class DatabaseConnection
    {
        #region Private fields

        private string _connectionString = null;

        #endregion Private fields

        #region Private properties

        /// <summary>
        /// Read on first use. A failure such as a missing key caches an empty string, so later
        /// calls skip the database without reading the registry again. If the key exists but holds
        /// no such value, the field stays null and the registry is read again on the next access.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                if (_connectionString == null)
                {
                    try
                    {
                        // IntPtr.Size is 8 in a 64-bit process, which sees a different registry
                        // view than a 32-bit one, so the Wow6432Node path is opened explicitly.
                        if (IntPtr.Size == 8)
                        {
                            // 64 bit processes need to check 32 bit registry path
                            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Calbevia\MeltaLio Event Server"))
                            {
                                _connectionString = (string)reg.GetValue("ConnectionString");
                            }
                        }
                        else
                        {
                            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Calbevia\MeltaLio Event Server"))
                            {
                                _connectionString = (string)reg.GetValue("ConnectionString");
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        _connectionString = string.Empty;

                        EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup connection string in regitry: " + exception.Message);
                    }
                }

                return _connectionString;
            }
        }

        #endregion Private properties

        #region Public methods

        public virtual FQID LookupDevice(string address, int port, int channel)
        {
            FQID foundDevice = null;
            if (!string.IsNullOrEmpty(ConnectionString))
            {
                try
                {
                    Uri lookfor = new UriBuilder("http", address, port).Uri;
                    string sqlCommand = "SELECT " +
                                        "[IDDevice], " +
                                        "[IDRecorder], " +
                                        "[dbo].[Devices].[Name]" +
                                        "FROM [dbo].[Hardware]" +
                                        "JOIN [dbo].[Devices]" +
                                        "ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware]" +
                                        "WHERE [DeviceType] = 'Camera' " +
                                        "AND [DeviceIndex] = @channel " +
                                        // URI is defined as NTEXT, cast to varchar to handle it in where clause
                                        "AND CAST(URI as varchar(max)) = @uri";

                    using (var conn = new SqlConnection(ConnectionString))
                    {
                        conn.Open();
                        using (var comm = new SqlCommand(sqlCommand, conn))
                        {
                            comm.Parameters.AddWithValue("@channel", channel.ToString(CultureInfo.CurrentCulture));
                            comm.Parameters.AddWithValue("@uri", lookfor.ToString());

                            using (SqlDataReader reader = comm.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    Guid idDevice;
                                    // An id that fails to parse leaves Guid.Empty instead of
                                    // raising an error.
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDDevice")), out idDevice);
                                    Guid idRecording;
                                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDRecorder")), out idRecording);
                                    string name = reader.GetString(reader.GetOrdinal("Name"));

                                    // The recorder id is used both inside the ServerId and as the
                                    // parent id; the ServerId carries empty strings and port 0.
                                    foundDevice = new FQID(new ServerId(string.Empty, string.Empty, 0, idRecording), idRecording, idDevice, FolderType.No, Kind.Camera);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup camera in database: " + exception.Message);
                }
            }

            return foundDevice;
        }

        #endregion Public methods
    }
}
