/*
 * Supplies map data for camera devices: it accepts only the camera kind, looks a camera up by id
 * in the model's server configuration, and wraps a camera map item with its camera and layer in a
 * DeviceData. The constructor passes the next handler on to the base class unchanged.
 */
using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    internal sealed class CameraDataHandler : SupportedDeviceDataHandlerBase<Camera, CameraMapItem, CameraItemsMapLayer>
    {
        public CameraDataHandler([NotNull] IGisMapModel gisMapModel, [NotNull] IDeviceDataHandler nextDeviceDataHandler) : base(gisMapModel, nextDeviceDataHandler)
        {
        }

        protected override IDeviceData GetDeviceMapItemData(CameraMapItem deviceMapItem)
        {
            // The cast requires the item's layer to be a CameraItemsMapLayer; a layer of any other
            // type throws InvalidCastException here.
            return new DeviceData(deviceMapItem.Camera, deviceMapItem, (CameraItemsMapLayer)deviceMapItem.Layer);
        }

        protected override Camera GetDevice(Guid kind, Guid objectId)
        {
            // An unsupported kind returns null before the server configuration is queried.
            if (!CanHandleDeviceKind(kind))
                return null;
            return GisMapModel.ServerConfiguration.GetCamera(objectId);
        }

        protected override bool CanHandleDeviceKind(Guid kind)
        {
            return kind == VideoOS.Platform.Kind.Camera;
        }
    }
}
