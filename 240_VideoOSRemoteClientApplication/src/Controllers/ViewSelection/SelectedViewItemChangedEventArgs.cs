/*
 * Event data for a selected view item change, adding three read-only flags to the item held by
 * ViewItemEventArgs. The two-argument constructor chains to the four-argument one with both force
 * flags false, which is the form the observer uses, and UpdateHotspot defaults to true.
 */
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Selected view item change event args.
    /// </summary>
    public class SelectedViewItemChangedEventArgs : ViewItemEventArgs
    {
        public SelectedViewItemChangedEventArgs([CanBeNull] ViewItemBase viewItem, bool updateHotspot = true)
            : this(viewItem, false, false, updateHotspot)
        {
        }

        public SelectedViewItemChangedEventArgs([CanBeNull] ViewItemBase viewItem, bool forceSelection, bool forceGlobalSelection, bool updateHotspot = true) : base(viewItem)
        {
            ForceSelection = forceSelection;
            ForceGlobalSelection = forceGlobalSelection;
            UpdateHotspot = updateHotspot;
        }

        public bool ForceSelection { get; }

        public bool ForceGlobalSelection { get; }

        public bool UpdateHotspot { get; }
    }
}
