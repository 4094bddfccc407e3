/*
 * Inserts one record for a device found by automatic discovery into the database, through the
 * create_detected_device_info stored procedure. The static entry point opens a component on the
 * server's connection string and creates a new session id. It then passes every value through
 * unchanged. The component binds each parameter, runs the procedure, and hands any
 * DatabaseException to MapException before rethrowing it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
namespace VideoOS.Server.DataComponents
{
    public static class DetectedDeviceInfo
    {
        public static void CreateDetectedDeviceInfo(Guid id, string address, int port, string driverName, string userName, string password, AutomaticDiscoveryState state, Guid recordingServerId, string macAddress, int driverNumber)
        {
            // Each call gets its own component, which is disposed when the using block ends,
            // whether the insert succeeds or throws.
            using (DetectedDeviceInfoComponent detectedDeviceInfoComponent = new DetectedDeviceInfoComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                // A fresh session id is generated on every call, so two calls never share one,
                // even for the same device id.
                Guid sessionId = Guid.NewGuid();
                detectedDeviceInfoComponent.CreateDetectedDeviceInfo(id, address, port, driverName, userName, password, state, recordingServerId, macAddress, driverNumber, sessionId);
            }
        }
    }
    internal sealed class DetectedDeviceInfoComponent : VmoResourceComponent
    {
        public DetectedDeviceInfoComponent(string connectionString) : base(connectionString)
        {
        }
        public void CreateDetectedDeviceInfo(Guid id, string ipAddress, int port, string driverName, string userName, string password, AutomaticDiscoveryState state, Guid recordingServerId, string macAddress, int driverNumber, Guid sessionId)
        {
            try
            {
                PrepareStoredProcedure("create_detected_device_info");
                BindGuidType("@Id", id);
                BindUriType("@IpAddress", ipAddress);
                BindInt("@Port", port);
                BindNameType("Driver", driverName);
                BindNameType("Username", userName);
                BindNameType("Password", password);
                BindEnumType("State", typeof(AutomaticDiscoveryState), state);
                BindGuidType("RecordingServer", recordingServerId);
                // The MAC address is bound as an nvarchar with a size of 32.
                BindString("@MacAddress", macAddress, 32, false, SqlDbType.NVarChar);
                BindInt("@DriverNumber", driverNumber);
                BindGuidType("@session_id", sessionId);
                ExecuteNonQuery();
            }
            catch (DatabaseException ex)
            {
                // MapException runs first so the base class can act on the database error. The
                // bare throw then rethrows the original exception with its stack trace intact.
                MapException(ex);
                throw;
            }
        }
    }
}
