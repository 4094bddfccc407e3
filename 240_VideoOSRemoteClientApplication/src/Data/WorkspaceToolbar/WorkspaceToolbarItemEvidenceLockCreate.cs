/*
 * Provides the sub-item that creates an evidence lock from the timeline selection. It subscribes
 * to no events, so State is set to Enabled once in the constructor and never recomputed here.
 * Execute uses a two-step flow. With timeline selection off, a click turns it on, applies the
 * default interval and shows a toast. With it on, a click records a telemetry event and invokes
 * the evidence lock dialog action.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.UI.Common.WPF.Toast.Data;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item for Evidence Lock
    /// </summary>
    public class WorkspaceToolBarItemEvidenceLockCreate : WorkspaceToolbarItem
    {
        private bool _disposed;
        /// <summary>
        /// Display duration for the no-selection toast built in Execute.
        /// </summary>
        private TimeSpan _toastTimeSpan;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemEvidenceLockCreate"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolBarItemEvidenceLockCreate"/></param>
        public WorkspaceToolBarItemEvidenceLockCreate([NotNull] ITabWorkroom workroom, TimeSpan toastTimeSpan) : base(workroom)
        {
            _toastTimeSpan = toastTimeSpan;

            Title = Strings.ToolbarItemEvidenceLockCreateTitle;
            Tooltip = Strings.ToolbarItemEvidenceLockCreateTooltip;

            // Routes the toolbar click to Execute.
            Action = Execute;
            State = State.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed == false && disposing)
            {
                _disposed = true;

            }

            // The click handler is cleared on every Dispose call, independent of the _disposed
            // flag.
            Action = null;

            base.Dispose(disposing);
        }


        private void Execute()
        {
            // Any mode other than TimelineSelectionModeDisabled counts as selection being active
            // and goes to the dialog.
            if (Workroom.TimelineState.Mode == Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled)
            {
                Workroom.TimelineState.Mode = Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled;
                Workroom.TimelineState.ApplyDefaultInterval();
                // Each click gets a new Guid, so repeated clicks add separate toasts using the
                // error icon and the no-selection strings.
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
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.EvidenceLockCreateNoSelectionToastMessage,
                    VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.EvidenceLockCreateNoSelectionToastTitle,
                    string.Empty);

                ControllerManager.ApplicationController.ToastManager.AddToast(toast);
            }
            else
            {
                // Telemetry is recorded only on the dialog path, not when the click merely enables
                // selection mode.
                VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(
                "Evidence create from timeline button pressed", null, null);
                ActionsManager.Invoke(typeof(ShowEvidenceLockDialogViewItemBasedAction));
            }

        }
    }
}
