using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to hardware information component.
    /// </summary>
    internal interface IHardwareComponent : System.IDisposable
    {
        /// <summary>
        /// Query hardware by id.
        /// </summary>
        /// <param name="hardwareId">The hardware to query for.</param>
        /// <returns>The Hardware object.</returns>
        Hardware QueryHardwareById(string hardwareId);

        /// <summary>
        /// Creates a hardware block
        /// </summary>
        /// <param name="hardwareId">Hardware id of the hardware to be blocked</param>
        /// <param name="expires">The period for how long the hardware should be blocked</param>
        /// <param name="owner">Reason or node starting periodic credentials update</param>
        /// <param name="data">Blocking data different for each owner</param>
        int CreateHardwareBlock(string hardwareId, DateTime expires, string owner, string data);

        /// <summary>
        /// Deletes a hardware block
        /// </summary>
        void DeleteHardwareBlock(int id);

        /// <summary>
        /// Queries all hardware blocks for a management server
        /// </summary>
        /// <returns>array of all hardware blocks</returns>
        HardwareBlock[] QueryHardwareBlocks();

        /// <summary>
        /// Query hardware object collection from ids.
        /// </summary>
        /// <param name="ids">Ids of hardware to query.</param>
        /// <returns>The hardware object collection.</returns>
        Hardware[] QueryHardwareByIds(IEnumerable<string> ids);

        /// <summary>
        /// Query hardware object collection from recording server.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <returns>The hardware object collection.</returns>
        Hardware[] QueryHardwareByRecordingServer(string recordingServerId);

        /// <summary>
        /// Returns only ids. Use QueryHardwareByRecordingServer when full Hardware objects are
        /// needed; it takes a recording server id, whereas this takes a recorder id.
        /// </summary>
        string[] QueryHardwareIdsByRecorder(string recorderId);

        /// <summary>
        /// Update hardware.
        /// </summary>
        /// <param name="id">Hardware id.</param>
        /// <param name="name">Name of hardware.</param>
        /// <param name="description">Description of hardware.</param>
        /// <param name="hardwareAddress">The network hardware address</param>
        /// <param name="userName">(used for MSC helper tool)</param>
        /// <param name="enabled">Hardware state</param>
        /// <param name="password">(used for MSC helper tool)</param>
        /// <param name="sessionId">Session Id token on server service command.</param>
        /// <param name="credentialsLastModified">Date and time of the last posted credentials</param>
        /// <param name="hardwareDataLastUpdated">The server time when the hardware configuration was last updated</param>
        void UpdateHardware(string id, string name, string description, string hardwareAddress, string userName, bool? enabled, string password, Guid sessionId, DateTime? credentialsLastModified, DateTime? hardwareDataLastUpdated);

        /// <summary>
        /// Query hardware password  by id.
        /// </summary>
        /// <param name="id">The hardware id.</param>
        /// <returns>The Hardware password.</returns>
        string QueryPasswordById(string id);

        /// <summary>
        /// Query hardware event at hardware level.
        /// </summary>
        /// <param name="hardwareId">The hardware id to query for.</param>
        /// <returns>Hardware events contract.</returns>
        DeviceEvents QueryHardwareEvents(string hardwareId);
    }
}
