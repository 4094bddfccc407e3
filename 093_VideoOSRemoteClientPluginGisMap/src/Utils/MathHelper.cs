using System;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    /// <summary>
    /// Plane geometry of the map's editing tools (layer transform, view zones): distances, the angle of the line from a
    /// pivot to a point, and the point at an angle on a circle round a center. Angles count counter-clockwise from the
    /// positive X axis, as in cartesian coordinates.
    /// </summary>
    public static class MathHelper
    {
        public static double ConvertToRadians(this double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        public static double ConvertToDegrees(this double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        public static double DistanceBetweenTwoPoints(Point first, Point second)
        {
            return (second - first).Length;
        }

        /// <summary>
        /// The angle of the line from the pivot to the point, in radians (-π to π).
        /// </summary>
        public static double AngleOfLineThroughTwoPointsRadians(this Point point, Point pivot)
        {
            return Math.Atan2(point.Y - pivot.Y, point.X - pivot.X);
        }

        /// <summary>
        /// The angle of the line from the pivot to the point, in degrees (-180 to 180).
        /// </summary>
        public static double AngleOfLineThroughTwoPointsDegrees(this Point point, Point pivot)
        {
            return AngleOfLineThroughTwoPointsRadians(point, pivot).ConvertToDegrees();
        }

        /// <summary>
        /// The point at the given distance from the center in the direction of the angle (radians).
        /// </summary>
        public static Point PointOnCirclePerimeterRadians(this double radius, Point center, double angle)
        {
            return new Point(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle));
        }

        /// <summary>
        /// The point at the given distance from the center in the direction of the angle (degrees).
        /// </summary>
        public static Point PointOnCirclePerimeterDegrees(this double radius, Point center, double angle)
        {
            return PointOnCirclePerimeterRadians(radius, center, angle.ConvertToRadians());
        }

        /// <summary>
        /// A point in screen pixels (Y growing downwards) as a cartesian point (Y growing upwards).
        /// </summary>
        public static Point PixelPointToCartesianPoint(Point pixelPoint)
        {
            return new Point(pixelPoint.X, -pixelPoint.Y);
        }
    }
}
