/*
 * Shows a non-clickable SmartWall indicator, with a tooltip naming the configured SmartWall,
 * whenever this window's view is a SmartWall, and hides it otherwise. Unlike the connect button,
 * it reads the view assigned to the window number from MultiWindowController rather than the view
 * selector's selection. Workspace state, selected view, monitor connection and selected workroom
 * changes each re-run UpdateState.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Common;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Indicator that monitors are connected
    /// </summary>
    internal class WorkspaceToolbarItemSmartWallIndicator : WorkspaceToolbarItem, IIconButton
    {
        /// <summary>
        /// SmartWall Indicator Toolbar Item
        /// </summary>
        /// <param name="workroom"></param>
        public WorkspaceToolbarItemSmartWallIndicator([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            // Disabled is the shown state for this indicator; UpdateState at the end of the
            // constructor may switch it to Hidden.
            State = Data.ToolbarItem.State.Disabled;
            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.VideoWallConnected};
            Tooltip = string.Format(CultureInfo.CurrentCulture, Strings.SmartWallInfoTooltip,
                OemResourceController.Instance.SmartWallName);
            // Lets the tooltip appear even though the item is always disabled when visible.
            ShowDisabledTooltip = true;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            ControllerManager.MonitorViewState.IsConnectedChanged += MonitorViewStateOnIsConnectedChanged;
            Workroom.WindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;

            // Sets the state for the current window view now, since the subscribed events only
            // report later changes.
            UpdateState();
        }

        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            UpdateState();
        }

        private void MonitorViewStateOnIsConnectedChanged(object sender, MVSEventHandlerArgsBase e)
        {
            UpdateState();
        }

        private void UpdateState()
        {

            // NotAnObject stands in when the window has no view, which hides the indicator.
            var view = ControllerManager.MultiWindowController.GetWindowView(Workroom.WindowManager.WindowNumber) ?? View.NotAnObject;

            // SmartWall Indicator Toolbar item is shown (disabled, with its tooltip) only when the window view is a SmartWall
            State = view.ViewType ==  View.ViewTypes.SmartWall? Data.ToolbarItem.State.Disabled : Data.ToolbarItem.State.Hidden;
        }

        // Track we're disposed
        private bool _disposed;

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // _disposed makes a second Dispose skip the unsubscription.
            if (!_disposed & disposing)
            {
                _disposed = true;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                ControllerManager.MonitorViewState.IsConnectedChanged -= MonitorViewStateOnIsConnectedChanged;
                Workroom.WindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
            }
            // The base Dispose is called whether or not this instance was already disposed.
            base.Dispose(disposing);
        }
    }
}
