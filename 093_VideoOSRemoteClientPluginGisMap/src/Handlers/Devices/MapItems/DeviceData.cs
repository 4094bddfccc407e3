/*
 * Holds a device together with its map item and subscription layer as one read-only result for the
 * device data handlers. The constructor sets all three once, and nothing can change them
 * afterwards.
 */
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class DeviceData : IDeviceData
    {
        [NotNull]public Device Device { get; }

        [NotNull] public DeviceMapItem DeviceMapItem { get; }

        [NotNull] public DeviceSubscriptionMapItemLayer DeviceSubscriptionMapItemLayer { get; }

        public DeviceData(
            Device device,
            DeviceMapItem deviceMapItem,
            DeviceSubscriptionMapItemLayer deviceSubscriptionMapItemLayer)
        {
            // Every argument goes through NullCheck before any property is assigned, which backs
            // the NotNull markers on the properties.
            device.NullCheck();
            deviceMapItem.NullCheck();
            deviceSubscriptionMapItemLayer.NullCheck();

            Device = device;
            DeviceMapItem = deviceMapItem;
            DeviceSubscriptionMapItemLayer = deviceSubscriptionMapItemLayer;
        }
    }
}
