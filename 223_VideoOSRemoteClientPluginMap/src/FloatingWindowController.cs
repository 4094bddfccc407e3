/*
 * Delays the opening and closing of a floating preview window with two WPF dispatcher timers, and
 * tracks the window through four states: Closed, Opening, Opened and Closing. OpenPreview moves
 * Closed to Opening and starts the open timer. That timer's tick calls DoOpen, which hooks the
 * close timer and the application-mode event, calls the derived CreateWindow and marks the state
 * Opened. ClosePreview moves Opened to Closing and starts the close timer, whose tick calls
 * DoClose to unhook these, call DestroyWindow and return to Closed. A persisted window ignores
 * close requests until the mode is set back to NotPersisted, which a change of application mode
 * does.
 */
using System;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.MultiWindow;

internal abstract class FloatingWindowController
{
    internal enum PersistMode { NotPersisted, Persited }
    protected enum PreviewStates { Opening, Opened, Closing, Closed }

    /// <summary>
    /// Open delays in milliseconds: a non-persisted preview waits 1000 ms, while a persisted one
    /// opens after 1 ms.
    /// </summary>
    private const int _startupDelayNotPersisted = 1000;
    private const int _startupDelayPersisted = 1;
    /// <summary>
    /// While the 500 ms close delay runs, a new OpenPreview call finds the state Closing and
    /// cancels the close.
    /// </summary>
    private const int _closedownDelay = 500;
    private System.Windows.Threading.DispatcherTimer _timerOpenPreview;
    private System.Windows.Threading.DispatcherTimer _timerClosePreview;
    private PreviewStates _previewState;
    protected PersistMode _persistMode;
    protected ControllerManager _controllerManager;

    internal virtual bool PreviewShown
    {
        get { return _previewState == PreviewStates.Opened; }
    }
    protected PreviewStates PreviewState
    {
        get { return _previewState; }
    }

    internal FloatingWindowController(ControllerManager controllerManager)
    {
        _timerOpenPreview = new System.Windows.Threading.DispatcherTimer();
        _timerClosePreview = new System.Windows.Threading.DispatcherTimer();
        _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, _closedownDelay);
        _controllerManager = controllerManager;
        _previewState = PreviewStates.Closed;
        _persistMode = PersistMode.NotPersisted;
    }

    internal void ShowPreview()
    {
        ShowPreview(false);
    }

    /// <summary>
    /// Example: with the preview shown and keepOpened true, persistence is dropped first so
    /// ClosePreview can start the 500 ms close. With keepOpened false, a persisted preview stays
    /// open because ClosePreview returns at once.
    /// </summary>
    internal void ToogleShowPreview(bool keepOpened)
    {
        if (PreviewShown)
        {
            if (keepOpened)
                _persistMode = PersistMode.NotPersisted;
            ClosePreview(false);
        }
        else
        {
            if (keepOpened)
                _persistMode = PersistMode.Persited;
            OpenPreview();
        }
    }

    internal void ShowPreview(bool keepOpened)
    {
        if (keepOpened)
            _persistMode = PersistMode.Persited;
        OpenPreview();
    }
    
    internal void HidePreview()
    {
        ClosePreview(false);
    }

    protected void OpenPreview()
    {
        switch (_previewState)
        {
            case PreviewStates.Opening:
            case PreviewStates.Opened:
                // A persisted request made while still Opening shortens the pending wait to 1 ms.
                // Removing the handler before adding it means this step adds no further
                // subscription.
                if (_persistMode == PersistMode.Persited && _previewState == PreviewStates.Opening)
                {
                    _timerOpenPreview.Tick -= _timerOpenPreview_Tick;
                    _timerOpenPreview.Tick += _timerOpenPreview_Tick;
                    _timerOpenPreview.Interval = new TimeSpan(0, 0, 0, 0, _startupDelayPersisted);
                }
                break;
            // Reopening during the close delay stops the close timer and keeps the existing
            // window, so CreateWindow is not called again.
            case PreviewStates.Closing:
                _timerClosePreview.Stop();
                _previewState = PreviewStates.Opened;
                break;
            case PreviewStates.Closed:
                // This handler is removed again in DoClose or _previewWindow_Closed.
                _previewState = PreviewStates.Opening;
                _timerOpenPreview.Tick += _timerOpenPreview_Tick;
                _timerOpenPreview.Interval = new TimeSpan(0, 0, 0, 0, _persistMode == PersistMode.Persited ? _startupDelayPersisted : _startupDelayNotPersisted);
                _timerOpenPreview.Start();
                break;
        }
    }

    /// <summary>
    /// This will start the window close down timer
    /// Note: Does nok close the window if persisted
    /// </summary>
    /// <param name="immediatelyClose">
    /// Close window immediately
    /// </param>
    protected void ClosePreview(bool immediatelyClose)
    {
        // A persisted window ignores every close request, so callers that must close, such as the
        // mode-change handler, reset _persistMode first.
        if (_persistMode == PersistMode.Persited)
            return;
        // Closed and Closing need no action here, so they have no case.
        switch (_previewState)
        {
            case PreviewStates.Opened:
                _previewState = PreviewStates.Closing;
                // Even an immediate close goes through the timer, with a 1 ms interval, so
                // teardown always runs from its tick.
                if (immediatelyClose)
                    _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, 1);
                else
                    _timerClosePreview.Interval = new TimeSpan(0, 0, 0, 0, _closedownDelay);
                _timerClosePreview.Start();
                break;
            // Closing before the open delay ends stops the open timer and calls DoClose(true), so
            // DestroyWindow runs even though CreateWindow has not yet run.
            case PreviewStates.Opening:
                _timerOpenPreview.Stop();
                _previewState = PreviewStates.Closed;
                DoClose(true);
                break;
        }
    }

    protected void DoClose(bool destroyWindow)
    {
        // In persisted mode nothing is torn down and the state is left unchanged.
        if (_persistMode == PersistMode.NotPersisted)
        {
            // Removes the subscription that DoOpen added.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
            // DestroyWindow is skipped when called with false, as when persistence is turned off
            // from the window.
            if (destroyWindow)
                DestroyWindow();
            _previewState = PreviewStates.Closed;
            if (_timerOpenPreview != null && _timerClosePreview != null)
            {
                _timerOpenPreview.Tick -= _timerOpenPreview_Tick;
                _timerClosePreview.Tick -= _timerClosePreview_Tick;
            }
        }
    }
    private void DoOpen()
    {
        // Without an application controller, no window is created and the state stays Opening.
        if (_controllerManager != null && _controllerManager.ApplicationController != null)
        {
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            if (_timerClosePreview != null)
                _timerClosePreview.Tick += _timerClosePreview_Tick;
            CreateWindow();
            _previewState = PreviewStates.Opened;
        }
    }

    protected abstract void DestroyWindow();
    protected abstract void CreateWindow();

    /// <summary>
    /// Handles changes in the application mode.
    /// Closes the preview floating window immediately when the mode changes
    /// </summary>
    private void ApplicationController_ApplicationModeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationModeChangedEventArgs e)
    {
        // Persistence is cleared first because ClosePreview ignores persisted windows; passing
        // true closes after 1 ms instead of 500 ms.
        _persistMode = PersistMode.NotPersisted;
        ClosePreview(true);
    }

    /// <summary>
    /// Requests coming from the window itself pass through the same delays and state checks as the
    /// public methods.
    /// </summary>
    protected void _previewWindow_OnOpenWindowChanged(object sender, DetachedViewWindow.OpenWindowChangedEventArgs e)
    {
        if (e.OpenWindow)
            OpenPreview();
        else
            ClosePreview(false);
    }

    protected void _previewWindow_OnPersistWindowChanged(object sender, DetachedViewWindow.PersistWindowChangedEventArgs e)
    {
        // Persistence changes that arrive while the preview is Closed are ignored.
        if (_previewState != PreviewStates.Closed)
        {
            _persistMode = e.PersistWindow ? PersistMode.Persited : PersistMode.NotPersisted;
            // The derived class is told of the new mode before any teardown; turning persistence
            // off then moves the state to Closed without calling DestroyWindow.
            WindowStateChanged(_persistMode);
            if (_persistMode == PersistMode.NotPersisted)
                DoClose(false);
        }
    }
    
    /// <summary>
    /// Runs once the window has already closed, so it resets the state and detaches the timers and
    /// the mode event without calling DestroyWindow.
    /// </summary>
    protected void _previewWindow_Closed(object sender, EventArgs e)
    {
        _previewState = PreviewStates.Closed;
        if (_controllerManager != null && _controllerManager.ApplicationController != null)
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
        _timerClosePreview.Stop();
        _timerOpenPreview.Tick -= _timerOpenPreview_Tick;
        _timerClosePreview.Tick -= _timerClosePreview_Tick;
    }

    private void _timerOpenPreview_Tick(object sender, EventArgs e)
    {
        if (_timerOpenPreview != null)
        {
            // Stopping the timer makes each open delay fire only once.
            _timerOpenPreview.Stop();
            DoOpen();
        }
    }

    private void _timerClosePreview_Tick(object sender, EventArgs e)
    {
        // Stopping the timer makes the close delay fire once before teardown destroys the window.
        _timerClosePreview.Stop();
        DoClose(true);
    }

    protected abstract void WindowStateChanged(PersistMode persistMode);
}
