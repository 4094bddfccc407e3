using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    /// <summary>
    /// The Chain of responsibility design pattern implementor for accessing particular device subtype.
    /// </summary>
    internal interface IDeviceDataHandler
    {
        /// <summary>
        /// Gets the map item data of a device given by its type (kind) and id (map item id)
        /// </summary>
        /// <param name="kind">Device type (e.g.: Camera, Input, etc)</param>
        /// <param name="objectId">Device's map item id, or the home location id in case that the device is a building map item</param>
        /// <returns>Wrapper around device map item object.</returns>
        IDeviceData HandleGetDeviceData(Guid kind, Guid objectId);
    }
}
