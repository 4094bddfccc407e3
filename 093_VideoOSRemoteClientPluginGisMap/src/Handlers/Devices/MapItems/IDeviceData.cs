using VideoOS.UI.Common.WPF.Annotations;

using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    /// <summary>
    /// Wrapper around the abstract map object giving access to device's data.
    /// </summary>
    internal interface IDeviceData
    {
        /// <summary>
        /// The device (the list of entities from the configuration)
        /// </summary>
        [NotNull] Device Device { get; }
        
        /// <summary>
        /// Map marker containing the data associated to the device, such as its locations, related maps and devices.
        /// </summary>
        [NotNull] DeviceMapItem DeviceMapItem { get; }

        /// <summary>
        /// Gives access to the feature layer object representing the list of features (devices of given kind) that are visible on map.
        /// </summary>
        [NotNull] DeviceSubscriptionMapItemLayer DeviceSubscriptionMapItemLayer { get; }
    }
}
