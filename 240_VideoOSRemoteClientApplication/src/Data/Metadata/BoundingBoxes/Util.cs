/*
 * Renders a list of bounding boxes into a new bitmap the size of the paint area. CreateBitmap
 * scales each box to that size, draws its optional fill and then its outline, and queues its
 * label. All labels are drawn only after every box, by DrawBoundingBoxText. When a label has no
 * explicit center, DrawTextAboveBoundingBox decides whether it goes above or below the box. Pen
 * widths are divided by the screen scale.
 */
namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using VideoOS.Platform.Metadata;

    /// <summary>
    /// Static metadata utility class.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Creates a bitmap from a collection of bounding boxes.
        /// </summary>
        /// <param name="boundingBoxes">The collection of bounding boxes.</param>
        /// <param name="paintWidth">The width in pixels of the bitmap to be returned.</param>
        /// <param name="paintHeight">The height in pixels of the bitmap to be returned.</param>
        /// <param name="scale">The screens scale.</param>
        /// <returns>A bitmap.</returns>
        public static Bitmap CreateBitmap(List<BoundingBox> boundingBoxes, int paintWidth, int paintHeight, float scale)
        {
            // The caller owns the returned bitmap and must dispose it; the Graphics used to draw
            // on it is disposed before returning.
            var scaledBitmap = new Bitmap(paintWidth, paintHeight);

            using (var graphics = Graphics.FromImage(scaledBitmap))
            {
                var drawStringActions = new List<Action>();
                foreach (var boundingBox in boundingBoxes)
                {
                    var scaledRectangle = boundingBox.GetScaledRectangle(paintWidth, paintHeight);

                    // The default pen width is 3 divided by the scale; at scale 1.5 it is 2.
                    using (var pen = new Pen(boundingBox.LineColor, 3 / scale))
                    {
                        if (boundingBox.LineThickness != null)
                        {
                            // An explicit thickness is also divided by the scale but has a floor
                            // of 1: thickness 1 at scale 2 gives 0.5, which is raised to 1.
                            pen.Width = Math.Max(boundingBox.LineThickness.Value / scale, 1);
                        }

                        // Insets the rectangle by half the pen width because the stroke is
                        // centered on the outline. With X 10, width 100 and pen 4, it becomes X
                        // 12, width 96, and the stroke covers 10 to 110, inside the scaled box.
                        var drawnBoundingBox = new RectangleF(
                            scaledRectangle.X + (pen.Width / 2),
                            scaledRectangle.Y + (pen.Width / 2),
                            scaledRectangle.Width - pen.Width,
                            scaledRectangle.Height - pen.Width);

                        if (boundingBox.FillColor != null)
                        {
                            using (var brush = new SolidBrush(boundingBox.FillColor.Value))
                            {
                                // The fill is inset by another half pen so it starts at the
                                // stroke's inner edge, 14 to 106 in the same example; it is
                                // painted before the outline.
                                graphics.FillRectangle(
                                    brush,
                                    drawnBoundingBox.Left + (pen.Width / 2),
                                    drawnBoundingBox.Top + (pen.Width / 2),
                                    drawnBoundingBox.Width - pen.Width,
                                    drawnBoundingBox.Height - pen.Width);
                            }
                        }

                        graphics.DrawRectangle(pen, drawnBoundingBox.Left, drawnBoundingBox.Top, drawnBoundingBox.Width, drawnBoundingBox.Height);

                        if (boundingBox.BoundingBoxText != null)
                        {
                            var localCachedInstance = boundingBox;
                            // Labels are deferred so no later box's fill or outline is painted
                            // over an earlier label; the lambdas run inside the using block, while
                            // graphics is still valid.
                            drawStringActions.Add(() => DrawBoundingBoxText(paintWidth, paintHeight, localCachedInstance, graphics, drawnBoundingBox));
                        }
                    }
                }

                drawStringActions.ForEach(action => action());
            }

            return scaledBitmap;
        }

        private static void DrawBoundingBoxText(int paintWidth, int paintHeight, BoundingBox boundingBox, Graphics graphics, RectangleF drawnBoundingBox)
        {
            var boundingBoxText = boundingBox.BoundingBoxText;
            // The font size is derived from the paint height only.
            var textSize = boundingBoxText.GetScaledTextSize(paintHeight);

            var fontStyle = FontStyle.Regular;
            // Bold and italic are OR-ed onto Regular, so both can apply at once.
            if (boundingBoxText.IsBold)
            {
                fontStyle |= FontStyle.Bold;
            }

            if (boundingBoxText.IsItalic)
            {
                fontStyle |= FontStyle.Italic;
            }

            using (var brush = new SolidBrush(boundingBoxText.TextColor))
            {
                using (var font = new Font(boundingBoxText.FontFamily, textSize, fontStyle))
                {
                    // Without both center coordinates, the label is centered horizontally on the
                    // box; a label wider than the box overhangs both sides equally, because
                    // centerOffsetX goes negative.
                    if (boundingBoxText.CenterX == null || boundingBoxText.CenterY == null)
                    {
                        // Aligns text above/under center of bounding box
                        var boundingBoxTextSize = graphics.MeasureString(boundingBoxText.Value, font);
                        var centerOffsetX = (drawnBoundingBox.Width - boundingBoxTextSize.Width) / 2;
                        var centerX = drawnBoundingBox.Left + centerOffsetX;
                        // With paint height 400 and a box at top 250 and height 60, the box center
                        // 280 lies below the middle at 200, so the label goes above, with its
                        // bottom edge on the box top.
                        var offsetY = DrawTextAboveBoundingBox(drawnBoundingBox, paintHeight) ? drawnBoundingBox.Top - boundingBoxTextSize.Height : drawnBoundingBox.Bottom;

                        graphics.DrawString(boundingBoxText.Value, font, brush, centerX, offsetY);
                    }
                    else
                    {
                        var boundingBoxTextSize = graphics.MeasureString(boundingBoxText.Value, font);
                        // With explicit centers, the label's middle is placed at the scaled center
                        // point, regardless of where the box is.
                        var centerY = boundingBoxText.GetScaledCenterY(paintHeight);
                        var offsetY = centerY - (boundingBoxTextSize.Height / 2);
                        var centerX = boundingBoxText.GetScaledCenterX(paintWidth);
                        var offsetX = centerX - (boundingBoxTextSize.Width / 2);

                        graphics.DrawString(boundingBoxText.Value, font, brush, offsetX, offsetY);
                    }
                }
            }
        }

        private static bool DrawTextAboveBoundingBox(RectangleF boundingBox, int paintHeight)
        {
            // True when the box center is in the lower half; dividing by 2f keeps the fraction, so
            // a height of 401 gives 200.5.
            return boundingBox.Top + (boundingBox.Height / 2) > (paintHeight / 2f);
        }
    }
}
