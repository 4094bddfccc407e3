/*
 * One link in a chain that answers device-data requests by kind and object id. A handler answers
 * when its subclass accepts the kind and it can find the device with a non-empty GIS point. It
 * then looks up the matching map item in its layer type and lets the subclass build the data.
 * Every other request goes to the next handler.
 */
using System;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal abstract class SupportedDeviceDataHandlerBase<TDevice, TDeviceMapItem, TDeviceItemsMapLayer> : ISupportedDeviceDataHandler
        where TDevice : Device
        where TDeviceMapItem : DeviceMapItem
        where TDeviceItemsMapLayer : GisMapData.MapLayers.DeviceSubscriptionMapItemLayer
    {
        [NotNull] protected IDeviceDataHandler NextDeviceDataHandler;

        protected abstract IDeviceData GetDeviceMapItemData(TDeviceMapItem deviceMapItem);

        [CanBeNull] protected abstract TDevice GetDevice(Guid kind, Guid objectId);

        protected abstract bool CanHandleDeviceKind(Guid kind);

        [NotNull]
        public IGisMapModel GisMapModel { get; }

        protected SupportedDeviceDataHandlerBase(IGisMapModel gisMapModel, IDeviceDataHandler nextDeviceDataHandler)
        {
            GisMapModel = gisMapModel.NullCheck(nameof(gisMapModel));
            NextDeviceDataHandler = nextDeviceDataHandler.NullCheck(nameof(nextDeviceDataHandler));
        }

        public IDeviceData HandleGetDeviceData(Guid kind, Guid objectId)
        {
            // GetDevice runs for every request, before the kind is checked.
            var device = GetDevice(kind, objectId);
            if (CanHandle(kind, device))
            {
                // SingleOrDefault throws if the model holds two layers of this type, or if the
                // layer holds two items with the same DeviceId. A missing layer or item gives
                // NotFoundDeviceData.
                var itemsLayer = GisMapModel.Layers.OfType<TDeviceItemsMapLayer>().SingleOrDefault();
                var deviceMapItem = itemsLayer?.Items.OfType<TDeviceMapItem>().SingleOrDefault(s => s.DeviceId == objectId);
                if (deviceMapItem == null)
                    return new NotFoundDeviceData();
                return GetDeviceMapItemData(deviceMapItem);
            }

            return NextDeviceDataHandler.HandleGetDeviceData(kind, objectId);
        }

        private bool CanHandle(Guid kind, Device device)
        {
            // A device without a map position is passed to the next handler instead of being
            // reported as not found.
            if (CanHandleDeviceKind(kind) && device != null)
                return !device.GisPoint.IsPointEmpty;
            return false;
        }
    }
}
