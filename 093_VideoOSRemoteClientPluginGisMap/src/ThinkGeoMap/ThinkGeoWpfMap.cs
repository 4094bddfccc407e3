/*
 * Extends the ThinkGeo WPF MapView so each draw pass is timed, announced and kept from throwing.
 * DrawAsyncCore starts the draw-time counter and raises Redrawing for full and extent-only
 * refreshes. It then runs the base draw, turning any exception into a high-priority client message
 * plus a log entry, and stops the counter on the dispatcher. Initialize supplies the message
 * controller and logger used when a draw fails. Dispose resets the counters and drops the helper,
 * so later draws and pending callbacks do nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using ThinkGeo.Core;
using ThinkGeo.UI.Wpf;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public class ThinkGeoWpfMap: MapView, IThinkGeoWpfMap
    {
        /// <summary>
        /// Set once by Dispose, and checked both at draw start and inside the dispatcher callback
        /// that ends timing.
        /// </summary>
        private bool _isDisposed;

        public event EventHandler<WpfMapRedrawingEventArgs> Redrawing;
        private PerformanceCounterHelper _performanceCounterHelper = new PerformanceCounterHelper();

        public ThinkGeoWpfMap()
        {
            ExtentOverlay = new ThinkGeoExtentOverlay();
        }

        /// <summary>
        /// One static object shared by every map instance, passed as the message id for both error
        /// messages.
        /// </summary>
        private static object _objMessageId = new object();

        private IClientMessageController MessageController { get; set; }
        private ILogger Logger { get; set; }

        protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (_isDisposed)
            {
                return;
            }

            _performanceCounterHelper?.StartMapDrawCoreTimeCounter();

            try
            {
                // Other refresh types draw without raising Redrawing; listeners receive the target
                // extent being drawn.
                if (overlayRefreshType == OverlayRefreshType.Normal || overlayRefreshType == OverlayRefreshType.ExtentOnly)
                {
                    Redrawing?.Invoke(this, new WpfMapRedrawingEventArgs(targetExtent));
                }

                await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
            }
            catch (System.Net.WebException webEx)
            {
                // Network failures get their own message text. Both catches swallow the exception,
                // so the timing code below still runs.
                MessageController?.AddMessage(GisMapData.resources.Strings.ErrorMapControlNetwork, ClientMessagePriority.High, _objMessageId, MessageType.Error);
                Logger.LogError("Error drawing the map control (smart map). Exception: {Exception}", webEx);
            }
            catch (Exception ex)
            {
                MessageController?.AddMessage(GisMapData.resources.Strings.ErrorMapControlGeneric, ClientMessagePriority.High, _objMessageId, MessageType.Error);
                Logger.LogError("Error drawing the map control (smart map). Exception: {Exception}", ex);
            }

            if (_performanceCounterHelper != null)
            {
                // Loaded priority sits below Render, so the counter stops only after queued
                // render-priority work has run. The disposed check covers Dispose having cleared
                // the helper in the meantime.
                await Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    if (!_isDisposed)
                    {
                        _performanceCounterHelper?.EndMapDrawCoreTimeCounter();
                    }
                }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Calls with disposing set to false, and repeat calls, do nothing.
            if (_isDisposed || disposing == false)
            {
                return;
            }

            _isDisposed = true;

            _performanceCounterHelper.ResetCounters();
            _performanceCounterHelper = null;

            try
            {
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }

        public void Initialize([NotNull] IClientMessageController messageController, [NotNull] ILogger logger)
        {
            messageController.NullCheck(nameof(messageController));
            logger.NullCheck(nameof(logger));

            MessageController = messageController;
            Logger = logger;
        }

        /// <summary>
        /// These explicit interface members forward to the MapView zoom methods.
        /// </summary>
        Task IThinkGeoWpfMap.ZoomInAsync(CancellationToken cancellationToken)
        {
            return base.ZoomInAsync(cancellationToken);
        }

        Task IThinkGeoWpfMap.ZoomOutAsync(CancellationToken cancellationToken)
        {
            return base.ZoomOutAsync(cancellationToken);
        }
    }
}
