/*
 * Tracks the application-wide selection of window, workroom, view and view item, and raises change
 * events when that selection moves. The nested setter writes the host's protected selection fields
 * at once and returns a delegate; invoking that delegate later fires the events and passes along
 * view item states and a reinsert flag. Changes cascade downward: a window change forces a
 * workroom change, which forces a view change, which forces a view item change. Clearing follows
 * the same cascade, bounded by a clear level. EnableViewUpdate reads and writes across every
 * window manager of the multi-window controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    public class ApplicationViewSelectionObserver : ViewSelectionObserver, IApplicationViewSelection
    {
        /// <summary>
        /// The raised when selected window changes.
        /// </summary>
        public event EventHandler<SelectedWindowChangedEventArgs> SelectedWindowChanged;

        /// <summary>
        /// Gets the selected <see cref="IWindowManager"/>.
        /// </summary>
        [CanBeNull]
        public IWindowManager SelectedWindowManager => _selectedWorkroom?.WindowManager;

        /// <summary>
        /// Gets the last shared <see cref="View"/>.
        /// </summary>
        [CanBeNull]
        public View LastSharedView => SelectedWindowManager?.WindowViewSelection.LastSharedView;

        /// <summary>
        /// Gets the selected <see cref="IWorkroomViewSelector"/>.
        /// </summary>
        [NotNull]
        public IWorkroomViewSelector SelectedViewSelector => SelectedWindowManager?.WindowViewSelection.SelectedViewSelector;

        /// <summary>
        /// Gets the value indicating whether the view is updated, i.e. whether
        /// changes and view selection will have any effect.
        /// </summary>
        public override bool EnableViewUpdate
        {
            // True when there is no main UI window manager yet; otherwise true only if every
            // window manager's selection has updates enabled, so one disabled window makes the
            // result false.
            get => _multiWindowController.MainUIWindowManager == null ||
                _multiWindowController.GetAllWindowManagers().All(x => x.WindowViewSelection.EnableViewUpdate);
            set
            {
                // Without a main UI window manager the assignment is dropped, and a later get
                // returns true whatever value was set.
                if (_multiWindowController.MainUIWindowManager != null)
                {
                    _multiWindowController.GetAllWindowManagers()
                        .ForEach(x => x.WindowViewSelection.EnableViewUpdate = value);
                }
            }
        }

        /// <summary>
        /// Set to null on dispose, so EnableViewUpdate after disposal throws a
        /// NullReferenceException.
        /// </summary>
        [NotNull]
        private IMultiWindowController _multiWindowController;

        /// <summary>
        /// Keeps the reference clearing to the first dispose; base.Dispose still runs each time and
        /// checks its own flag.
        /// </summary>
        private bool _disposed;

        public ApplicationViewSelectionObserver([NotNull] IControllerManager controllerManager)
            : base(controllerManager)
        {
            // Read from the base class's ControllerManager, which the base constructor has already
            // null-checked.
            _multiWindowController = ControllerManager.MultiWindowController;

            // The setter keeps a back reference to this instance so it can write the protected
            // selection fields and call the Fire methods.
            SelectionSetter = new ViewSelectionSetter(ControllerManager, this);
        }

        internal IGlobalViewSelectionSetter SelectionSetter { get; }

        /// <summary>
        /// Called from the setter's returned delegate, with the new window manager on a set and
        /// with null when the window selection is cleared.
        /// </summary>
        protected virtual void FireSelectedWindowChanged(IWindowManager windowManager)
        {
            SelectedWindowChanged?.Invoke(this, new SelectedWindowChangedEventArgs(windowManager));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                _multiWindowController = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the global <see cref="View"/> and <see cref="ViewItemBase"/> single selections.
        /// </summary>
        private class ViewSelectionSetter : ViewSelectionSetterBase
        {
            [NotNull]
            private readonly IControllerManager _controllerManager;

            [NotNull]
            private readonly ApplicationViewSelectionObserver _host;

            public ViewSelectionSetter([NotNull] IControllerManager controllerManager,
                [NotNull] ApplicationViewSelectionObserver host)
            {
                // Both arguments are validated before storing, which keeps the readonly fields
                // non-null for the delegates built below.
                controllerManager.NullCheck(nameof(controllerManager));
                host.NullCheck(nameof(host));

                _controllerManager = controllerManager;
                _host = host;
            }

            internal override Action<IList<string>, bool> SetSelectedInternal(IWorkroom workroom,
                View view, ViewItemBase viewItem, SelectionChangeFlags forceChangeFlags,
                SelectionSetterLevel selectionSetterLevel, bool updateHotspot = true)
            {
                // Only Application-level requests change this observer; any other level gets a
                // delegate that does nothing and leaves all four selections untouched.
                if (selectionSetterLevel != SelectionSetterLevel.Application)
                {
                    return (viewItemStates, revertToDefaultViewItems) => { };
                }

                // The caller's flags seed the result, so a forced flag fires its event and
                // cascades to the levels below even when every reference is unchanged.
                var changeFlags = forceChangeFlags;
                IWorkroom oldWorkroom = null;
                View oldView = null;

                // Compared by reference against the current workroom's window manager; with no
                // current workroom SelectedWindowManager is null, so a workroom that has a window
                // manager counts as a window change.
                if (!ReferenceEquals(_host.SelectedWindowManager, workroom.WindowManager))
                {
                    changeFlags |= SelectionChangeFlags.WindowSelectionChanged;
                }

                // Example: forceChangeFlags set to WorkroomSelectionChanged with the same
                // workroom, view and item already selected sets the workroom, view and view item
                // flags here and below, so three events fire but not the window one.
                if (!ReferenceEquals(_host._selectedWorkroom, workroom) ||
                    changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged) ||
                    changeFlags.HasFlag(SelectionChangeFlags.WindowSelectionChanged))
                {
                    changeFlags |= SelectionChangeFlags.WorkroomSelectionChanged;
                    // The previous workroom is captured before the field is overwritten so the
                    // event can report both old and new.
                    oldWorkroom = _host._selectedWorkroom;
                    _host._selectedWorkroom = workroom;
                }

                if (!ReferenceEquals(_host._selectedView, view) ||
                    changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged) ||
                    changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged))
                {
                    changeFlags |= SelectionChangeFlags.ViewSelectionChanged;
                    oldView = _host._selectedView;
                    _host._selectedView = view;
                }

                // No previous view item is kept; FireSelectedViewItemChanged receives only the new
                // item.
                if (!ReferenceEquals(_host._selectedViewItem, viewItem) ||
                    changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged) ||
                    changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
                {
                    changeFlags |= SelectionChangeFlags.ViewItemSelectionChanged;
                    _host._selectedViewItem = viewItem;
                }

                // All fields are already updated when this delegate is returned, so it only fires
                // events; SetSelected invokes it with null states and false.
                return (viewItemStates, revertToDefaultViewItems) =>
                {
                    if (changeFlags != SelectionChangeFlags.None)
                    {
                        TraceMessage($">>> [2] {nameof(ApplicationViewSelectionObserver)}.{nameof(SetSelected)}(<{workroom}> <{view?.DisplayName}> <{viewItem?.DisplayName}>)");
                    }

                    // Events fire in the order workroom, window, view, view item, and every
                    // handler sees all four selections already in their new state.
                    if (changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged))
                    {
                        _host.FireSelectedWorkroomChanged(workroom, oldWorkroom);
                    }

                    if (changeFlags.HasFlag(SelectionChangeFlags.WindowSelectionChanged))
                    {
                        _host.FireSelectedWindowChanged(workroom.WindowManager);
                    }

                    if (changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
                    {
                        _host.FireSelectedViewChanged(view, oldView, viewItemStates, revertToDefaultViewItems);
                    }

                    if (changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged))
                    {
                        _host.FireSelectedViewItemChanged(viewItem, updateHotspot);
                    }
                };
            }

            /// <summary>
            /// Selects a workroom with null view and item at Application level, so any selected
            /// view or view item is replaced by null and fires its change event.
            /// </summary>
            internal override Action<IList<string>, bool> SetSelectedInternal(IWorkroom workroom,
                SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Application)
            {
                return SetSelectedInternal(workroom, null, null, forceChangeFlags, selectionSetterLevel);
            }

            internal override Action<IList<string>, bool> ClearViewSelectionInternal(IWorkroom workroom,
                SelectionClearLevel selectionClearLevel)
            {
                // Clearing applies only to the currently selected workroom; any other workroom
                // gets a delegate that does nothing and nothing is cleared.
                if (!ReferenceEquals(_host.SelectedWorkroom, workroom))
                {
                    return (viewItemStates, revertToDefaultViewItems) => { };
                }

                IWorkroom oldWorkroom = null;
                View oldView = null;
                var windowCleared = false;
                var workroomCleared = false;
                var viewCleared = false;
                var viewItemCleared = false;

                // For selection clear level Application, the selected window is always cleared.
                // For levels "Window" and below, the selected window will not be cleared, but the workroom selection will still be cleared.
                if (_host.SelectedWindowManager != null && selectionClearLevel >= SelectionClearLevel.Application)
                {
                    // Only a flag: no field holds the window, which becomes null because
                    // SelectedWindowManager is derived from _selectedWorkroom, cleared in the next
                    // step.
                    windowCleared = true;
                }

                // Each step clears either by its own level or because the step above cleared, and
                // only if its field is non-null; for example, level View with a view and item
                // selected keeps the workroom and clears the view and item.
                if (_host._selectedWorkroom != null && (selectionClearLevel >= SelectionClearLevel.Window || windowCleared))
                {
                    workroomCleared = true;
                    oldWorkroom = _host._selectedWorkroom;
                    _host._selectedWorkroom = null;
                }

                if (_host._selectedView != null && (selectionClearLevel >= SelectionClearLevel.View || workroomCleared))
                {
                    viewCleared = true;
                    oldView = _host._selectedView;
                    _host._selectedView = null;
                }

                if (_host._selectedViewItem != null && (selectionClearLevel >= SelectionClearLevel.ViewItem || viewCleared))
                {
                    viewItemCleared = true;
                    _host._selectedViewItem = null;
                }

                return (viewItemStates, revertToDefaultViewItems) =>
                {
                    if (windowCleared || workroomCleared || viewCleared || viewItemCleared)
                    {
                        TraceMessage($">>> [2] {nameof(ApplicationViewSelectionObserver)}.{nameof(ClearViewSelectionInternal)}(<{workroom}>");
                    }

                    // Unlike the set path, the window event fires here before the workroom event.
                    if (windowCleared)
                    {
                        _host.FireSelectedWindowChanged(null);
                    }

                    if (workroomCleared)
                    {
                        _host.FireSelectedWorkroomChanged(null, oldWorkroom);
                    }

                    if (viewCleared)
                    {
                        _host.FireSelectedViewChanged(null, oldView, viewItemStates, revertToDefaultViewItems);
                    }

                    if (viewItemCleared)
                    {
                        // The item event keeps the default updateHotspot of true.
                        _host.FireSelectedViewItemChanged(null);
                    }
                };
            }
        }
    }
}
