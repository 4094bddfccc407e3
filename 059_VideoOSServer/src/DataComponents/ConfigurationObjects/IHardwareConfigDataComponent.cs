using System;
using VideoOS.Common.Integration;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Hardware configuration data access component.
    /// </summary>
    internal interface IHardwareConfigDataComponent : IDisposable
    {     
        /// <summary>
        /// Create record in HWBlock table, signifying that hardware will be added
        /// Clean up all old blocks
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="expires">The timestamp that this block went invalid.</param>
        /// <param name="owner">The owner name</param>
        /// <param name="data">Data to be stored with block (and returned when identical block is requested)</param>
        /// <returns>The block Id</returns>
        int CreateHardwareBlock(Guid hardwareId, DateTime expires, string owner, string data);

        /// <summary>
        /// Delete hardware block with id
        /// </summary>
        /// <param name="id">Id of block to delete</param>
        void DeleteHardwareBlock(int id);

        /// <summary>
        /// Queries the hardware by its id.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>Instance with data for hardware.</returns>
        HardwareConfigData QueryHardwareById(Guid hardwareId);

        /// <summary>
        /// Queries the hardware by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns>Hardware found for recorder.</returns>
        HardwareConfigData[] QueryHardwareByRecorderId(Guid recorderId);

        /// <summary>
        /// Update credentials on a hardware object
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="userName">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="credentialsLastModified">The timestamp for last change of credentials</param>
        /// <param name="callContextInfo">Context of current user</param>
        void UpdateCredentials(Guid id, string userName, string password, DateTime credentialsLastModified, ICallContextInfo callContextInfo);

        /// <summary>
        /// Query password for hardware unit
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>Password for hardware</returns>
        string QueryPasswordById(Guid hardwareId);

        /// <summary>
        /// Queries the hardware with same MAC address as hardware siven by hardwareId.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>The hardware with same MAC address as hardware siven by hardwareId. First entry is the requested hardware</returns>
        HardwareConfigData[] QueryHardwareWithSameMacAddressById(Guid hardwareId);

        /// <summary>
        /// Query hardware for password change, based on different properties
        /// </summary>
        /// <param name="selectAllHardware">If true, select all hardware, and ignore the other parameters.</param>
        /// <param name="activeRecordingServers">The recorders currently active (provided as parameter because the database does not know</param>
        /// <param name="hardwareIds">Selected Hardware</param>
        /// <returns>Hardware for password change</returns>
        HardwarePasswordConfigData[] QueryHardwareForPasswordChange(bool selectAllHardware, Guid[] activeRecordingServers, Guid[] hardwareIds = null);
    }
}
