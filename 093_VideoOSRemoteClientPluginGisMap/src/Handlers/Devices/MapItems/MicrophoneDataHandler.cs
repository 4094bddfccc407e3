/*
 * Supplies map data for microphone devices: it accepts only the microphone kind, looks a
 * microphone up by id in the model's server configuration, and wraps a microphone map item with
 * its microphone and layer in a DeviceData. The constructor passes the next handler on to the base
 * class unchanged.
 */
using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class MicrophoneDataHandler : SupportedDeviceDataHandlerBase<Microphone, MicrophoneMapItem, MicrophoneItemsMapLayer>
    {
        public MicrophoneDataHandler([NotNull] IGisMapModel gisMapModel, [NotNull] IDeviceDataHandler nextDeviceDataHandler) : base(gisMapModel, nextDeviceDataHandler)
        {
        }

        protected override IDeviceData GetDeviceMapItemData(MicrophoneMapItem deviceMapItem)
        {
            // The cast requires the item's layer to be a MicrophoneItemsMapLayer; any other layer
            // type throws InvalidCastException.
            return new DeviceData(deviceMapItem.Microphone, deviceMapItem, (MicrophoneItemsMapLayer)deviceMapItem.Layer);
        }

        protected override Microphone GetDevice(Guid kind, Guid objectId)
        {
            // An unsupported kind returns null before the server configuration is queried.
            if (!CanHandleDeviceKind(kind))
                return null;
            return GisMapModel.ServerConfiguration.GetMicrophone(objectId);
        }

        protected override bool CanHandleDeviceKind(Guid kind)
        {
            return kind == VideoOS.Platform.Kind.Microphone;
        }
    }
}
