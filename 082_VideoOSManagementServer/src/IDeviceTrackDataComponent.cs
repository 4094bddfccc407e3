using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Disposable reader of device track data, grouped per device.
    /// </summary>
    internal interface IDeviceTrackDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all device tracking information for the provided device ids
        /// </summary>
        Dictionary<Guid, IEnumerable<DeviceTrackData>> QueryDeviceTracksByDeviceIds(Guid[] ids);
    }
}
