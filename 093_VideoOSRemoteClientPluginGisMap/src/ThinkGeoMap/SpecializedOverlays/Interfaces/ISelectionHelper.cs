/*
 * Declares selection handling across overlays: StartSelection takes SelectionOptions, overlays
 * pass themselves when reporting a selected marker or a workspace state change, and ResetSelection
 * takes an optional marker that defaults to null.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    public interface ISelectionHelper
    {
        void StartSelection(SelectionOptions selectionOptions);
        bool OnMarkerSelected(IItemsMapLayerOverlay source, IMarker marker, SelectionOptions options);
        void OnWorkSpaceStateChanged(IItemsMapLayerOverlay source);
        void ResetSelection([CanBeNull] IMarker marker = null);
        void EndSelection();
    }
}
