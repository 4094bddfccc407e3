/*
 * Provides the workspace toolbar button that starts retrieval of recordings from edge storage. The
 * constructor subscribes to several events: workspace state and mode, linked-parent, option,
 * selected view item and system information. Every handler just recomputes State through
 * UpdateState, and Dispose removes the same subscriptions once. A click runs Execute in a two-step
 * flow. If timeline selection is off, it turns selection on with the default interval and shows a
 * toast. Only once selection is on does a click invoke the retrieval dialog action.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.UI.Common.WPF.Toast.Data;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item for starting an edge retrieval
    /// </summary>
    internal class WorkspaceToolbarItemEdgeRetrieve : WorkspaceToolbarItem, IIconButton
    {
        /// <summary>
        /// Guards Dispose so the unsubscriptions run at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// How long the toast shown by Execute stays up; it is passed straight into the TextToast.
        /// </summary>
        private TimeSpan _toastTimeSpan;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolbarItemEdgeRetrieve"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolbarItemEdgeRetrieve"/></param>
        public WorkspaceToolbarItemEdgeRetrieve([NotNull] ITabWorkroom workroom, TimeSpan toastTimeSpan) : base(workroom)
        {
            _toastTimeSpan = toastTimeSpan;

            // Each subscription here has a matching removal in Dispose. A handler left attached
            // lets the publisher keep a reference to this item and keep calling UpdateState after
            // disposal.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            Workroom.LinkedWorkroomParentChanged += Workroom_LinkedWorkroomParentChanged;

            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;

            ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            
            Title = Strings.ToolbarItemRetrievalTitle;
            Tooltip = Strings.ToolbarItemRetrievalTooltip;

            ShowDisabledTooltip = true;

            // Routes the toolbar click to Execute; Dispose sets it back to null.
            Action = Execute;

            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.IconEdgeStorageSmall };

            // Sets the initial state, since the handlers above only run on later changes.
            UpdateState();
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on the managed-disposal path while the flag is still
            // clear; the base Dispose is called in every case.
            if (_disposed == false && disposing)
            {
                _disposed = true;

                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;

                Workroom.LinkedWorkroomParentChanged -= Workroom_LinkedWorkroomParentChanged;

                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;

                ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;

                Action = null;
            }

            base.Dispose(disposing);
        }

        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void OptionManager_OptionChanged(object sender, Options.OptionChangedEventArgs e)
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

        private void ApplicationController_SystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            UpdateState();
        }

        private void Workroom_LinkedWorkroomParentChanged(object sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// A linked workroom parent always hides the button. Otherwise the button is Enabled only
        /// in playback, outside Setup, when system information reports edge retrieval devices. A
        /// null SystemInformation or ServerConfiguration makes that test false through
        /// GetValueOrDefault. Example: playback in Setup fails the first branch, so if
        /// IsLiveOrPlayback is true the button shows Disabled rather than Hidden. When neither
        /// branch matches, it stays Hidden.
        /// </summary>
        private void UpdateState()
        {
            if (Workroom.LinkedWorkroomParent != null)
            {
                State = State.Hidden;
            }
            else
            {
                State state = State.Hidden;

                if (Workroom.WorkSpaceController.IsPlayback
                    && WorkSpaceState.Setup != Workroom.WorkSpaceController.WorkSpaceState
                    && (ControllerManager.ApplicationController.SystemInformation?.ServerConfiguration?.HasRetrieveEdgeRecordingsDevices).GetValueOrDefault(false))
                {
                    state = State.Enabled;
                }
                else if (Workroom.WorkSpaceController.IsLiveOrPlayback)
                {
                    state = State.Disabled;
                }

                State = state;
            }
        }

        public void Execute()
        {
            // Only the exact TimelineSelectionModeDisabled value takes the setup branch; any other
            // mode goes straight to the dialog.
            if (Workroom.TimelineState.Mode == Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled)
            {
                Workroom.TimelineState.Mode = Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled;
                // After the mode is enabled and the default interval is applied, the next click
                // takes the else branch and opens the retrieval dialog.
                Workroom.TimelineState.ApplyDefaultInterval();

                // A fresh Guid per click makes each toast a separate entry. The toast shows the
                // no-selection message and title from the resources with the error icon.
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
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.RetrieveNoSelectionToastMessage,
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.RetrieveNoSelectionToastTitle,
                    string.Empty);

                ControllerManager.ApplicationController.ToastManager.AddToast(toast);
            }
            else
            {
                // Opens the dialog by action type through ActionsManager; this method passes no
                // selection data itself.
                ActionsManager.Invoke(typeof(ShowRetrievalDialogViewItemBasedAction));
            }
        }
    }
}
