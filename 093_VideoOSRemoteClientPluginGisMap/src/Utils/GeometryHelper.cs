/*
 * Builds WPF StreamGeometry figures from a point sequence or from a rectangle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public static class GeometryHelper
    {
        public static StreamGeometry CreateGeometry(this IEnumerable<Point> points, bool isFilled = true, bool isClosed = true)
        {
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                // The first point starts the figure and each later point adds a stroked, smoothly
                // joined line. An empty sequence makes First throw, and the sequence is read
                // twice.
                context.BeginFigure(points.First(), isFilled, isClosed);
                foreach (Point point in points.Skip(1))
                {
                    context.LineTo(point, true, true);
                }
            }
            return geometry;
        }

        public static StreamGeometry CreateGeometry(Rect rect, bool isFilled, bool isClosed)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext gc = geometry.Open())
            {
                // Traces bottom-left, bottom-right, top-right, top-left, with each segment added
                // unstroked and unjoined; isClosed adds the edge back to the start.
                gc.BeginFigure(rect.BottomLeft, isFilled, isClosed);
                gc.LineTo(rect.BottomRight, false, false);
                gc.LineTo(rect.TopRight, false, false);
                gc.LineTo(rect.TopLeft, false, false);
            }
            return geometry;
        }
    }
}
