/*
 * Generic chain link that turns a non-null layer accepted by the type specification for TMapLayer,
 * and holding at least one item, into visibility data built from the layer cast to TMapLayer;
 * anything else goes to the next handler, or yields null when there is none.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataDeviceFactoryHandler<TMapLayer> : ILayerVisibilityItemDataFactoryHandler
        where TMapLayer : MapLayer
    {
        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private ISpecification<MapLayer> NotNullMapLayerSpecification { get; }

        [NotNull]
        private ISpecification<MapLayer> DeviceItemsMapLayerSpecification { get; }

        public LayerVisibilityItemDataDeviceFactoryHandler(
            ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            // The specification is built for the same TMapLayer that Handle casts to, and the cast
            // runs only after CanHandle returns true.
            DeviceItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<TMapLayer>();
        }

        public Boolean CanHandle(MapLayer mapLayer)
        {
            // Items.Any() comes last so it is read only for non-null layers of the matching type;
            // a matching layer with zero items is passed on.
            return NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer) 
                   && DeviceItemsMapLayerSpecification.IsSatisfiedBy(mapLayer)
                   && mapLayer.Items.Any();
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (CanHandle(mapLayer) == false)
            {
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }

            return new LayerVisibilityItemData((TMapLayer) mapLayer);
        }
    }
}
