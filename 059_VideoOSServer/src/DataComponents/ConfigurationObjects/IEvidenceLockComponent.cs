using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Evidence lock database access component.
    /// </summary>
    internal interface IEvidenceLockComponent : IDisposable
    {
        /// <summary>
        /// Check if device is part of one or more evidence locks
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>True if device has an evidence lock.</returns>
        bool DeviceHasEvidenceLock(string deviceId);

        /// <summary>
        /// Internal method for recording server to check if it has any device in evidence locks is data distribution enabled.
        /// </summary>
        bool RecorderHasLockedDeviceDataDistribution(Guid id);

        /// <summary>
        /// Returns the ids of every evidence lock, as a list that can be passed straight to
        /// QueryDeviceEvidenceLocks.
        /// </summary>
        List<Guid> QueryAllEvidenceLockIds();

        /// <summary>
        /// Query evidence lock data
        /// </summary>
        /// <param name="evidenceLockIds">Evidence lock ids.</param>
        /// <returns>A list of <see cref="DeviceEvidenceLockData"/> with information about the incidents.</returns>
        List<DeviceEvidenceLockData> QueryDeviceEvidenceLocks(IEnumerable<Guid> evidenceLockIds);

        /// <summary>
        /// Update evidence locks with the size of all locked data for each device in the evidence lock 
        /// </summary>
        /// <param name="evidenceLockId">Id of the evidence lock</param>
        /// <param name="deviceEvidenceLockSizes">The size in bytes of the locked data on the device</param>
        /// <returns>True if size should be cleared. (If evidence lock has been included in a sequence operation)</returns>
        bool UpdateEvidenceLockSize(Guid evidenceLockId, IEnumerable<DeviceEvidenceLockSize> deviceEvidenceLockSizes);

        /// <summary>
        /// Returns the ids of evidence locks that have no stored size yet. These are the ones
        /// UpdateEvidenceLockSize is meant to fill; the result is lazy IEnumerable, so enumerating
        /// it more than once may repeat the query.
        /// </summary>
        IEnumerable<Guid> QueryEvidenceLockIdsWithoutSize();
    }
}
