using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Configuration data access component.
    /// </summary>
    internal interface IConfigurationDataComponent : IDisposable
    {
        /// <summary>
        /// Queries the service id from recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="activeServiceOnly">Get only active service for the recorder.</param>
        /// <returns>Id for service.</returns>
        Guid QueryServiceIdFromRecorderId(Guid recorderId, RecordingServerServiceType serviceType, bool activeServiceOnly);

        /// <summary>
        /// Queries the licensing session data.
        /// This data includes information about how many licenses have ben activated in the current calendar year.
        /// </summary>
        /// <returns>Raw license session data.</returns>
        string QueryTemporaryLicenseStorageData();

        /// <summary>
        /// Stores the specified license session data..
        /// </summary>
        /// <param name="data">The data.</param>
        void WriteTemporaryLicenseStorageData(string data);

        /// <summary>
        /// Queries the device id by mac address and device index.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <returns>Instance id.</returns>
        Guid QueryOriginalIdByMacAddressDeviceIndex(string macAddress, int deviceIndex);

        /// <summary>
        /// Queries the device unique id from macaddress and original hardware id.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        /// <param name="originalId">The original id.</param>
        /// <returns>The instance id for device.</returns>
        string QueryUniqueIdByMacAddressAndOriginalId(string macAddress, string originalId);

        /// <summary>
        /// Queries the definition digest for the hardware id of an existing device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The digest.</returns>
        string QueryDefinitionDigestByDeviceId(Guid deviceId);

        /// <summary>
        /// Queries the device IDs by recorder.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns>Array of device ids.</returns>
        Guid[] QueryDeviceIdsByRecorder(Guid recorderId);

        /// <summary>
        /// Queries the recorder Id for a device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>Id for the recorder the device belongs to.</returns>
        Guid QueryRecorderIdByDeviceId(Guid deviceId);

        /// <summary>
        /// Finds role name by role id.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>the role name.</returns>
        string FindRoleNameByRoleId(Guid roleId);

        /// <summary>
        /// Finds the device name by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The device name.</returns>
        string FindDeviceNameByDeviceId(Guid deviceId);

        /// <summary>
        /// Finds the matrix name by matrix id.
        /// </summary>
        /// <param name="matrixId">The matrix id.</param>
        /// <returns>The matrix name.</returns>
        string FindMatrixNameByMatrixId(Guid matrixId);

        /// <summary>
        /// Finds the device type by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The device type.</returns>
        string FindDeviceTypeByDeviceId(Guid deviceId);

        /// <summary>
        /// Finds the name of the time profile name by time profile id.
        /// </summary>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <returns>The time profile name.</returns>
        string FindTimeProfileNameByTimeProfileId(Guid timeProfileId);
    }
}
