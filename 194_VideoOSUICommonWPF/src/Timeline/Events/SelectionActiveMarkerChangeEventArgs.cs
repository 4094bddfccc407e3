/*
 * Event data holding both the newly active and the previously active SelectionMarker, so a handler
 * sees both ends of the change without keeping its own record of the old marker.
 */
using System;

namespace VideoOS.UI.Common.WPF.Timeline.Events
{
    /// <summary>
    /// Event args for SelectionActiveMarkerChange event.
    /// </summary>
    public class SelectionActiveMarkerChangeEventArgs : EventArgs
    {
        public SelectionMarker NewSelectionMarker { get; set; }
        public SelectionMarker OldSelectionMarker { get; set; }

        public SelectionActiveMarkerChangeEventArgs(SelectionMarker newSelectionMarker, SelectionMarker oldSelectionMarker)
        {
            NewSelectionMarker = newSelectionMarker;
            OldSelectionMarker = oldSelectionMarker;
        }
    }
}
