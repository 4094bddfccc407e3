using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common
{
    /// <summary>
    /// Create an overlay on top of a video image containing the analytics data from an alarm, as
    /// AnalyticsOverlayWpf does for the WPF image viewer: the shapes show while the recorded
    /// image is within the overlay duration of the alarm time.
    /// </summary>
    internal class AnalyticsOverlay
    {
        private readonly TimeSpan _overlayDuration;
        private DateTime _timestamp;
        private ImageViewerControl _imageViewerControl;
        private AnalyticsObjectList _objectList;
        private RuleList _ruleList;
        private Guid _overlayId = Guid.Empty;

        /// <param name="overlayDuration">Duration of overlay from the timestamp in both directions.</param>
        public AnalyticsOverlay(TimeSpan overlayDuration)
        {
            _overlayDuration = overlayDuration;
        }

        public bool ContainsBoundingBox => _objectList != null && _objectList.Any(o => o.BoundingBox != null || o.Polygon != null);

        public void SetOverlay(DateTime timestamp, AnalyticsObjectList alarmObjectList, RuleList alarmRuleList)
        {
            _timestamp = timestamp.ToUniversalTime();
            ClearOverlay();
            _objectList = alarmObjectList;
            _ruleList = alarmRuleList;
        }

        public void ClearOverlay()
        {
            RemoveOverlay();
            _objectList = null;
            _ruleList = null;
        }

        public void Attach(ImageViewerControl imageViewerControl)
        {
            Detach();
            _imageViewerControl = imageViewerControl;
            _imageViewerControl.RecordedImageReceivedEvent += OnRecordedImageReceived;
            _imageViewerControl.ImageOrPaintInfoChanged += OnImageOrPaintInfoChanged;
        }

        public void Detach()
        {
            if (_imageViewerControl == null)
            {
                return;
            }

            _imageViewerControl.RecordedImageReceivedEvent -= OnRecordedImageReceived;
            _imageViewerControl.ImageOrPaintInfoChanged -= OnImageOrPaintInfoChanged;
            RemoveOverlay();
            _imageViewerControl = null;
        }

        private void OnRecordedImageReceived(object sender, RecordedImageReceivedEventArgs e)
        {
            if (_objectList == null && _ruleList == null)
            {
                return;
            }

            bool shouldDraw = (e.DateTime.ToUniversalTime() - _timestamp).Duration() <= _overlayDuration;
            if (shouldDraw && _overlayId == Guid.Empty)
            {
                DrawOverlay();
            }
            if (!shouldDraw)
            {
                RemoveOverlay();
            }
        }

        /// <summary>
        /// Redraws a shown overlay, so a resize rescales the shapes.
        /// </summary>
        private void OnImageOrPaintInfoChanged(object sender, EventArgs e)
        {
            if (_overlayId != Guid.Empty)
            {
                DrawOverlay();
            }
        }

        /// <summary>
        /// The shapes are built in image pixels and scaled to the painted size; nothing is drawn
        /// while the viewer has no image or paint size yet.
        /// </summary>
        private void DrawOverlay()
        {
            var imageSize = _imageViewerControl.ImageSize;
            var paintSize = _imageViewerControl.PaintSize;
            if (imageSize.IsEmpty || paintSize.IsEmpty)
            {
                return;
            }

            List<System.Windows.Shapes.Shape> overlay = AnalyticsOverlayBuilder.BuildShapeOverlay(imageSize.Width, imageSize.Height, _objectList, _ruleList);
            var scale = new ScaleTransform((double)paintSize.Width / imageSize.Width, (double)paintSize.Height / imageSize.Height);
            foreach (var shape in overlay)
            {
                shape.RenderTransform = scale;
            }

            if (_overlayId == Guid.Empty)
            {
                _overlayId = _imageViewerControl.ShapesOverlayAdd(overlay, new ShapesOverlayRenderParameters());
            }
            else
            {
                _imageViewerControl.ShapesOverlayUpdate(_overlayId, overlay);
            }
        }

        private void RemoveOverlay()
        {
            if (_overlayId != Guid.Empty)
            {
                _imageViewerControl?.ShapesOverlayRemove(_overlayId);
                _overlayId = Guid.Empty;
            }
        }
    }
}
