/*
 * Shows one workspace and workroom in a detached window and keeps its header, title and content in
 * step with the window. The constructor builds the WPF control and a WorkSpaceManager, places the
 * manager's control in the header slot and subscribes to window-state and workroom-change events.
 * Only then does it hand the workroom controller a single (workspace, workroom) pair. On each
 * workroom switch the content panel and click forwarding move to the newly selected workroom.
 * Window-state changes and the too-small flag both lead to one visibility update, and Dispose
 * removes the subscriptions and closes the control.
 */
using System;
using System.Collections.Generic;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.UI.WorkspaceTab;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow {
    internal class DetachedView : IDisposable {
        [NotNull]
        private readonly WorkSpaceManager _workSpaceManager;

        [NotNull]
        private readonly DetachedViewControl _detachedViewControl;

        private bool _isViewTooSmall;
        private bool _openInPreviewMode;

        private bool _disposed;

        [NotNull]
        private IDetachedWindowManager WindowManager { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DetachedView([NotNull] IDetachedWindowManager windowManager, Guid workSpaceId, Guid workroomId, bool setViewFromWorkspace, IList<string> viewItemStates) {
            windowManager.NullCheck(nameof(windowManager));
            WindowManager = windowManager;
            _detachedViewControl = new DetachedViewControl(WindowManager);
            _workSpaceManager = new WorkSpaceManager(WindowManager);
            _detachedViewControl.Initialize(_workSpaceManager.WpfControl);
            
            // Both subscriptions are made before InitializeWorkrooms, so any selection change
            // raised while the workrooms are created is already handled and fills the content
            // panel.
            WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
            WindowManager.WorkroomController.SelectedWorkroomChanging += WorkroomController_SelectedWorkroomChanging;

            // The set holds exactly one pair, so this window starts with a single workroom.
            WindowManager.WorkroomController.InitializeWorkrooms(
                new HashSet<(Guid workSpaceId, Guid workroomId)> {(workSpaceId, workroomId)}, workSpaceId, viewItemStates);
            
            // This runs once here so the header and title match the current window state before
            // any state-change event arrives.
            UpdateHeaderAndNavigationVisibility();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing, so handlers are removed and the
            // control is closed only once.
            if (!_disposed) {
                _disposed = true;
                if (disposing) {
                    _workSpaceManager.Dispose();
                    WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
                    WindowManager.WorkroomController.SelectedWorkroomChanging -= WorkroomController_SelectedWorkroomChanging;
                    // Close also removes the control's own tooltip and theme subscriptions and
                    // empties its panels.
                    _detachedViewControl?.Close();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public event EventHandler FullScreenScreenInfoUpdatedEvent;
        protected virtual void FireFullScreenScreenInfoUpdatedEvent() {
            FullScreenScreenInfoUpdatedEvent?.Invoke(this, new EventArgs());
        }

        public event EventHandler ClickEvent;
        protected virtual void FireClickEvent() {
            ClickEvent?.Invoke(this, new EventArgs());
        }

        internal DetachedViewControl WpfControl => _detachedViewControl;

        /// <summary>
        /// True = this window is too small to show stuff like the workspace header
        /// </summary>
        public bool IsViewTooSmall
        {
            get => _isViewTooSmall;
            set {
                // The visibility is recomputed only when the flag actually changes.
                if (_isViewTooSmall != value) {
                    _isViewTooSmall = value;
                    UpdateHeaderAndNavigationVisibility();
                }
            }
        }

        /// <summary>
        /// This property is write-only and applies the value to the workrooms present at the time
        /// of the call. Workrooms added later are not updated by it.
        /// </summary>
        public bool IsToolBarHidden {set {
            foreach (var workroom in WindowManager.WorkroomController.Workrooms)
            {
                workroom.ContentManager.IsToolBarHidden = value;
            }
        } }

        public void SetLivePlaybackButtonVisible(bool visible) {
            foreach (var workroom in WindowManager.WorkroomController.Workrooms)
            {
                workroom.ContentManager.IsLivePlaybackButtonVisible = visible;
            }
        }

        public bool OpenInPreviewMode {
            get { return _openInPreviewMode; }
            set { _openInPreviewMode = value; }
        }

        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e) {
            FireFullScreenScreenInfoUpdatedEvent();
            UpdateHeaderAndNavigationVisibility();
        }

        private void ContentManager_ClickEvent(object sender, EventArgs e) {
            FireClickEvent();
        }

        private void WorkroomController_SelectedWorkroomChanging(object sender, SelectedWorkroomChangingEventArgs e)
        {
            ITabWorkroom oldTabWorkroom = (ITabWorkroom)e.OldWorkroom;
            // The old content is removed and its click handler detached before the new content is
            // added. This keeps at most one content control in the panel and forwards clicks only
            // from the selected workroom.
            if (oldTabWorkroom != null)
            {
                _detachedViewControl.ClearPanelControls();
                oldTabWorkroom.ContentManager.ClickEvent -= ContentManager_ClickEvent;
            }

            ITabWorkroom newTabWorkroom = (ITabWorkroom)e.NewWorkroom;
            if (newTabWorkroom != null)
            {
                _detachedViewControl.SetPanelControls(newTabWorkroom.ContentManager.WpfControl);
                newTabWorkroom.ContentManager.ClickEvent += ContentManager_ClickEvent;
            }
        }

        internal void ShowCameraTemporarily(int gridIndex, Guid cameraId, Guid streamId)
        {
            ITabWorkroom tabWorkRoom = WindowManager.WorkroomController.SelectedWorkroom;
            // When no workroom is selected the request is ignored.
            if (tabWorkRoom != null) {
                tabWorkRoom.ContentManager.ShowCameraTemporarily(gridIndex, cameraId, streamId);
            }
        }

        /// <summary>
        /// Update header and navigation visibility depending on window state and whether the window is too small to hold them
        /// </summary>
        protected void UpdateHeaderAndNavigationVisibility() {
            // Full screen hides the title panel. The header is also hidden by disabled tab
            // navigation or a view that is too small.
            var isFullscreen = WindowManager.WindowState == WindowStates.FullScreen;

            _detachedViewControl.TitlePanelVisibility = isFullscreen ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            // Because | binds tighter than ?:, the whole OR is the condition. For example,
            // windowed with tab navigation disabled gives a visible title and a collapsed header.
            // Full screen collapses both.
            _detachedViewControl.WorkspaceHeaderPanelVisibility = 
                WindowManager.IsTabNavigationDisabled | isFullscreen | IsViewTooSmall ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            // This depends only on the size flag, so the live/playback button stays visible in
            // full screen unless the view is too small.
            SetLivePlaybackButtonVisible(!IsViewTooSmall);
        }

    }
}
