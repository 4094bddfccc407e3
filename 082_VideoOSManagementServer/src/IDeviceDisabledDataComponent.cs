using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Disposable reader of disabled devices together with their RecorderAdmins. The caller owns
    /// and disposes it.
    /// </summary>
    internal interface IDeviceDisabledDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all disabled devices and its RecorderAdmins
        /// </summary>
        IEnumerable<DeviceDisabledData> QueryDisabledDevices();
    }
}
