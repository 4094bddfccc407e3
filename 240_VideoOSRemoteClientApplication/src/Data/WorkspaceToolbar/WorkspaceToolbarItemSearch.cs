/*
 * A toolbar button that opens the search window for the cameras in the currently selected view.
 * Every subscribed event (workspace state or mode, option change or load, selected view item
 * change) leads only to UpdateState. UpdateState recomputes the button's State and Tooltip and
 * rebuilds _cameraListId. SearchAction later passes that same list to
 * ToolBarItemSearch.OpenSearchWindow, so a search uses whatever the most recent UpdateState
 * collected. Dispose removes the same handlers and drops the Action delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using VideoOS.Platform.UI.Controls;

using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;

using ManagerExtensions=VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MultiWindowController;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// ToolbarItem to perform the Smart search action
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    internal class WorkspaceToolbarItemSearch : WorkspaceToolbarItem, IIconButton
    {
        /// <summary>
        /// Rebuilt on every UpdateState call and read by SearchAction. It holds each camera id
        /// once, and only ids that resolve to a device in the server configuration.
        /// </summary>
        private List <Guid> _cameraListId;
        /// <summary>
        /// Makes the unsubscription in Dispose happen at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of WorkspaceToolbarItemSearch class.
        /// </summary>
        /// <param name="workroom">Parent workroom.</param>
        public WorkspaceToolbarItemSearch([NotNull] ITabWorkroom workroom)
            : base(workroom)
        {
            // Each of these five handlers only calls UpdateState. Dispose removes exactly these
            // five subscriptions.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            Title = resources.Strings.ToolbarItemSmartSearchTitle;
            Tooltip = resources.Strings.ToolbarItemSmartSearchTooltip;
            ShowDisabledTooltip = true;
            Action = SearchAction;
            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.TimelineSearch };

            // Sets State, Tooltip and _cameraListId right away instead of waiting for the first
            // event. The branch taken can replace the tooltip assigned just above.
            UpdateState();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The non-short-circuit & still evaluates both operands. The body runs only on the
            // first call made with disposing true, while base.Dispose runs on every call.
            if (!_disposed & disposing)
            {
                _disposed = true;

                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
                ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                // Drops the delegate to SearchAction, so the disposed item no longer keeps that
                // method bound.
                Action = null;
            }
            base.Dispose(disposing);
        }

        void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateState();
        }

        private void ViewSelector_SelectedViewItemChanged(object sender, Controllers.ViewSelection.SelectedViewItemChangedEventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// Determines whether the client has the Smart search tab or not
        /// </summary>
        /// <returns><c>true</c>, if Smart search tab is available, <c>false</c> otherwise.</returns>
        /// <param name="controllerManager"></param>
        private static bool IsSearchTabAvailable(IControllerManager controllerManager)
        {
            // Reads the centralized search mode option and casts its value to OptionAvailable.
            // Only Available goes on to the workroom lookup; any other value returns false.
            EnumOption tabMode = controllerManager.ApplicationController.OptionManager.GetOption(OptionId.CentralizedSearchMode) as EnumOption;

            bool isSearchTabAvailable = (OptionAvailable)tabMode.Value == OptionAvailable.Available;
            if (isSearchTabAvailable)
            {
                // If there is no main UI window manager, the ?. yields null and the result is
                // false. Otherwise the tab counts as available only when a master workroom exists
                // for the centralized search id.
                return controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsCentralizedSearchId) != null;
            }

            return false;
        }

        /// <summary>
        /// Updates <code>State</code> based on whether there are at least one camera or not
        /// </summary>
        private void UpdateState()
        {
            // Default value. Every branch below assigns the final value explicitly before the
            // single State assignment.
            State isSearchButtonVisible = State.Disabled;

            // View.NotAnObject stands in for a missing view so ViewType can be read without a null
            // check. The camera loop below still tests SelectedView itself for null.
            var selectedView = ViewSelector.SelectedView ?? View.NotAnObject;
            // A fresh list on every call, so ids from an earlier view never survive into a later
            // search, even when the button ends up hidden.
            _cameraListId = new List <Guid>();

            // The button is hidden when the user is logged out, when the workspace is in neither
            // live nor playback, when the view is a smart wall, or when the search tab is missing.
            // Short-circuiting means IsSearchTabAvailable runs only after the first three checks
            // pass.
            if (!ControllerManager.ApplicationController.LoggedIn ||
                !Workroom.WorkSpaceController.IsLiveOrPlayback ||
                selectedView.ViewType == View.ViewTypes.SmartWall ||
                !IsSearchTabAvailable(ControllerManager))
            {
                isSearchButtonVisible = State.Hidden;
            }
            else if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                // In setup mode the button stays visible but disabled, with a tooltip explaining
                // why.
                isSearchButtonVisible = State.Disabled;
                Tooltip = resources.Strings.ToolbarItemSmartSearchTooltipSetupMode;
            }
            else if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                // No View
                Tooltip = resources.Strings.ToolbarItemSmartSearchTooltipEmptyview;
                // Stays disabled with the empty-view tooltip when no view is selected or no camera
                // in it qualifies.
                isSearchButtonVisible = State.Disabled;
                if (ViewSelector.SelectedView != null)
                {
                    var ids = new HashSet <Guid>();
                    // Only view items implementing ICameraViewItem contribute cameras. Every other
                    // item type is ignored.
                    foreach (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.ICameraViewItem viewItem in ViewSelector.SelectedView.ViewItems.OfType <VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.ICameraViewItem>())
                    {
                        var contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItem as ViewItemBase);
                        // Carousel items are skipped in playback only. In live mode their cameras
                        // are collected like any other item's.
                        if (contentType?.Id == KnownContentTypes.Caroussel && Workroom.WorkSpaceController.IsPlayback)
                        {
                            continue;
                        }

                        foreach (var cameraId in viewItem.AlternativeCameraIds)
                        {
                            // HashSet.Add returns false for a repeat, so an id shared by several
                            // items is looked up once. Ids with no device in the server
                            // configuration are dropped. Example: items with alternative ids {A,B}
                            // and {B,C}, where C is unknown to the configuration, give the list
                            // [A,B].
                            if (ids.Add(cameraId) &&
                                ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(cameraId) != null)
                            {
                                _cameraListId.Add(cameraId);
                            }
                        }
                    }

                    if (_cameraListId.Count > 0)
                    {
                        // At least one valid camera enables the button and restores the normal
                        // tooltip.
                        isSearchButtonVisible = State.Enabled;
                        Tooltip = resources.Strings.ToolbarItemSmartSearchTooltip;
                    }
                }
            }
            // Applied once at the end, so the button never shows an intermediate value.
            State = isSearchButtonVisible;
        }

        /// <summary>
        /// Opens the search window for the cameras in the selected view
        /// </summary>
        public void SearchAction()
        {
            if (ControllerManager != null && Application.ControllerManager != null)
            {
                // In live mode the search gets DateTime.MaxValue as its time. In playback it gets
                // the workroom's current browse time.
                var currentTime = Workroom.WorkSpaceController.IsLive ? DateTime.MaxValue : Workroom.BrowseController.BrowseTime;

                // Passes the list built by the last UpdateState. That list is empty whenever the
                // button was left disabled or hidden.
                ToolBarItemSearch.OpenSearchWindow(Workroom, _cameraListId, currentTime);
            }
        }
    }
}
