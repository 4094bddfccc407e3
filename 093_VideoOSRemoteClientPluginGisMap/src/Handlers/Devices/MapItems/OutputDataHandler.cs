/*
 * Supplies map data for output devices: it accepts only the output-event kind, looks an output up
 * by id in the model's server configuration, and wraps an output map item with its output and
 * layer in a DeviceData. The constructor passes the next handler on to the base class unchanged.
 */
using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class OutputDataHandler : SupportedDeviceDataHandlerBase<Output, OutputMapItem, OutputItemsMapLayer>
    {
        public OutputDataHandler([NotNull] IGisMapModel gisMapModel, [NotNull] IDeviceDataHandler nextDeviceDataHandler) : base(gisMapModel, nextDeviceDataHandler)
        {
        }

        protected override IDeviceData GetDeviceMapItemData(OutputMapItem deviceMapItem)
        {
            // The cast requires the item's layer to be an OutputItemsMapLayer; any other layer
            // type throws InvalidCastException.
            return new DeviceData(deviceMapItem.Output, deviceMapItem, (OutputItemsMapLayer)deviceMapItem.Layer);
        }

        protected override Output GetDevice(Guid kind, Guid objectId)
        {
            // An unsupported kind returns null before the server configuration is queried.
            if (!CanHandleDeviceKind(kind))
                return null;
            return GisMapModel.ServerConfiguration.GetOutput(objectId);
        }

        protected override bool CanHandleDeviceKind(Guid kind)
        {
            // Outputs are matched on Kind.OutputEvent, not on a separate output kind.
            return kind == VideoOS.Platform.Kind.OutputEvent;
        }
    }
}
