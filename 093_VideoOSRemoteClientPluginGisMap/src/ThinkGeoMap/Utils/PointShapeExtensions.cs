/*
 * Converts points and rectangles between ThinkGeo shapes, WPF points and the GIS map types,
 * reprojecting between latitude/longitude and the Bing map projection where needed. Two opened
 * projection converters, built once in the static constructor, serve every reprojecting method.
 * ThinkGeo shapes carry longitude as X and latitude as Y, and the remaining methods copy
 * coordinates without reprojection.
 */
using System.Windows;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using System;
using System.Linq;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    internal static class PointShapeExtensions
    {
        private static readonly ProjectionConverter BingLatLongProjection;
        private static readonly ProjectionConverter LatLongBingProjection;

        /// <summary>
        /// Both converters are opened here, so later conversions use them without opening them
        /// again.
        /// </summary>
        static PointShapeExtensions()
        {
            BingLatLongProjection = new ProjectionConverter(Projection.GetBingMapProjString(), Projection.GetLatLongProjString());
            BingLatLongProjection.Open();
            LatLongBingProjection = new ProjectionConverter(Projection.GetLatLongProjString(), Projection.GetBingMapProjString());
            LatLongBingProjection.Open();
        }

        internal static MapPoint FromBingToLatLong(this PointShape point)
        {
            return ToGisPoint(Convert(point, BingLatLongProjection));
        }

        internal static PointShape FromLatLongToBing(this MapPoint point)
        {
            // Longitude goes to X and latitude to Y before projecting.
            return Convert(new PointShape(point.Longitude, point.Latitude, point.Altitude),
                LatLongBingProjection);
        }

        private static PointShape Convert(PointShape point, ProjectionConverter projection)
        {
            return (PointShape)projection.ConvertToExternalProjection(point);
        }

        public static Point ToPoint(this PointShape value)
        {
            return new Point(value.X, value.Y);
        }

        public static Point ToPoint(this ScreenPointF value)
        {
            return new Point(value.X, value.Y);
        }

        /// <summary>
        /// Copies X, Y and Z in that order, with no reprojection.
        /// </summary>
        public static MapPoint ToGisPoint(this PointShape value)
        {
            return new MapPoint(value.X, value.Y, value.Z);
        }

        internal static PointShape ToPointShape(this Point point)
        {
            return new PointShape(point.X, point.Y);
        }

        internal static MapRectangle ToGisRectangleLatLong(this RectangleShape rectangleShape)
        {
            // The input rectangle must be in the Bing projection; its converted corners are copied
            // into MapPoints the same way ToGisPoint does it.
            var convertedRectangleShape = BingLatLongProjection.ConvertToExternalProjection(rectangleShape);
            return new MapRectangle(new MapPoint(convertedRectangleShape.UpperLeftPoint.X, convertedRectangleShape.UpperLeftPoint.Y, convertedRectangleShape.UpperLeftPoint.Z),
                new MapPoint(convertedRectangleShape.LowerRightPoint.X, convertedRectangleShape.LowerRightPoint.Y, convertedRectangleShape.LowerRightPoint.Z));
        }

        internal static RectangleShape ToRectangleShapeMeters(this MapRectangle gisRectangle)
        {
            var rectangleShape = new RectangleShape(
                new PointShape(gisRectangle.UpperLeft.Longitude, gisRectangle.UpperLeft.Latitude, gisRectangle.UpperLeft.Altitude),
                new PointShape(gisRectangle.LowerRight.Longitude, gisRectangle.LowerRight.Latitude, gisRectangle.LowerRight.Altitude));

            return LatLongBingProjection.ConvertToExternalProjection(rectangleShape);

        }

        internal static MapPoint GetCenter(this MapRectangle gisRectangle)
        {
            // The center is taken in projected space and converted back, rather than by averaging
            // the corner latitudes and longitudes.
            var rectangleShape = gisRectangle.ToRectangleShapeMeters();
            return rectangleShape.GetCenterPoint().FromBingToLatLong();
        }

        internal static PolygonShape ToPolygonShape(this MapPolygon mapPolygon)
        {
            // Only the outer ring is used; vertices keep raw longitude/latitude with no
            // reprojection, and altitude is dropped.
            var ringShape = new RingShape(mapPolygon.OuterRing.Select(mapPoint => new Vertex(mapPoint.Longitude, mapPoint.Latitude)));
            return new PolygonShape(ringShape);
        }

        internal static bool Equal2Dt(this PointShape @this, [NotNull] PointShape other, double tolerance = 0.0000001)
        {
            other.NullCheck(nameof(other));
            // Z is ignored. With the default tolerance of 0.0000001, X values of 1.0 and
            // 1.00000005 count as equal, while 1.0 and 1.000001 do not.
            return Math.Abs(@this.X - other.X) <= tolerance && Math.Abs(@this.Y - other.Y) <= tolerance;
        }
    }
}
