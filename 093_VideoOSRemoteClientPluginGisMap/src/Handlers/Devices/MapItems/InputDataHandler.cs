/*
 * Supplies map data for input devices: it accepts only the input-event kind, looks an input up by
 * id in the model's server configuration, and wraps an input map item with its input and layer in
 * a DeviceData. The constructor passes the next handler on to the base class unchanged.
 */
using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class InputDataHandler : SupportedDeviceDataHandlerBase<Input, InputMapItem, InputItemsMapLayer>
    {
        public InputDataHandler([NotNull] IGisMapModel gisMapModel, [NotNull] IDeviceDataHandler nextDeviceDataHandler) : base(gisMapModel, nextDeviceDataHandler)
        {
        }

        protected override IDeviceData GetDeviceMapItemData(InputMapItem deviceMapItem)
        {
            // The cast requires the item's layer to be an InputItemsMapLayer; any other layer type
            // throws InvalidCastException.
            return new DeviceData(deviceMapItem.Input, deviceMapItem, (InputItemsMapLayer)deviceMapItem.Layer);
        }

        protected override Input GetDevice(Guid kind, Guid objectId)
        {
            // An unsupported kind returns null before the server configuration is queried.
            if (!CanHandleDeviceKind(kind))
                return null;
            return GisMapModel.ServerConfiguration.GetInput(objectId);
        }

        protected override bool CanHandleDeviceKind(Guid kind)
        {
            // Inputs are matched on Kind.InputEvent, not on a separate input kind.
            return kind == VideoOS.Platform.Kind.InputEvent;
        }
    }
}
