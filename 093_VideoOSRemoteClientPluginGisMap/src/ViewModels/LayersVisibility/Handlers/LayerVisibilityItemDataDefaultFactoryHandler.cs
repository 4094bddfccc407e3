/*
 * Catch-all link in the layer-visibility handler chain: it accepts any non-null layer with at
 * least one item and builds the data from the base MapLayer, with no type or server checks.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataDefaultFactoryHandler : ILayerVisibilityItemDataFactoryHandler
    {
        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private ISpecification<MapLayer> NotNullWithItemsMapLayerSpecification { get; }

        public LayerVisibilityItemDataDefaultFactoryHandler(ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullWithItemsMapLayerSpecification = new NotNullWithItemsMapLayerSpecification();
        }

        public Boolean CanHandle(MapLayer mapLayer)
        {
            // A null layer or one with no items fails; for example, an empty layer goes on to the
            // next handler.
            return NotNullWithItemsMapLayerSpecification.IsSatisfiedBy(mapLayer);
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (CanHandle(mapLayer) == false)
            {
                // Returns null when no next handler was supplied.
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }

            return new LayerVisibilityItemData(mapLayer);
        }
    }
}
