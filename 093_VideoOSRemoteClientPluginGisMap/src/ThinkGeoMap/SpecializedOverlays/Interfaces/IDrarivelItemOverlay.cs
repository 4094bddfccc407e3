/*
 * Extends IClusteringOverlay with removal of one IDrarivelItemMarker, alongside the inherited
 * HandleRemoveItem for map items.
 */
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    internal interface IDrarivelItemOverlay : IClusteringOverlay
    {
        void RemoveMarker(IDrarivelItemMarker marker);
    }
}
