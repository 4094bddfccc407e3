/*
 * Extends IItemsMapLayerOverlay with UpdateClusterSelections, a call also declared on
 * IThinkGeoOverlaysManager.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    public interface IClusteringOverlay : IItemsMapLayerOverlay
    {
        void UpdateClusterSelections();
    }
}
