/*
 * Extends the view selector of a workroom with the selected view and view item, with calls that
 * set or request a change of them, and with events for those changes and for include toggles.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Implemented by <see cref="WorkroomViewSelector"/>: the view selector (<see cref="IViewSelector"/>) of a workroom.
    /// </summary>
    public interface IWorkroomViewSelector : IViewSelector
    {
        View SelectedView { get; }

        /// <summary>
        /// A null view is allowed. The force flag and the setter level, which defaults to Window,
        /// are passed along, and a bool comes back.
        /// </summary>
        bool SetSelectedView([CanBeNull] View view, bool force = false, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);

        ViewItemBase SelectedViewItem { get; }

        /// <summary>
        /// A view item change is only requested here, not set directly; by default the hotspot is
        /// updated and nothing is forced.
        /// </summary>
        bool RequestViewItemSelectionChange([CanBeNull] ViewItemBase viewItem, bool forceSelection = false, bool forceGlobalSelection = false, bool updateHotspot = true);

        event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChanged;

        IWorkroom SelectedWorkroom { get; }

        event EventHandler<SelectedViewChangedEventArgs> SelectedViewChanged;

        bool EnableViewUpdate { get; set; }

        event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChangeRequest;

        event EventHandler IncludeViewItemToggledEvent;

        void SignalIncludeViewItemToggled();

        Workroom.IWorkroom Host { get; }
    }
}
