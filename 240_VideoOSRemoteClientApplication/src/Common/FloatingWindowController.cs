using System;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using static VideoOS.RemoteClient.Application.UI.MultiWindow.DetachedViewWindow;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.UI.MultiWindow;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Abstract class for managing a floating window behind a workspace. 
    /// </summary>
    public abstract class FloatingWindowController : IDisposable
    {
        /// <summary>
        /// Persist mode
        /// </summary>
        public enum PersistMode
        {
            /// <summary>
            /// Not peristed
            /// </summary>
            NotPersisted,
            /// <summary>
            /// Persisted
            /// </summary>
            Persisted,
        }
        /// <summary>
        /// Opening and Closing are the delay periods before the window is created or destroyed.
        /// </summary>
        protected enum PreviewState
        {
            Opening,
            Opened,
            Closing,
            Closed,
        }

        private DispatcherTimer _timerOpenPreview;
        private DispatcherTimer _timerClosePreview;
        private PreviewState _previewState;
        private PersistMode _currentPersistMode;

        /// <summary>
        /// Hover previews wait one second before opening; persisted opens wait only 1 ms; closing
        /// waits 500 ms so the pointer can move back.
        /// </summary>
        private const int _startupDelayNotPersisted = 1000;
        private const int _startupDelayPersisted = 1;
        private const int _closedownDelay = 500;
        private bool _disposed;

        /// <summary>
        /// Flag that indicates that the mouse has been within the window. 
        /// </summary>
        public virtual bool HasMouseBeenInsideWindow => false;

        /// <summary>
        /// Is the window shown or not.
        /// </summary>
        public virtual bool PreviewShown => _previewState == PreviewState.Opened;

        /// <summary>
        /// Current showing state.
        /// </summary>
        protected PreviewState Preview => _previewState;

        protected virtual int StartupDelayNotPersisted => _startupDelayNotPersisted;
        protected virtual int StartupDelayPersisted => _startupDelayPersisted;

        /// <summary>
        /// Access to window manager
        /// </summary>
        [NotNull]
        protected IWindowManager WindowManager { get; }
        /// <summary>
        /// Access to controller manager
        /// </summary>
        [NotNull]
        protected IControllerManager ControllerManager => WindowManager.ControllerManager;

        /// <summary>
        /// Current mode
        /// </summary>
        protected PersistMode CurrentPersistMode
        {
            get => _currentPersistMode;
            set => _currentPersistMode = value;
        }

        /// <summary>
        /// This controller should be placed behind a workspace UI. 
        /// </summary>
        protected FloatingWindowController([NotNull] IWindowManager owner)
        {
            owner.NullCheck(nameof(owner));
            WindowManager = owner;
            _timerOpenPreview = new DispatcherTimer();
            _timerClosePreview = new DispatcherTimer();
            _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, _closedownDelay);
            _previewState = PreviewState.Closed;
            CurrentPersistMode = PersistMode.NotPersisted;
        }
        /// <summary>
        /// Show the preview for a while
        /// </summary>
        public void ShowPreview()
        {
            ShowPreview(false);
        }
        /// <summary>
        /// Show the preview in the state indicated by the flag
        /// </summary>
        public void ToggleShowPreview(bool keepOpened)
        {
            // With keepOpened, a shown preview drops persistence first, because ClosePreview does
            // nothing while persisted.
            if (PreviewShown)
            {
                if (keepOpened)
                {
                    // close
                    CurrentPersistMode = PersistMode.NotPersisted;
                }
                ClosePreview(false);
            }
            else
            {
                if (keepOpened)
                {
                    // open
                    CurrentPersistMode = PersistMode.Persisted;
                }
                OpenPreview();
            }
        }
        /// <summary>
        /// Show the preview for a while, the window is closed when the Windows manager changes. 
        /// </summary>
        /// <param name="keepOpened">true to keep open until window manager changes.</param>
        public void ShowPreview(bool keepOpened)
        {
            if (keepOpened)
            {
                CurrentPersistMode = PersistMode.Persisted;
            }
            OpenPreview();
        }
        /// <summary>
        /// Closes the preview.
        /// </summary>
        public void HidePreview(bool immediately = false)
        {
            ClosePreview(immediately);
        }
        /// <summary>
        /// Action triggered when environment changed => typically unloaded. 
        /// Cleans up eventual window. 
        /// </summary>
        protected abstract void DestroyWindow();
        /// <summary>
        /// Action triggered when window needs to be created. 
        /// </summary>
        protected abstract void CreateWindow();

        /// <summary>
        /// Action triggered when state of window has changed
        /// </summary>
        protected abstract void WindowStateChanged(PersistMode persistMode);

        /// <summary>
        /// Starts procedure to show the preview. 
        /// If the CurrentPersistMode indicates a persisted mode then the state is set to Opened and the window stays open for ever. 
        /// If _previewState is in a state of Opening the CurrentPersistMode also changes impact of the closing the window.
        /// </summary>
        protected void OpenPreview()
        {
            // A second open while opening changes the delay only for a persisted request; Tick is
            // removed before it is added again, so one tick calls DoOpen once.
            if (_previewState == PreviewState.Opening || _previewState == PreviewState.Opened)
            {
                if (CurrentPersistMode == PersistMode.Persisted && _previewState == PreviewState.Opening)
                {
                    // if state already opened, then just set it into the persisted state => no closing.
                    _timerOpenPreview.Tick -= TimerOpenPreview_Tick;
                    _timerOpenPreview.Tick += TimerOpenPreview_Tick;
                    _timerOpenPreview.Interval = new TimeSpan(0, 0, 0, 0, _startupDelayPersisted);
                }
                return;
            }
            // Reopening during the close delay keeps the existing window and only stops the
            // countdown.
            if (_previewState == PreviewState.Closing)
            {
                //cancel closedown countdown
                _timerClosePreview.Stop();
                _previewState = PreviewState.Opened;
                return;
            }
            _previewState = PreviewState.Opening;
            _timerOpenPreview.Interval = new TimeSpan(0, 0, 0, 0, CurrentPersistMode == PersistMode.Persisted ? StartupDelayPersisted : StartupDelayNotPersisted);
            _timerOpenPreview.Tick -= TimerOpenPreview_Tick;
            _timerOpenPreview.Tick += TimerOpenPreview_Tick;
            _timerOpenPreview.Start();
        }
        /// <summary>
        /// Closes the preview window
        /// </summary>
        /// <param name="immediatelyClose">true to close immediately</param>
        protected void ClosePreview(bool immediatelyClose)
        {
            if (_previewState == PreviewState.Closing || _previewState == PreviewState.Closed)
            {
                return;
            }
            // A persisted preview ignores close requests; only a change of persist mode can
            // release it.
            if (CurrentPersistMode == PersistMode.Persisted)
            {
                // when user had taken specific action to ensure long living preview, then don't close the window.
                return;
            }
            // While still opening no window exists yet, so stopping the timer is enough; DoClose
            // sees Closed and skips DestroyWindow.
            if (_previewState == PreviewState.Opening)
            {
                _timerOpenPreview.Stop();
                _previewState = PreviewState.Closed;
                DoClose(true);
                return;
            }
            _previewState = PreviewState.Closing;
            if (immediatelyClose)
            {
                // Even an immediate close goes through the timer with 1 ms, so the window is
                // always destroyed on the dispatcher tick.
                _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, 1);
            }
            else
            {
                _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, _closedownDelay);
            }
            _timerClosePreview.Start();
        }

        /// <summary>
        /// Does nothing while persisted, so Dispose does not tear down a persisted window either.
        /// </summary>
        protected void DoClose(bool destroyWindow)
        {
            if (CurrentPersistMode == PersistMode.NotPersisted)
            {
                if (_previewState != PreviewState.Closed)
                {
                    if (destroyWindow)
                    {
                        DestroyWindow();
                    }
                    _previewState = PreviewState.Closed;
                }
                // Handlers are removed on every close, so the next open adds exactly one of each
                // again.
                if (_timerOpenPreview != null && _timerClosePreview != null)
                {
                    _timerOpenPreview.Tick -= TimerOpenPreview_Tick;
                    _timerClosePreview.Tick -= _timerClosePreview_Tick;
                }
            }
        }
        private void DoOpen()
        {
            if (!_disposed)
            {
                if (_timerClosePreview != null)
                {
                    // preview window would go away otherwise
                    _timerClosePreview.Tick -= _timerClosePreview_Tick;
                    _timerClosePreview.Tick += _timerClosePreview_Tick;
                }
                try
                {
                    // State becomes Opened only if creation succeeds; with no workroom it stays
                    // Opening.
                    CreateWindow();
                    _previewState = PreviewState.Opened;
                }
                catch (FloatingWindowNoWorkroomsException)
                {
                    //No open workroom so don't open window
                }
            }
        }

        /// <summary>
        /// Handles coordination of supporting different mouse over scenarios.
        /// </summary>
        protected void PreviewWindowOnOpenWindowChanged(object sender, DetachedViewWindow.OpenWindowChangedEventArgs e)
        {
            if (e.OpenWindow)
            {
                OpenPreview();
            }
            else
            {
                ClosePreview(false);
            }
        }

        /// <summary>
        /// Handles coordination of supporting different mouse over scenarios.
        /// </summary>
        protected void PreviewWindowOnPersistWindowChanged(object sender, DetachedViewWindow.PersistWindowChangedEventArgs e)
        {
            // Persist changes from a window that is already closed are ignored, so the mode cannot
            // stick for the next open.
            if (_previewState != PreviewState.Closed)
            {
                CurrentPersistMode = e.PersistWindow ? PersistMode.Persisted : PersistMode.NotPersisted;
                WindowStateChanged(CurrentPersistMode);
                if (CurrentPersistMode == PersistMode.NotPersisted)
                {
                    DoClose(false);
                }
            }
        }

        /// <summary>
        /// Handles coordination of supporting different mouse over scenarios.
        /// </summary>
        protected void PreviewWindowClosed(object sender, EventArgs e)
        {
            // Sets only the state, with no timer change and no DestroyWindow, because the window
            // is already gone.
            _previewState = PreviewState.Closed;
        }

        private void TimerOpenPreview_Tick(object sender, EventArgs e)
        {
            if (_timerOpenPreview != null)
            {
                _timerOpenPreview.Stop();
                DoOpen();
            }
        }


        private void _timerClosePreview_Tick(object sender, EventArgs e)
        {
            _timerClosePreview.Stop();
            DoClose(true);
        }
        /// <summary>
        /// Implement this method to perform tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Non-short-circuit '&' has the same result here, since both operands are plain bools.
            if (!_disposed & disposing)
            {
                _disposed = true;

                DoClose(true);
            }
        }
        /// <summary>
        /// From IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
