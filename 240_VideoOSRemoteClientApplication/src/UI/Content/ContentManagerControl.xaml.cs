using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content
{
    /// <summary>
    /// Interaction logic for ContentManagerControl.xaml
    /// </summary>
    public partial class ContentManagerControl : IDisposable
    {
        public ContentManagerControl()
        {
            InitializeComponent();
        }

        public void Initialize([NotNull] IWorkroom workroom, [NotNull] FrameworkElement defaultTitleBarControl, [NotNull] FrameworkElement contentGridControl, [CanBeNull] FrameworkElement timelineControl, [CanBeNull] FrameworkElement livePlaybackPanel, ContentManager contentManager)
        {
            workroom.NullCheck();
            defaultTitleBarControl.NullCheck();
            contentGridControl.NullCheck();

            // The toolbar lives in this grid until PopInToolbar moves it into the fullscreen
            // popup; PopOutToolbar moves it back.
            _workspaceToolbarGrid.Children.Add(defaultTitleBarControl);
            _contentGridControl.Children.Add(contentGridControl);

            if (timelineControl != null)
                _mainTimeLineControl.Children.Add(timelineControl);

            if (livePlaybackPanel != null)
                _livePlaybackPanel.Children.Add(livePlaybackPanel);

            // Set data context
            mainGrid.DataContext = contentManager;
            // Without a content manager the toolbar code treats the state as fullscreen and not
            // pinned.
            _contentManager = contentManager; // Save to later check the pinned and fullscreen state
        }

        /// <summary>
        /// hide the timeline form when not needed.
        /// </summary>
        /// <param name="show"></param>
        public void ShowTimelineForm(bool show)
        {
            // Queued on the dispatcher so callers on any thread can ask, and the visibility change
            // runs on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => AsyncUpdateTimelineSize(show)));
        }

        public void PopInToolbar()
        {
            // Runs once per hide cycle; HideToolbar resets the flag so the next hover can open the
            // popup again.
            if (!_isPopIn)
            {
                bool isPinned = false;
                // Defaults to fullscreen so that with no content manager the popup still opens on
                // hover.
                bool isInFullscreen = true;
                if (_contentManager != null)
                {
                    isPinned = _contentManager.IsPinned;
                    isInFullscreen = _contentManager.IsInFullScreen;
                }

                if (!isPinned && isInFullscreen)
                {
                    Window window = Window.GetWindow(this);
                    if (window != null)
                    {
                        // The popup is absolutely placed, so it is aligned to the top edge and
                        // width of the screen that holds the window.
                        System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);
                        Rect bounds = window.ScaledScreenBounds(screen);

                        _fullscreenPopup.HorizontalOffset = bounds.Left;
                        _fullscreenPopup.VerticalOffset = bounds.Top;
                        _fullscreenPopup.Width = bounds.Width;
                    }
                    // The toolbar element is moved, not copied, because a WPF element can have
                    // only one parent; it must leave this grid before it is added to the popup
                    // grid.
                    if (_workspaceToolbarGrid.Children.Count > 0)
                    {
                        var toolbar = _workspaceToolbarGrid.Children[0];
                        _workspaceToolbarGrid.Children.Clear();

                        // Reactivates the popup's window when the toolbar is clicked without
                        // keyboard focus inside the popup.
                        toolbar.PreviewMouseLeftButtonDown += FullScreenPopopChild_PreviewMouseLeftButtonDown;

                        _fullscreenGrid.Children.Add(toolbar);
                    }

                    _fullscreenPopup.IsOpen = true;
                }
                // Set even when the popup is not opened (pinned or not fullscreen), so
                // PopOutToolbar still runs its checks.
                _isPopIn = true;
            }
        }

        /// <summary>
        /// Called when cursor is hovering in the title bar or in the timeline case. 
        /// Cancels the ongoing hide timer (task) if there is one.
        /// Otherwise nothing to do.
        /// </summary>
        public void CancelOngoingHideToolbarTimer()
        {
            _hideToolbarTimerTokenSource?.Cancel();
            _hideToolbarTimerTokenSource = null;
        }

        /// <summary>
        /// Hide toolbar (in fullscreen mode).
        /// </summary>
        private void HideToolbar()
        {
            // Called from the timer task on a thread-pool thread, so the popup must be closed via
            // the dispatcher.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new Action(HideToolbar));
                return;
            }

            CancelOngoingHideToolbarTimer();

            _fullscreenPopup.IsOpen = false;
            _isPopIn = false;
        }

        private static DependencyObject GetHoveredElement()
        {
            // Content elements such as Run are not FrameworkElements, so walk up their logical
            // parents to the first element that is not a FrameworkContentElement.
            DependencyObject obj = Mouse.DirectlyOver as DependencyObject;
            while (true)
            {
                FrameworkContentElement objectAsFrameworkContentElement = obj as FrameworkContentElement;
                if (objectAsFrameworkContentElement == null)
                {
                    break;
                }

                obj = objectAsFrameworkContentElement.Parent;
            }

            return obj;
        }

        public void PopOutToolbar()
        {
            if (_isPopIn)
            {
                // Decides by what is under the mouse now rather than by the event that triggered
                // the call.
                DependencyObject hoveredElement = GetHoveredElement();

                bool popupOpen = false;
                bool isChildOfThis = IsChildOfThisControl(hoveredElement, GetType(), out popupOpen);

                // Outside this control and outside any popup reached from it: hide at once.
                if (!isChildOfThis)
                {
                    HideToolbar();
                }
                else if (_hideToolbarTimerTokenSource == null && !popupOpen)
                {
                    // we got here if the mouse is inside this user control but not in the title bar or timeline
                    // may also be the case if a filter drop down is open
                    // start a timer, if the mouse is still not in the title bar after the timer has ended, hide the title bar.

                    _hideToolbarTimerTokenSource = new CancellationTokenSource();

                    CancellationToken cancellationToken = _hideToolbarTimerTokenSource.Token;

                    Task.Run(async () =>
                    {
                        // Cancelling throws TaskCanceledException out of Delay; the task just ends
                        // as cancelled and the toolbar stays.
                        await Task.Delay(1000, cancellationToken);

                        if (!cancellationToken.IsCancellationRequested)
                        {
                            HideToolbar();
                        }
                    }, cancellationToken);
                }
                else if (popupOpen)
                {
                    // we got here if the mouse is not in this control but in a popup (such as the camera overview).
                    // we don't want to hide the toolbar in this case.
                    CancelOngoingHideToolbarTimer();
                }
            }

            // Independent of _isPopIn: whenever the toolbar must stay docked, it is moved back
            // from the popup into the normal layout.
            bool isPinned = false;
            bool isInFullscreen = true;
            if (_contentManager != null)
            {
                isPinned = _contentManager.IsPinned;
                isInFullscreen = _contentManager.IsInFullScreen;
            }

            if (isPinned || !isInFullscreen)
            {
                if (_fullscreenGrid.Children.Count > 0)
                {
                    var toolbar = _fullscreenGrid.Children[0];
                    _fullscreenGrid.Children.Clear();

                    // Unhooked so the handler is attached only while the toolbar is inside the
                    // popup.
                    toolbar.PreviewMouseLeftButtonDown -= FullScreenPopopChild_PreviewMouseLeftButtonDown;

                    _workspaceToolbarGrid.Children.Add(toolbar);
                }
            }
        }

        internal bool IsMouseOverTimeline()
        {
            return _mainTimeLineControl.IsMouseOver;
        }

        private void AsyncUpdateTimelineSize(bool show)
        {
            _mainTimeLineControl.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        // https://stackoverflow.com/questions/19080492/popup-placementrectangle-and-what-does-it-do
        // The Popup element allow some space close to its item and shows when mouse is on that space.
        // when the fullscreen popup is then opened, the opened callback is called in the SapphireWindow which then could set focus to itself (or a child) depending on mouse position vs popup width.
        // therefore, some logic is added to the opened callback in this way, to force focus back to the popup
        // (but only if there is no ongoing focus change done by a child itself (IsKeyboardFocusWithin))
        private void FullScreenPopup_Opened(object sender, EventArgs e)
        {
            FocusPopupIfNoFocusWithin();
        }

        // https://stackoverflow.com/questions/32270326/equivalent-of-winforms-isactive-for-wpf-window-when-window-style-windowstylenone
        // stopping mouse drag/move if focus has changed (window has changed) during the drag/move operation (used in live mode to pop out a video to new window)
        // for example, windows lock (using win+L) the result will be that the window is closed without the FullScreenPopup_IsKeyboardFocusWithinChanged callback being called.
        // in this case, do not reopen the window when it is time for next move/drag...
        // this approach is not supported in the FullScreenPopup_Opened callback, since the window to activate is different from that in this callback.
        private void FullScreenPopopChild_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FocusPopupIfNoFocusWithin();
        }

        private void FocusPopupIfNoFocusWithin()
        {
            // Skips activation while a child already holds focus, so its own focus change is not
            // overridden.
            if (!_fullscreenPopup.IsKeyboardFocusWithin && (_fullscreenPopup.Child != null))
            {
                Window window = Window.GetWindow(_fullscreenPopup.Child);

                if (window != null)
                    window.Activate();
            }
        }

        /// <summary>
        /// Walks from the element up its logical parents, and when that ends, jumps across the
        /// popup that hosts it and tries again. popupOpen reports whether any popup was crossed,
        /// whether or not the chain reaches this control.
        /// </summary>
        private static bool IsChildOfThisControl(DependencyObject dependencyObject, Type type, out bool popupOpen)
        {
            popupOpen = false;
            while (true)
            {
                if (HasTypeInParentHierarchy(dependencyObject as FrameworkElement, type))
                    return true;

                Popup popup = FindParentPopup(dependencyObject);
                if (popup == null)
                    break;

                popupOpen = true;
                dependencyObject = popup;
            }

            return false;
        }

        private static bool HasTypeInParentHierarchy(FrameworkElement frameworkElement, Type type)
        {
            while (frameworkElement != null)
            {
                // Exact type match; a subclass of this control is not counted.
                if (frameworkElement.GetType() == type)
                    return true;

                frameworkElement = frameworkElement.Parent as FrameworkElement;
            }

            return false;
        }

        private static Popup FindParentPopup(DependencyObject dependencyObject)
        {
            Popup popup = null;
            while (dependencyObject != null)
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                // The popup root type is not public, so it is matched by name; its logical parent
                // is the owning Popup.
                if (dependencyObject != null && dependencyObject.GetType().FullName.Contains("PopupRoot"))
                {
                    popup = ((FrameworkElement)dependencyObject).Parent as Popup;
                    break;
                }
            }
            return popup;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                // Only the token source is released; a running timer task is not cancelled here.
                if (_hideToolbarTimerTokenSource != null)
                {
                    _hideToolbarTimerTokenSource.Dispose();
                    _hideToolbarTimerTokenSource = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        IContentManager _contentManager;
        bool _disposed;
        private bool _isPopIn = true;

        private CancellationTokenSource _hideToolbarTimerTokenSource;
    }
}
