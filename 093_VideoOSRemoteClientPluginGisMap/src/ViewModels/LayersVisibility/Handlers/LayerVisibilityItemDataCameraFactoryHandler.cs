/*
 * A link in a chain of factory handlers that turns a camera layer into a visibility entry. Handle
 * builds an entry only when the layer passes the not-null specification and the by-type
 * specification for CameraItemsMapLayer, and has at least one item. Any other layer is passed to
 * the next handler. OnlyCameraDeviceFixedLayerManagerStrategy passes null as the next handler, so
 * there Handle returns null.
 */
using System.Linq;

using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataCameraFactoryHandler : ILayerVisibilityItemDataFactoryHandler
    {
        /// <summary>
        /// The next handler; null ends the chain.
        /// </summary>
        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private GisMap.Specifications.ISpecification<MapLayer> NotNullMapLayerSpecification
        {
            get;
        }

        [NotNull]
        private GisMap.Specifications.ISpecification<MapLayer> CameraItemsMapLayerSpecification
        {
            get;
        }

        public LayerVisibilityItemDataCameraFactoryHandler(ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            CameraItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<CameraItemsMapLayer>();
        }

        public bool CanHandle(MapLayer mapLayer)
        {
            // The && chain short-circuits, so Items is read only after the not-null and type
            // checks pass.
            return NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer) &&
                CameraItemsMapLayerSpecification.IsSatisfiedBy(mapLayer) &&
                mapLayer.Items.Any();
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (!CanHandle(mapLayer))
            {
                // Example: a camera layer with no items fails Items.Any() and goes to the
                // successor, or yields null when there is no successor.
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }
            // The cast depends on CanHandle having accepted the layer just above.
            return new LayerVisibilityItemData((CameraItemsMapLayer)mapLayer);
        }
    }
}
