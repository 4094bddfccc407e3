using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Resource configuration object.
    /// </summary>
    sealed class MarkedDataDevice
    {
        public Guid IdMarkedData { get; set; }

        public string IdDevice { get; set; }

        /// <summary>
        /// Determines if protected by evidence lock or removed data in MDT_MARKEDDATA_DEVICE for a given device.
        /// </summary>
        /// <param name="id">Id for a device</param>
        /// <returns>True if the device has evidence lock; otherwise false.</returns>
        public static bool DeviceWithEvidenceLockExists(string id)
        {
            // Each call opens and disposes its own component and connection.
            using (MarkedDataDeviceComponent mddc = new MarkedDataDeviceComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                return mddc.DeviceExists(id, (int)MarkedDataProtectSearch.CheckIfProtected);
            }
        }

        public static void RemoveMarkedDataPerDevice(string deviceId)
        {
            using (MarkedDataDeviceComponent mddc = new MarkedDataDeviceComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                mddc.RemoveMarkedData(deviceId);
            }
        }

        /// <summary>
        /// Restore an evidence lock from recording server
        /// </summary>
        public static void CreateRestoredEvidenceLock(string id, string retentionId, string[] devicesId, string userName, string header, DateTime startDate, DateTime endDate, DateTime expire, IEnumerable<StickerSize> stickerSizes)
        {
            using (MarkedDataDeviceComponent mddc = new MarkedDataDeviceComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                // A new session id is created for every lock that is restored.
                Guid guid = Guid.NewGuid();
                mddc.CreateEvidenceLock(id, retentionId, devicesId, userName, header, startDate, endDate, expire, stickerSizes, guid);

            }
        }

        /// <summary>
        /// Query one page of evidence locks visible to all roles.
        /// </summary>
        /// <returns>List of evidence locks to be checked for restore</returns>
        public static List<EvidenceLockRestoreData> QueryEvidenceLockToRestore(int pageIndex, int pageSize)
        {
            // Every role is passed so the search is not limited by any one user's visibility.
            string[] roleIds = null;
            using (RoleComponent rc = new RoleComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                Role[] roles = rc.QueryRoles();
                // With no roles the array is empty, and what the search then returns depends on
                // the procedure.
                roleIds = roles.Select(i => i.Id.ToString()).ToArray();
            }

            using (MarkedDataDeviceComponent mddc = new MarkedDataDeviceComponent(ServerConfig.Instance.DatabaseConnectionString))
            {
                return mddc.QueryAllMarkedData(roleIds, pageIndex, pageSize);
            }
        }
    }

    /// <summary>
    /// The @Protected search value of query_markeddata_device_item: 1 finds only protected marked data.
    /// </summary>
    enum MarkedDataProtectSearch
    {
        CheckIfProtected = 1
    }
}
