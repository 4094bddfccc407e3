using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Bulk device reads for filtering. The results are keyed or grouped by Guid rather than by the
    /// string ids used in IDeviceComponent.
    /// </summary>
    internal interface IDeviceDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all enabled devices with RecorderAdmin SecurityAttribute
        /// </summary>
        IEnumerable<DeviceData> QueryEnabledDevicesByRecorderAdmin(System.Guid id);

        /// <summary>
        /// Query all enabled devices and the ids by checking that hardware is enabled and the roleaccess
        /// </summary>
        Dictionary<System.Guid, IEnumerable<DeviceData>> QueryEnabledDevicesByRoleId(string[] roleIds);

        /// <summary>
        /// Query all device ids from a specific hardware
        /// </summary>
        IEnumerable<System.Guid> QueryDeviceIdsByHardware(System.Guid id);
    }
}
