using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    /// <summary>
    /// Overlay that holds markers for point map items.
    /// </summary>
    public interface IItemsMapLayerOverlay : IMapLayerOverlay
    {
        /// <summary>
        /// Gets the data model for this application.
        /// </summary>
        IGisMapModel Model { get; }

        /// <summary>
        /// Returns false when this overlay does not take the item.
        /// </summary>
        bool TryAddItem(IMapItem mapItem);

        void HandleRemoveItem(IMapItem mapItem);

        /// <summary>
        /// Move a marker to top. This method is ideal for marker MoveToTop
        /// </summary>
        void MoveToTop(string id);

        /// <summary>
        /// One above the current top-most z-index, used so that a marker brought to the front sits
        /// above all others.
        /// </summary>
        int GetNextTopMostZIndex();

        void OnAllItemsDeselected();

        GeoCollection<Marker> Markers { get; }

        /// <summary>
        /// Called on a selectable marker to notify it has been selected, giving it the opportunity to
        /// refuse selection
        /// </summary>
        /// <param name="marker">The selected marker</param>
        /// <param name="options"></param>
        /// <returns>true is the selection is valid for the layer</returns>
        bool OnMarkerSelected(IMarker marker, SelectionOptions options);
    }
}
