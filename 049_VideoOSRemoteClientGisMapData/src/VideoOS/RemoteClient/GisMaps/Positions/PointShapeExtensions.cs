/*
 * Converts points and rectangles between ThinkGeo shapes in the Bing map projection and the GIS
 * map data types in latitude/longitude. It also has plain conversions to and from WPF points. Two
 * projection converters, one for each direction, are created and opened once and shared by every
 * conversion method. On the ThinkGeo side, longitude is X and latitude is Y.
 */
namespace VideoOS.RemoteClient.GisMaps.Positions
{
    using System.Linq;
    using System.Windows;
    using ThinkGeo.Core;
    using Common = VideoOS.RemoteClient.GisMapData.Common;

    internal static class PointShapeExtensions
    {
        private static readonly ProjectionConverter BingLatLongProjection = new ProjectionConverter(Projection.GetBingMapProjString(),
            Projection.GetLatLongProjString());
        private static readonly ProjectionConverter LatLongBingProjection = new ProjectionConverter(Projection.GetLatLongProjString(), Projection.GetBingMapProjString());

        /// <summary>
        /// Opens both converters once, before any extension method can use them, because the
        /// methods call ConvertToExternalProjection without opening them again.
        /// </summary>
        static PointShapeExtensions()
        {
            BingLatLongProjection.Open();
            LatLongBingProjection.Open();
        }

        internal static Common.MapPoint FromBingToLatLong(this PointShape point)
        {
            return Convert(point, BingLatLongProjection).ToGisPoint();
        }

        internal static PointShape FromLatLongToBing(this Common.MapPoint point)
        {
            // Longitude goes in as X and latitude as Y, matching the lat/long source side of
            // LatLongBingProjection; altitude is carried as Z.
            return Convert(new PointShape(point.Longitude, point.Latitude, point.Altitude), LatLongBingProjection);
        }

        private static PointShape Convert(PointShape point, ProjectionConverter projection)
        {
            // The converter returns a general shape type, so the result is cast back to
            // PointShape.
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
        public static Common.MapPoint ToGisPoint(this PointShape value)
        {
            return new Common.MapPoint(value.X, value.Y, value.Z);
        }

        internal static PointShape ToPointShape(this Point point)
        {
            return new PointShape(point.X, point.Y);
        }
        internal static Common.MapRectangle ToGisRectangleLatLong(this RectangleShape rectangleShape)
        {
            // Both corners are projected back to lat/long, and Z is copied through unchanged into
            // each MapPoint.
            var latlongRectangle = BingLatLongProjection.ConvertToExternalProjection(rectangleShape);
            return new Common.MapRectangle(
                new Common.MapPoint(latlongRectangle.UpperLeftPoint.X, latlongRectangle.UpperLeftPoint.Y,latlongRectangle.UpperLeftPoint.Z),
                new Common.MapPoint(latlongRectangle.LowerRightPoint.X, latlongRectangle.LowerRightPoint.Y,latlongRectangle.LowerRightPoint.Z)
            );
        }

        internal static RectangleShape ToRectangleShapeMeters(this Common.MapRectangle gisRectangle)
        {
            var latlongRectangle = new RectangleShape(
                new PointShape(gisRectangle.UpperLeft.Longitude, gisRectangle.UpperLeft.Latitude, gisRectangle.UpperLeft.Altitude),
                new PointShape(gisRectangle.LowerRight.Longitude, gisRectangle.LowerRight.Latitude, gisRectangle.LowerRight.Altitude)
            );
            return LatLongBingProjection.ConvertToExternalProjection(latlongRectangle);
        }

        internal static Common.MapPoint GetCenter(this Common.MapRectangle gisRectangle)
        {
            // The center is taken in projected meters and then converted back to lat/long. It is
            // therefore the Mercator midpoint, and its latitude is not simply the average of the
            // two corner latitudes.
            RectangleShape shape = gisRectangle.ToRectangleShapeMeters();
            
            return shape.GetCenterPoint().FromBingToLatLong();
        }

        internal static PolygonShape ToPolygonShape(this Common.MapPolygon mapPolygon)
        {
            // Only OuterRing is read, and each vertex keeps just longitude and latitude, so
            // altitude is dropped.
            var ring = new RingShape(mapPolygon.OuterRing.Select(mapPoint =>
                new Vertex(mapPoint.Longitude, mapPoint.Latitude)));

            return new PolygonShape(ring);
        }
    }
}
