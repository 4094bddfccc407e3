using System.Collections.Generic;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    /// <summary>
    /// The area that a placed (moved, scaled, rotated) layer covers, in the map's meters (spherical Mercator).
    /// </summary>
    internal static class TransformPolygonExtensions
    {
        /// <summary>
        /// The layer's four placed corners in meters, in order round the layer: top left, top right, bottom right, bottom
        /// left.
        /// </summary>
        internal static IReadOnlyList<Point> ToPolygon_Meters(this GisTransformInfo transformInfo)
        {
            return new[]
            {
                transformInfo.TopLeftCornerPoint.FromLatLongToBing().ToPoint(),
                transformInfo.TopRightCornerPoint.FromLatLongToBing().ToPoint(),
                transformInfo.BottomRightCornerPoint.FromLatLongToBing().ToPoint(),
                transformInfo.BottomLeftCornerPoint.FromLatLongToBing().ToPoint()
            };
        }

        /// <summary>
        /// Whether the point lies inside the polygon (even-odd rule: a ray from the point crosses its edges an odd number
        /// of times).
        /// </summary>
        internal static bool ContainsPoint(this IReadOnlyList<Point> polygon, Point point)
        {
            var inside = false;
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                var a = polygon[i];
                var b = polygon[j];
                if ((a.Y > point.Y) != (b.Y > point.Y)
                    && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
