using System;
using System.Windows.Controls;

using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;

using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    using ContextMenu = System.Windows.Controls.ContextMenu;
    /// <summary>
    /// Overlay implementors can feature context menu handling.
    /// </summary>
    public interface IContextMenuAwareOverlay
    {
        /// <summary>
        /// Handle a right mouse click action on a marker -- typically open a context sensitive menu for the marker
        /// </summary>
        /// <param name="marker"> The marker to be clicked </param>
        /// <param name="onContextMenuOpenedAction">Called when the context menu is opened</param>
        /// <param name="onContextMenuClosedAction">Called when the context menu is closed</param>
        void OnMarkerRightClicked(ISelectableMarker marker, Action<ContextMenu> onContextMenuOpenedAction = null,
                                  Action<ContextMenu> onContextMenuClosedAction = null);
    }
}
