using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices
{
    /// <summary>
    /// The unit owned by map data model, responsible for on-map presentation of devices.
    /// </summary>
    internal interface IDeviceController
    {
        /// <summary>
        /// Checks whether the kind of an object is supported for onscreen presentation in IGisMap.
        /// </summary>
        /// <param name="kind">Object's "kind" (e.g. camera, event, etc.)</param>
        /// <returns>true is it is supported, false otherwise.</returns>
        bool IsDeviceSupported(Guid kind);
    }
}
