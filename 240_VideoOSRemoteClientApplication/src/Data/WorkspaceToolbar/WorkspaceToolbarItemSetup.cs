/*
 * A toggle toolbar button that switches the workspace between setup and normal state. Visibility
 * and the check mark are tracked separately. Workspace item, enabled-state and window-state events
 * recompute State, while workspace state changes recompute only IsChecked. The window manager is
 * captured at construction, and Dispose uses that captured instance.
 */
using System;

using VideoOS.Platform.UI.Controls;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// ToolbarItem to toggle in and out of setup mode.
    /// </summary>
    public class WorkspaceToolbarItemSetup : WorkspaceToolbarItem, IToggleToolbarItem
    {
        private bool _disposed;
        /// <summary>
        /// Kept so that Dispose removes the handler from the same window manager it was added to.
        /// </summary>
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolbarItemSetup"/> class.
        /// This class contains state for the buttons on the workspace's toolbar.
        /// </summary>
        /// <param name="workroom">The workroom.</param>
        public WorkspaceToolbarItemSetup([NotNull] ITabWorkroom workroom)
            : base(workroom)
        {
            _windowManager = Workroom.WindowManager;

            // Dispose removes all four subscriptions.
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkspaceEnabledChanged += WorkSpaceController_WorkspaceEnabledChanged;
            _windowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;

            Title = resources.Strings.ToolbarItemSetupTitle;
            Tooltip = resources.Strings.ToolbarItemSetupTooltip;

            Action = Execute;
            // Both values are computed once at construction. After that, each is refreshed by its
            // own set of events.
            UpdateState();
            UpdateIsChecked();
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only on the first call made with disposing true. Both operands
            // are evaluated either way.
            if (!_disposed & disposing)
            {
                _disposed = true;

                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkspaceEnabledChanged -= WorkSpaceController_WorkspaceEnabledChanged;
                _windowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
            }

            base.Dispose(disposing);
        }

        #region Private methods

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Only the check mark depends on the workspace state. Visibility is unaffected by
            // entering or leaving setup.
            UpdateIsChecked();
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkspaceEnabledChanged(object sender, EventArgs eventArgs)
        {
            UpdateState();
        }

        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void UpdateState()
        {
            State state = State.Hidden;
            // Enabled only in a main window whose workspace item exists and supports setup, and
            // only when the window is not full screen. In every other case the button is hidden
            // rather than disabled.
            if (Workroom.WindowManager is IMainWindowManager && 
                Workroom.WorkSpaceController.WorkSpaceItem != null && 
                Workroom.WorkSpaceController.WorkSpaceItem.IsSetupSupported &&
                _windowManager.WindowState != WindowStates.FullScreen)
            {
                state = State.Enabled;
            }
            State = state;
        }

        private void UpdateIsChecked()
        {
            IsChecked = Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
        }

        private void Execute()
        {
            // Setup goes back to Normal, and any other state switches to Setup.
            Workroom.WorkSpaceController.WorkSpaceState =
                    Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup ? WorkSpaceState.Normal : WorkSpaceState.Setup;
        }
        #endregion
    }
}
