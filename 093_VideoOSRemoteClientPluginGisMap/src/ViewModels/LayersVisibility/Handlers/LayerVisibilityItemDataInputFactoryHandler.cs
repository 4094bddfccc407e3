/*
 * A link in a chain of factory handlers that creates a visibility entry for an input layer. The
 * layer must pass the not-null specification and the InputItemsMapLayer type specification, and
 * must hold at least one item. Otherwise the request moves to the next handler, and the result is
 * null when no next handler was supplied.
 */
using System.Linq;

using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataInputFactoryHandler : ILayerVisibilityItemDataFactoryHandler
    {
        /// <summary>
        /// The next handler in the chain; may be null.
        /// </summary>
        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private GisMap.Specifications.ISpecification<MapLayer> NotNullMapLayerSpecification
        {
            get;
        }

        [NotNull]
        private GisMap.Specifications.ISpecification<MapLayer> InputItemsMapLayerSpecification
        {
            get;
        }

        public LayerVisibilityItemDataInputFactoryHandler(ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            InputItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<InputItemsMapLayer>();
        }

        public bool CanHandle(MapLayer mapLayer)
        {
            // The short-circuit order ensures Items is read only once the null and type checks
            // have passed.
            return NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer) &&
                InputItemsMapLayerSpecification.IsSatisfiedBy(mapLayer) &&
                mapLayer.Items.Any();
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (!CanHandle(mapLayer))
            {
                // Example: an input layer with zero items, or any layer of another type, is handed
                // on unchanged.
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }
            // The cast is reached only after CanHandle has accepted the layer.
            return new LayerVisibilityItemData((InputItemsMapLayer)mapLayer);
        }
    }
}
