using System.Drawing;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Draws the objects of an analytics event as an overlay for a video image: a transparent bitmap of the image's
    /// size on which each object's bounding box (its edges relative to the image, 0 to 1) is outlined in the box's
    /// colour, or red where the box has none.
    /// </summary>
    public static class AnalyticsOverlayBuilder
    {
        /// <summary>
        /// Builds the overlay of the event's objects for an image of the given size; an event without objects, or
        /// an empty size, gives an overlay with nothing drawn.
        /// </summary>
        public static Bitmap BuildOverlay(int width, int height, AnalyticsEvent analyticsEvent)
        {
            var bitmap = new Bitmap(System.Math.Max(width, 1), System.Math.Max(height, 1));
            if (analyticsEvent?.ObjectList == null)
                return bitmap;

            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Transparent);
                foreach (AnalyticsObject analyticsObject in analyticsEvent.ObjectList)
                {
                    BoundingBox box = analyticsObject?.BoundingBox;
                    if (box == null)
                        continue;
                    Color color = box.Color == null ? Color.Red : Color.FromArgb(box.Color.A, box.Color.R, box.Color.G, box.Color.B);
                    using (var pen = new Pen(color, 2))
                    {
                        graphics.DrawRectangle(pen, (float)(box.Left * width), (float)(box.Top * height),
                            (float)((box.Right - box.Left) * width), (float)((box.Bottom - box.Top) * height));
                    }
                }
            }
            return bitmap;
        }
    }
}
