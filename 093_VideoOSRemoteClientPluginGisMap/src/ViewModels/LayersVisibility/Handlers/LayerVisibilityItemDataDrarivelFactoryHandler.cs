/*
 * Chain link that builds visibility data for DrarivelItemsMapLayer layers. Whether an empty layer
 * is accepted depends on the server: with the capability checked in CanHandle, the layer must have
 * items or report AnyItemsOnMap; without it, every non-null layer passing the type specification
 * is accepted. Layers it rejects, including null ones, go to the next handler, or yield null when
 * none was given.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using Constants = VideoOS.GisMapSharedData.Constants;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    internal sealed class LayerVisibilityItemDataDrarivelFactoryHandler : ILayerVisibilityItemDataFactoryHandler
    {
        /// <summary>
        /// Passed to HasCapability with Constants.ServerCapabilities.DrarivelItems to ask whether the
        /// server can get plugin items by kind.
        /// </summary>
        private const Int32 CapabilitiesDrarivelItemsGetByKind = 2;
        
        private ILayerVisibilityItemDataFactoryHandler LayerVisibilityItemDataFactoryHandler { get; }

        [NotNull]
        private IGisMapViewModel GisMapViewModel { get; }

        [NotNull]
        private ISpecification<MapLayer> NotNullMapLayerSpecification { get; }

        [NotNull]
        private ISpecification<MapLayer> DrarivelItemsMapLayerSpecification { get; }

        public LayerVisibilityItemDataDrarivelFactoryHandler(
            [NotNull] IGisMapViewModel gisMapViewModel,
            ILayerVisibilityItemDataFactoryHandler layerVisibilityItemDataFactoryHandler)
        {
            // Checked up front because CanHandle reads the server capabilities through this view
            // model.
            gisMapViewModel.NullCheck(nameof(gisMapViewModel));
            
            this.GisMapViewModel = gisMapViewModel;
            LayerVisibilityItemDataFactoryHandler = layerVisibilityItemDataFactoryHandler;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            DrarivelItemsMapLayerSpecification = new ItemsMapLayerByTypeSpecification<DrarivelItemsMapLayer>();
        }

        public Boolean CanHandle(MapLayer mapLayer)
        {
            if (NotNullMapLayerSpecification.IsSatisfiedBy(mapLayer) && 
                DrarivelItemsMapLayerSpecification.IsSatisfiedBy(mapLayer))
            {
                // Example: capability reported, Items empty and AnyItemsOnMap false gives false,
                // so the layer is passed on; with the capability absent, the same layer gives
                // true.
                if (GisMapViewModel.GisMapModel.ServerCapabilities.HasCapability(
                        Constants.ServerCapabilities.DrarivelItems,
                        CapabilitiesDrarivelItemsGetByKind))
                {
                    // The cast relies on the type specification above; Items is checked first, so
                    // AnyItemsOnMap is read only for layers with no items.
                    if (mapLayer.Items.Any() || ((DrarivelItemsMapLayer)mapLayer).AnyItemsOnMap)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            
            // Reached for null layers, layers failing the type specification, and layers with the
            // capability but nothing to show.
            return false;
        }

        public LayerVisibilityItemData Handle(MapLayer mapLayer)
        {
            if (CanHandle(mapLayer) == false)
            {
                return LayerVisibilityItemDataFactoryHandler?.Handle(mapLayer);
            }

            return new LayerVisibilityItemData((DrarivelItemsMapLayer) mapLayer);
        }
    }
}
