/*
 * Provides the sub-item that adds selected view items from all windows to the export workspace.
 * Its state depends on the workroom's timeline selection mode and on whether any view item is
 * marked as included. It is recomputed on mode changes and include toggles. With selection on,
 * Execute adds the items and reports the results through toasts and dialogs. Otherwise it turns
 * selection on, applies the default interval and shows a toast.
 */
using System;
using System.Linq;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item for adding all view items to export workspace
    /// </summary>
    public class WorkspaceToolBarItemExportAdd : WorkspaceToolbarItem
    {
        /// <summary>
        /// Guards Dispose so the two unsubscriptions run at most once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Display duration for the no-selection toast built in Execute.
        /// </summary>
        private TimeSpan _toastTimeSpan;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemExportAdd"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolBarItemExportAdd"/></param>
        public WorkspaceToolBarItemExportAdd([NotNull] ITabWorkroom workroom, TimeSpan toastTimeSpan) : base(workroom)
        {
            _toastTimeSpan = toastTimeSpan;

            // Only these two events trigger UpdateState; Dispose removes both.
            Workroom.TimelineState.ModeChangeEvent += TimelineSelection_ModeChangeEvent;
            Workroom.ViewSelector.IncludeViewItemToggledEvent += ViewSelector_IncludeViewItemToggledEvent;

            Title = Strings.ToolbarItemAddToExportTitle;
            Tooltip = Strings.ToolbarItemAddToExportTooltip;

            Action = Execute;

            // Sets the initial state, because neither event has fired yet.
            UpdateState();
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed == false && disposing)
            {
                _disposed = true;

                Workroom.TimelineState.ModeChangeEvent -= TimelineSelection_ModeChangeEvent;
                Workroom.ViewSelector.IncludeViewItemToggledEvent -= ViewSelector_IncludeViewItemToggledEvent;
            }

            Action = null;

            base.Dispose(disposing);
        }

        private void TimelineSelection_ModeChangeEvent(object sender, TimelineSelectionModeChangeEventArgs e)
        {
            UpdateState();
        }

        private void ViewSelector_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// The button is Disabled only when selection mode is on and no view item is included. With
        /// selection mode off it is Enabled, so a click can turn selection on.
        /// </summary>
        private void UpdateState()
        {
            State state = State.Disabled;

            bool atLeastOneViewItemIncluded = false;

            if (Workroom.TimelineState.Mode == TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                // Include flags are read per window through GetContentHolder(windowView.Key), so
                // every window's view is visited with its key.
                var windows = Controllers.MultiWindowController.MultiWindowController.GetWorkroomsAndViews(Workroom.WindowManager);

                foreach (var windowView in windows)
                {
                    var view = windowView.Value;

                    if (view != null)
                    {
                        var viewItems = view.ViewItems;

                        if (viewItems != null)
                        {
                            foreach (ViewItemBase viewItem in viewItems)
                            {
                                if (viewItem != null)
                                {
                                    ContentHolderBase content = viewItem.GetContentHolder(windowView.Key);

                                    if (content != null)
                                    {
                                        // Included is compared with true, so a null value counts
                                        // as not included.
                                        if (content.Included == true)
                                        {
                                            atLeastOneViewItemIncluded = true;
                                            // The break leaves only the inner loop; the outer loop
                                            // keeps visiting windows, but the result can no longer
                                            // change. Example: window one with no included items
                                            // and window two with one included item give Enabled.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                atLeastOneViewItemIncluded = true;
            }


            if (atLeastOneViewItemIncluded)
            {
                state = State.Enabled;
            }

            State = state;
        }

        private void Execute()
        {
            if (Workroom.TimelineState.Mode == TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                // ToList evaluates the add once, so the three helpers below read the same results
                // without enumerating the returned sequence again.
                var addToExportResults =
                    ControllerManager
                        .ApplicationController
                        .ExportManager
                        .AddSelectedViewItemsToExport(Workroom, true)
                        .ToList();

                // Show normal status toasts
                ExportResultsNotificationHelper.ShowSuccessToasts(
                    addToExportResults,
                    ControllerManager,
                    null,
                    ControllerManager
                    .ApplicationController.ExportManager.NavigateToExportWorkSpace,
                    null);

                // Show 'already added' status toasts
                ExportResultsNotificationHelper.ShowAlreadyAddedToasts(addToExportResults, ControllerManager, null, ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace, null);

                // Show permission denied dialogs
                ExportResultsNotificationHelper.HandlePermissionDeniedResults(addToExportResults, ControllerManager);
            }
            else
            {
                // When no selection is active, selection is enabled with the default interval and
                // a toast is shown; nothing is added to the export on this click.
                Workroom.TimelineState.Mode = TimelineSelectionModeType.TimelineSelectionModeEnabled;
                Workroom.TimelineState.ApplyDefaultInterval();

                // A new Guid per toast keeps repeated clicks from sharing one entry; the toast
                // uses the error icon and the add-to-export no-selection strings.
                var toast = new TextToast(
                    Guid.NewGuid(),
                    _toastTimeSpan,
                    null,
                    null,
                    null,
                    new VideoOSIconUriSource()
                    {
                        Uri = new Uri(
                             @"pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastError.png")
                    },
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.AddToExportNoSelectionToastMessage,
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.AddToExportNoSelectionToastTitle,
                    string.Empty);

                ControllerManager.ApplicationController.ToastManager.AddToast(toast);
            }
        }   
    }
}
