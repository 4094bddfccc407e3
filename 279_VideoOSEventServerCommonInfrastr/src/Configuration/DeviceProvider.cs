/*
 * Resolves a camera's hardware address, port and channel to an FQID by building the hardware URI,
 * then querying the Hardware and Devices tables for a camera row with that URI and device index.
 * The query runs inside the shared SQL connection manager's ExecuteRetryable call, and its
 * lambda's result is returned as is. No matching row yields null, while any exception is logged
 * and rethrown.
 */
using System;
using System.Data;
using System.Globalization;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Looks up a camera by the address and channel of its hardware in the corporate database.
    /// </summary>
    public class DeviceProvider : IDeviceRepository
    {
        /// <summary>
        /// Null when no camera matches; a failed lookup is logged and rethrown.
        /// </summary>
        public virtual FQID LookupDevice(string address, int port, int channel)
        {
            try
            {
                Uri uri = new UriBuilder("http", address, port).Uri;
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using var command = connection.CreateCommand(
                        @"SELECT [IDDevice], [IDRecorder], [dbo].[Devices].[Name] 
						FROM [dbo].[Hardware] 
						JOIN [dbo].[Devices] 
						ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware] 
						WHERE [DeviceType] = 'Camera' AND [DeviceIndex] = @channel AND CAST(URI as varchar(max)) = @uri");
                    // The channel is passed as text for comparison with DeviceIndex, so channel 2
                    // is sent as "2".
                    command.AddParameter("@channel", SqlDbType.NVarChar, channel.ToString(CultureInfo.CurrentCulture));
                    command.AddParameter("@uri", SqlDbType.NVarChar, uri.ToString());
                    using var reader = command.ExecuteReader();
                    // Only the first row is read, so if several rows match, the first one the
                    // database returns wins.
                    if (!reader.Read())
                    {
                        return null;
                    }
                    // TryParse never throws here: a column that does not parse leaves the Guid
                    // empty.
                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDDevice")), out Guid idDevice);
                    Guid.TryParse(reader.GetString(reader.GetOrdinal("IDRecorder")), out Guid idRecorder);
                    // The recorder id serves both as the server id and as the parent id of the
                    // camera.
                    return new FQID(new ServerId("", "", 0, idRecorder), idRecorder, idDevice, FolderType.No, Kind.Camera);
                });
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Analytics Events", "Failed to lookup camera in database: " + ex.Message);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }
        }
    }
}
