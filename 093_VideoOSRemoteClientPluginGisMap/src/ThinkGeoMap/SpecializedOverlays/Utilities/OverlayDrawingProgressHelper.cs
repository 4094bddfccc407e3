/*
 * Tells the host that rendering is in progress only when a draw lasts longer than 1500
 * milliseconds, and clears that flag when rendering ends. OnDrawing arms a one-shot timer, and
 * OnRendered removes it. The shared state moves from Drawn to DrawingStarted to DrawingInProgress
 * through atomic compare-exchange, so RenderingInProgress(false) is sent only after a true was
 * sent. Example: a draw rendered after 800 ms causes no host calls, while one rendered after 2000
 * ms causes true at 1500 ms and false at 2000 ms.
 */
extern alias VideoOsCommon;
using System;
using System.Threading;
using System.Windows;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities
{
    /// <summary>
    /// Helper to notify map control that overlay starts drawing
    /// </summary>
    public class OverlayDrawingProgressHelper : IDisposable
    {
        private Timer _drawingTimer;
        private IThinkGeoOverlaysManager _host;
        private const int DEFAULT_DRAWING_IN_PROGRESS_TIMEOUT = 1500;

        private enum DrawingState
        {
            DrawingStarted = 0,
            DrawingInProgress = 1,
            Drawn = 2
        }

        private ThinkGeo.Core.LayerOverlay _overlay;
        private bool _disposed;
        private int _drawinState = (int)DrawingState.Drawn;

        public OverlayDrawingProgressHelper(IThinkGeoOverlaysManager host, LayerOverlay overlay)
        {
            _host = host;
            _overlay = overlay;
        }

        private void DrawingInProgressTimerProc(object state)
        {
            // Runs on a timer thread, so it re-queues itself on the application dispatcher.
            // Progress is reported only on the move from DrawingStarted, so a draw that has
            // already been rendered is not flagged.
            if(System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                if(Interlocked.CompareExchange(ref _drawinState, (int)DrawingState.DrawingInProgress, (int)DrawingState.DrawingStarted) == (int)DrawingState.DrawingStarted)
                {
                    _host.RenderingInProgress(true);
                }
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => DrawingInProgressTimerProc(state)));
            }
        }

        public void OnDrawing()
        {
            if(_drawingTimer == null)
            {
                Interlocked.CompareExchange(ref _drawinState, (int)DrawingState.DrawingStarted, (int)DrawingState.Drawn);
                // A period of -1 makes the timer fire once. If another call installed a timer
                // first, this one is disposed and the first one is kept.
                var drawingTimer = new Timer(DrawingInProgressTimerProc, null, DEFAULT_DRAWING_IN_PROGRESS_TIMEOUT, -1);
                if(Interlocked.CompareExchange(ref _drawingTimer, drawingTimer, null) != null)
                {
                    drawingTimer.Dispose();
                    drawingTimer = null;
                }
            }
        }

        public void OnRendered()
        {
            Timer timer = _drawingTimer;
            // Swaps the timer out atomically so that only one caller disposes it. When no timer is
            // armed, the call does nothing.
            if(Interlocked.CompareExchange(ref _drawingTimer, null, timer) != null)
            {
                timer.Dispose();
                timer = null;
                if (Interlocked.Exchange(ref _drawinState, (int)DrawingState.Drawn) == (int)DrawingState.DrawingInProgress)
                {
                    _host.RenderingInProgress(false);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManaged)
        {
            if (!_disposed && disposeManaged)
            {
                // Disposal ends any pending progress state, so the host is not left showing
                // rendering in progress.
                OnRendered();
                _disposed = true;
            }
        }
    }
}
