using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    /// <summary>
    /// Represents a physical hardware device
    /// </summary>
    internal interface IHardware
    {
        /// <summary>
        /// Indicates the devices in this hardware
        /// </summary>
        IList<IDevice> Devices { get; }

        /// <summary>
        /// This method is used to get a specific device by its vmo guid.
        /// </summary>
        /// <param name="deviceGuid">Id of the device to return.</param>
        /// <returns>A requested device.</returns>
        IDevice GetDeviceById(Guid deviceGuid);
    }
}
