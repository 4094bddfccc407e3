using System;

using VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices.MapItems
{
    /// <summary>
    /// Handles the direct access to the data of device map items.
    /// </summary>
    internal interface IDeviceDataController
    {
        /// <summary>
        /// Gets the data for a device given by its kind and id(object id).
        /// </summary>
        /// <param name="kind">Type of the device map item (e.g.: Camera, Input, Output, etc.)</param>
        /// <param name="objectId">Unique Id of the map item</param>
        /// <returns>Wrapper around the device map object containing all the related map data.</returns>
        IDeviceData GetDeviceData(Guid kind, Guid objectId);
    }
}
