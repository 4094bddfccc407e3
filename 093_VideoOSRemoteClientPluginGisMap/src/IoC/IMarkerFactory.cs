/*
 * Declares one factory method that builds a MarkerBase from a point map item, given the overlay
 * hosting it, an extent manager and a view model.
 */
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.IoC
{
    internal interface IMarkerFactory
    {
        MarkerBase CreateMarker(IPointMapItem pointMapItem, IItemsMapLayerOverlay hostOverlay,
                            IThinkGeoMapExtentManager extentManager, IGisMapViewModel viewModel);
    }
}
