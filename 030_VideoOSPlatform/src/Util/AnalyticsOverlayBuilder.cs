using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Platform.Data;
using Shape = System.Windows.Shapes.Shape;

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

        /// <summary>
        /// Builds the overlay of the objects (their bounding boxes and polygons) and of the rules' polygons as
        /// shapes in the pixels of an image of the given size, for an image viewer's shapes overlay; points are
        /// relative to the image (0 to 1), and a shape without colour is red.
        /// </summary>
        public static List<Shape> BuildShapeOverlay(int width, int height, AnalyticsObjectList objectList, RuleList ruleList)
        {
            var shapes = new List<Shape>();
            foreach (AnalyticsObject analyticsObject in objectList ?? new AnalyticsObjectList())
            {
                BoundingBox box = analyticsObject?.BoundingBox;
                if (box != null)
                    shapes.Add(Outline(width, height, box.Color, true, new[] { new TPoint { X = box.Left, Y = box.Top }, new TPoint { X = box.Right, Y = box.Top },
                        new TPoint { X = box.Right, Y = box.Bottom }, new TPoint { X = box.Left, Y = box.Bottom } }));
                if (analyticsObject?.Polygon?.PointList != null)
                    shapes.Add(Outline(width, height, analyticsObject.Polygon.Color, analyticsObject.Polygon.Closed, analyticsObject.Polygon.PointList));
            }
            foreach (TPolygon polygon in (ruleList ?? new RuleList()).Where(r => r?.PolygonList != null).SelectMany(r => r.PolygonList))
            {
                if (polygon?.PointList != null)
                    shapes.Add(Outline(width, height, polygon.Color, polygon.Closed, polygon.PointList));
            }
            return shapes;
        }

        private static Shape Outline(int width, int height, TColor color, bool closed, IEnumerable<TPoint> points)
        {
            var pixels = new System.Windows.Media.PointCollection(points.Select(p => new System.Windows.Point(p.X * width, p.Y * height)));
            var stroke = new System.Windows.Media.SolidColorBrush(color == null ? System.Windows.Media.Colors.Red : System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
            if (closed)
                return new System.Windows.Shapes.Polygon { Points = pixels, Stroke = stroke, StrokeThickness = 2 };
            return new System.Windows.Shapes.Polyline { Points = pixels, Stroke = stroke, StrokeThickness = 2 };
        }
    }
}
