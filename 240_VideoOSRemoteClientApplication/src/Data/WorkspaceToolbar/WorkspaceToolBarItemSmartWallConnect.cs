/*
 * Toggles the connection of the SmartWall monitor that backs the selected view, and keeps the
 * button's visibility, checked mark, title and tooltip current. Four subscribed events (workspace
 * state, selected view, monitor connection, selected workroom) each re-run UpdateState and then
 * UpdateIsChecked. UpdateState shows the item only for a SmartWall view. UpdateIsChecked reads the
 * monitor's connected flag and starts an asynchronous time-based permission check whose result
 * picks the tooltip. Execute flips the connection through MonitorViewState and refreshes.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI.Interface;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item to Connect/Disconnect SmartWall
    /// </summary>
    public class WorkspaceToolBarItemSmartWallConnect : WorkspaceToolbarItem
    {
        /// <summary>
        /// Replaced on every UpdateIsChecked call; cancelling the previous source stops a stale
        /// permission check's continuation from overwriting the title and tooltip set by a newer
        /// one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// SmartWallConnect toolbar item
        /// </summary>
        /// <param name="workroom"></param>
        public WorkspaceToolBarItemSmartWallConnect([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            ControllerManager.MonitorViewState.IsConnectedChanged += MonitorViewStateOnIsConnectedChanged;
            Workroom.WindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
            // Execute runs when the item's Action is invoked.
            Action = Execute;

            // The events only report later changes, so the initial visibility and checked state
            // are computed here.
            UpdateState();
            UpdateIsChecked();
        }


        private bool _disposed;

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // _disposed makes a second Dispose skip the unsubscription and token cleanup.
            if (!_disposed & disposing)
            {
                _disposed = true;
                Workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                ControllerManager.MonitorViewState.IsConnectedChanged -= MonitorViewStateOnIsConnectedChanged;
                Workroom.WindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;

                // Cancelling first means a pending permission continuation is not run after
                // disposal.
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }

            base.Dispose(disposing);
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
            UpdateIsChecked();
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            UpdateState();
            UpdateIsChecked();
        }

        private void MonitorViewStateOnIsConnectedChanged(object sender, MVSEventHandlerArgsBase e)
        {
            UpdateState();
            UpdateIsChecked();
        }

        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            UpdateState();
            UpdateIsChecked();
        }

        private void UpdateState()
        {
            // NotAnObject stands in for a missing selection so ViewType can be read; a null
            // selection therefore hides the item.
            var view = Workroom.ViewSelector.SelectedView ?? View.NotAnObject;

            //SmartWallConnect toolbar Item should always visible if selected view is SmartWall
            State = view.ViewType == View.ViewTypes.SmartWall
                ? Data.ToolbarItem.State.Enabled
                : Data.ToolbarItem.State.Hidden;
        }

        private void UpdateIsChecked()
        {
            // NotAnObject is used when GetCurrentMonitor returns null, so the closures below never
            // dereference null.
            var curMonitor = (GetCurrentMonitor() ?? Monitor.NotAnObject);

            // If the previous check has not reached its continuation yet, cancelling its token
            // prevents that continuation from running (it was registered with the same token).
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;

            // The result is true without a server call when the monitor has no Parent; otherwise
            // it is the server's answer for the SmartWallMonitor action on the parent's id.
            Task.Run(async () => curMonitor.Parent is null
                || await ControllerManager.ServerCommandController.IsPermittedTimeBasedActionAsync(curMonitor.Parent.Id,
                    VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken.SmartWallMonitor, cancellationToken).ConfigureAwait(false)
            , cancellationToken)
            .ContinueWith(task =>
            {
                // Runs on the synchronization context that was current when UpdateIsChecked was
                // called; IsChecked comes from the monitor, not from the task result.
                IsChecked = curMonitor.IsConnected;
                Title = string.Format(
                    CultureInfo.CurrentCulture,
                    IsChecked
                        ? resources.Strings.ToolbarItemSmartWallMonitorDisconnectTitle
                        : resources.Strings.ToolbarItemSmartWallmonitorConnectTitle,
                    OemResourceController.Instance.SmartWallName);
                // A faulted check counts as no permission, and IsFaulted is tested first so Result
                // is not read from a failed task; NotOnCanceled keeps cancelled antecedents out of
                // here.
                var permission = (!task.IsFaulted && task.Result);
                // Connected gives the disconnect tooltip; not connected picks between the two
                // connect tooltips by the permission result.
                Tooltip = string.Format(
                    CultureInfo.CurrentCulture,
                    IsChecked
                        ? resources.Strings.ToolbarItemSmartWallMonitorDisconnectTitleTooltip
                        : permission
                            ? resources.Strings.ToolbarItemSmartWallMonitorConnectTitleTooltip
                            : resources.Strings.ToolbarItemSmartWallMonitorConnectWithPermissionTitleTooltip,
                    OemResourceController.Instance.SmartWallName);
            }, cancellationToken, TaskContinuationOptions.NotOnCanceled, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void Execute()
        {
            var curMonitor = GetCurrentMonitor();

            // Nothing happens when the selected view is not a SmartWall or the video-wall manager
            // finds no monitor for it.
            if (curMonitor == null || ControllerManager.MonitorViewState == null)
                return;

            //calling connect/disconnect supermonitor
            var target = new MonitorViewStateTarget(Workroom, curMonitor.Parent.Id,
                curMonitor.Id, true);
            // Requests the opposite of the current connected flag, then refreshes the checked
            // mark, title and tooltip.
            ControllerManager.MonitorViewState.SetConnectedState(target, !curMonitor.IsConnected);
            UpdateIsChecked();
        }

        /// <summary>
        /// Returns null for non-SmartWall views; for a SmartWall view, it returns whatever the
        /// video-wall manager maps to the view id, which callers still treat as possibly null.
        /// </summary>
        private Monitor GetCurrentMonitor()
        {
            var view = Workroom.ViewSelector.SelectedView ?? View.NotAnObject;

            if (view.ViewType != View.ViewTypes.SmartWall)
            {
                return null;
            }

            var vw = ControllerManager.ApplicationController.VideoWallManager;
            return vw.GetMonitorByViewId(view.Id);
        }
    }
}
