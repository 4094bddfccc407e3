using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common.Overlay
{
    /// <summary>
    /// Create an overlay on top of a video image containing the analytics data from an alarm.
    /// </summary>
    internal class AnalyticsOverlayWpf
    {
        private readonly TimeSpan _overlayDuration;
        private DateTime _timestamp;
        private ImageViewerWpfControl _imageViewerControl;
        private OverlayDrawingWpf _overlayDrawing;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticsOverlayWpf" /> class.
        /// </summary>
        /// <param name="overlayDuration">Duration of overlay from the timestamp in both directions.</param>
        public AnalyticsOverlayWpf(TimeSpan overlayDuration)
        {
            _overlayDuration = overlayDuration;
        }

        /// <summary>
        /// Determines whether the analytics data contains a bounding box.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contains bounding box]; otherwise, <c>false</c>.
        /// </value>
        public bool ContainsBoundingBox => _overlayDrawing != null && _overlayDrawing.ContainsBoundingBox;

        /// <summary>
        /// Sets the new overlay.
        /// </summary>
        /// <param name="alarmObjectList">The alarm object list.</param>
        /// <param name="alarmRuleList">The alarm rule list.</param>
        /// <param name="timestamp">The timestamp.</param>
        public void SetOverlay(DateTime timestamp, AnalyticsObjectList alarmObjectList, RuleList alarmRuleList)
        {
            // Both sides of the time-window comparison are converted to UTC, so a mix of local and
            // UTC kinds still compares correctly.
            _timestamp = timestamp.ToUniversalTime();
            // Remove the previous shapes from the viewer before replacing the drawing. Otherwise
            // their overlay id would be lost and they would stay on screen.
            ClearOverlay();
            _overlayDrawing = new OverlayDrawingWpf(alarmObjectList, alarmRuleList);
        }

        /// <summary>
        /// Clears the overlay.
        /// </summary>
        public void ClearOverlay()
        {
            _overlayDrawing?.RemoveOverlay(_imageViewerControl);
            _overlayDrawing = null;
        }

        /// <summary>
        /// Attaches the specified image viewer control to the overlay.
        /// </summary>
        /// <param name="imageViewerControl">The image viewer control.</param>
        public void Attach(ImageViewerWpfControl imageViewerControl)
        {
            if (_imageViewerControl != null)
            {
                // Unhooks the previous control and removes the overlay from it, so only one viewer
                // ever feeds this overlay.
                Detach();
            }

            _imageViewerControl = imageViewerControl;
            _imageViewerControl.RecordedImageReceived += OnRecordedImageReceived;
            _imageViewerControl.ImageOrPaintInfoChanged += OnImageOrPaintInfoChanged;
        }

        /// <summary>
        /// Detaches the attached image viewer control from the overlay.
        /// </summary>
        public void Detach()
        {
            if (_imageViewerControl == null)
            {
                return;
            }

            _imageViewerControl.RecordedImageReceived -= OnRecordedImageReceived;
            _imageViewerControl.ImageOrPaintInfoChanged -= OnImageOrPaintInfoChanged;
            _overlayDrawing?.RemoveOverlay(_imageViewerControl);
            _imageViewerControl = null;
        }

        private async void OnRecordedImageReceived(object sender, RecordedImageReceivedEventArgs e)
        {
            if (_overlayDrawing == null)
            {
                return;
            }

            // Duration() makes the window symmetric around the alarm time. With a 5 s duration,
            // frames 3 s before or after the alarm draw the overlay, and frames 6 s away remove
            // it.
            bool shouldDraw = (e.DateTime.ToUniversalTime() - _timestamp).Duration() <= _overlayDuration;

            // Draw only on the transition into the window. After that, layout or paint changes are
            // handled by OnImageOrPaintInfoChanged.
            if (shouldDraw && !_overlayDrawing.IsDrawn)
            {
                await _overlayDrawing.DrawOverlay(_imageViewerControl);
            }

            if (!shouldDraw && _overlayDrawing.IsDrawn)
            {
                _overlayDrawing.RemoveOverlay(_imageViewerControl);
            }
        }

        private async void OnImageOrPaintInfoChanged(object sender, EventArgs e)
        {
            if (_overlayDrawing == null)
            {
                return;
            }

            // Redraw only when already shown, so a resize rescales the shapes without showing them
            // outside the time window.
            if (_overlayDrawing.IsDrawn)
            {
                await _overlayDrawing.DrawOverlay(_imageViewerControl);
            }
        }
    }
}
