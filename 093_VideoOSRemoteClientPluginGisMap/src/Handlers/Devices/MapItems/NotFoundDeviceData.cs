/*
 * Empty IDeviceData returned by NotFoundDeviceDataHandler; it has no setters, so its device, map
 * item and layer are always null.
 */
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class NotFoundDeviceData : IDeviceData
    {
        public Device Device { get; }

        public DeviceMapItem DeviceMapItem { get; }

        public DeviceSubscriptionMapItemLayer DeviceSubscriptionMapItemLayer { get; }
    }
}
