using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common.Overlay
{
    /// <summary>
    /// Encapsulates analytics overlay drawing
    /// </summary>
    internal class OverlayDrawingWpf
    {
        private readonly AnalyticsObjectList _alarmObjectList;
        private readonly RuleList _alarmRuleList;
        /// <summary>
        /// Guid.Empty means nothing is on the viewer. IsDrawn and RemoveOverlay depend on this
        /// value.
        /// </summary>
        private Guid _overlayId = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayDrawingWpf" /> class.
        /// </summary>
        /// <param name="alarmObjectList">The alarm object list.</param>
        /// <param name="alarmRuleList">The alarm rule list.</param>
        public OverlayDrawingWpf(AnalyticsObjectList alarmObjectList, RuleList alarmRuleList)
        {
            _alarmObjectList = alarmObjectList;
            _alarmRuleList = alarmRuleList;
        }

        /// <summary>
        /// Determines whether this instance contains a bounding box.
        /// </summary>
        /// <value>
        ///   <c>true</c> if contains bounding box; otherwise, <c>false</c>.
        /// </value>
        public bool ContainsBoundingBox
        {
            get
            {
                if (_alarmObjectList != null && _alarmObjectList.Count > 0)
                {
                    foreach (AnalyticsObject analyticsObject in _alarmObjectList)
                    {
                        // A polygon counts as well, not only a rectangle.
                        if (analyticsObject.BoundingBox != null || analyticsObject.Polygon != null)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Determines whether the overlay is drawn.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the overlay is drawn; otherwise, <c>false</c>.
        /// </value>
        public bool IsDrawn => _overlayId != Guid.Empty;

        /// <summary>
        /// Draws the overlay over the supplied image viewer.
        /// </summary>
        /// <param name="imageViewerControl">The image viewer control.</param>
        /// <returns>A <see cref="Task" />.</returns>
        public async Task DrawOverlay(ImageViewerWpfControl imageViewerControl)
        {
            if (imageViewerControl == null)
            {
                return;
            }

            // Any failure while building, scaling or adding leaves _overlayId unchanged. Nothing
            // propagates to the async void event handlers that await this method.
            try
            {
                // Build overlay shapes for supplied analytics data
                var overlay = AnalyticsOverlayBuilder.BuildShapeOverlay(
                    (int)imageViewerControl.ImageSize.Width,
                    (int)imageViewerControl.ImageSize.Height,
                    _alarmObjectList,
                    _alarmRuleList);

                // Ensure overlay is scaled properly
                if (await ScaleOverlay(overlay, imageViewerControl))
                {
                    // (Re)Draw overlay
                    if (IsDrawn)
                    {
                        // Updating in place keeps the same id, so IsDrawn stays true and a later
                        // remove still targets these shapes.
                        imageViewerControl.ShapesOverlayUpdate(_overlayId, overlay);
                    }
                    else
                    {
                        // The returned id is what makes IsDrawn true.
                        _overlayId = imageViewerControl.ShapesOverlayAdd(
                            overlay,
                            new ShapesOverlayRenderParameters());
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the overlay from the supplied image viewer agument.
        /// </summary>
        /// <param name="imageViewerControl">The image viewer control.</param>
        public void RemoveOverlay(ImageViewerWpfControl imageViewerControl)
        {
            if (IsDrawn)
            {
                imageViewerControl?.ShapesOverlayRemove(_overlayId);
                // The id is cleared even when the control is null, so the next draw adds a new
                // overlay.
                _overlayId = Guid.Empty;
            }
        }

        /// <summary>
        /// Scales the supplied overlay to match the size of the supplied image viewer control.
        /// </summary>
        /// <param name="overlay">The overlay.</param>
        /// <param name="imageViewerControl">The image viewer control.</param>
        /// <returns>A <see cref="Task" />.</returns>
        private static async Task<bool> ScaleOverlay(List<System.Windows.Shapes.Shape> overlay, ImageViewerWpfControl imageViewerControl)
        {
            // Ensure that PaintSize is resolved to wait for any pending layout change.
            // Otherwise, PaintSize could return a former / incorrect value.
            Size paintSize = await ResolvePaintSize(imageViewerControl);

            // An empty size means the viewer has no layout yet. Nothing is drawn and the state is
            // left unchanged, so the next image or paint event retries.
            if (paintSize == Size.Empty)
            {
                return false;
            }

            // Shapes are built in image pixel coordinates. For example, a 1920x1080 image painted
            // at 960x540 gives a scale of 0.5 on both axes.
            ScaleTransform scaleTransform = new ScaleTransform
            {
                ScaleX = paintSize.Width / imageViewerControl.ImageSize.Width,
                ScaleY = paintSize.Height / imageViewerControl.ImageSize.Height
            };
            // The average inverse scale keeps the on-screen line width near the built thickness.
            // At 0.5 and 0.5 the factor is 2, and at ScaleX 0.5 and ScaleY 0.25 the factor is (2 +
            // 4) / 2 = 3.
            double strokeThicknessFactor = (1 / scaleTransform.ScaleX + 1 / scaleTransform.ScaleY) / 2;

            foreach (System.Windows.Shapes.Shape shape in overlay)
            {
                TransformGroup transformGroup = new TransformGroup();
                // The shape's own transform goes first, so it applies in image space before
                // scaling to the paint size.
                transformGroup.Children.Add(shape.RenderTransform);
                transformGroup.Children.Add(scaleTransform);
                shape.RenderTransform = transformGroup;

                // Adjust stroke thickness with regards to scale
                shape.StrokeThickness *= strokeThicknessFactor;
            }

            return true;
        }

        /// <summary>
        /// Resolves the paint size.
        /// </summary>
        /// <param name="imageViewerControl">The image viewer control.</param>
        /// <returns>A <see cref="Task{TResult}" />.</returns>
        private static async Task<Size> ResolvePaintSize(ImageViewerWpfControl imageViewerControl)
        {
            Size paintSize = imageViewerControl.PaintSize;

            if (paintSize == Size.Empty)
            {
                // This gives pending work on the current context one chance to run before a single
                // re-read. If the size is still empty, the caller skips drawing.
                await Task.Yield();
                paintSize = imageViewerControl.PaintSize;
            }

            return paintSize;
        }
    }
}
