/*
 * Handles camera layer features in the handler chain. It claims a request only when a camera layer
 * was supplied and the kind is Kind.Camera. It then copies the camera title and background disk
 * flags from the layer into a new CameraLayerFeatures, or from one back onto the layer. Other
 * requests fall through to the next handler via the base class.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal sealed class CameraLayerFeaturesHandler : DeviceLayerFeaturesHandlerBase<CameraItemsMapLayer>
    {
        public CameraLayerFeaturesHandler([CanBeNull] CameraItemsMapLayer cameraItemsMapLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler)
            : base(cameraItemsMapLayer, nextLayerFeaturesHandler)
        {
        }

        protected override bool CanHandle(Guid kind)
        {
            return base.CanHandle(kind) && kind == Kind.Camera;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            // This calls the overridden single-argument check, so the layer must be present, the
            // kind must be Kind.Camera and the features must be camera features.
            return CanHandle(kind) && layerFeatures is CameraLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(CameraItemsMapLayer cameraItemsMapLayer)
        {
            return new CameraLayerFeatures()
            {
                IsCameraTitleVisible = cameraItemsMapLayer.IsCameraTitleVisible,
                IsCameraBackgroundDiskVisible = cameraItemsMapLayer.IsCameraBackgroundDiskVisible
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            var cameraLayerFeatures = (CameraLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsCameraTitleVisible = cameraLayerFeatures.IsCameraTitleVisible;
            DeviceMapItemLayer.IsCameraBackgroundDiskVisible = cameraLayerFeatures.IsCameraBackgroundDiskVisible;
        }
    }
}
