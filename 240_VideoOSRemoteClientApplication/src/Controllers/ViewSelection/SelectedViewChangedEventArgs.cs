/*
 * Immutable event data for a selected view change: the new and previous view, optional view item
 * states and whether default view items were reinserted. The observer passes null states and false
 * when selection goes through the SetSelected convenience overloads, and null as the new view when
 * the selection is cleared.
 */
using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Selected view change event args.
    /// </summary>
    public class SelectedViewChangedEventArgs : EventArgs
    {
        public SelectedViewChangedEventArgs([CanBeNull] View view, [CanBeNull] IList<string> viewItemStates,
            [CanBeNull] View oldView, bool defaultViewItemsReinserted)
        {
            View = view;
            ViewItemStates = viewItemStates;
            OldView = oldView;
            DefaultViewItemsReinserted = defaultViewItemsReinserted;
        }

        [CanBeNull]
        public View View { get; }

        [CanBeNull]
        public IList<string> ViewItemStates { get; }

        [CanBeNull]
        public View OldView { get; }

        public bool DefaultViewItemsReinserted { get; }
    }
}
