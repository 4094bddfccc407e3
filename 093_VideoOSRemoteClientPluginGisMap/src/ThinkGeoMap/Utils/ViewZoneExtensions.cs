using System;
using System.Collections.Generic;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    public static class ViewZoneExtensions
    {
        /// <summary>
        /// Spacing of points along the arc; a smaller value gives a smoother edge and more
        /// vertices.
        /// </summary>
        private const double DegreesBetweenCurvePoints = 5.0;

        /// <summary>
        /// Creates a view zone polygon shape from a view zone object.
        /// </summary>
        /// <param name="mapItem">The view zone object to base the polygon shape on.</param>
        /// <returns>The view zone polygon shape</returns>
        public static PolygonShape CreatePolygonShape(this ViewZoneMapItem mapItem)
        {
            PolygonShape polygonShape = new PolygonShape();
            PointShape point = mapItem.Position.FromLatLongToBing();
            polygonShape.OuterRing.Vertices.Add(new Vertex(point));
            // Angles here are radians; num is the left edge of the zone, and the arc is walked
            // clockwise from it.
            double num = mapItem.ViewDirection + mapItem.FieldOfView / 2.0;
            PointShape pointShape = new PointShape();
            pointShape.X = Math.Cos(num) * mapItem.ViewDepth + point.X;
            pointShape.Y = Math.Sin(num) * mapItem.ViewDepth + point.Y;
            polygonShape.OuterRing.Vertices.Add(new Vertex(pointShape));
            // Example: a 90 degree field of view adds arc points at 5, 10, ... 90 degrees, so the
            // last arc point may repeat the closing edge point.
            for (double degreesBetweenCurvePoints = DegreesBetweenCurvePoints;
                degreesBetweenCurvePoints <= mapItem.FieldOfView.ConvertToDegrees();
                degreesBetweenCurvePoints += DegreesBetweenCurvePoints)
            {
                double x = Math.Cos(num - degreesBetweenCurvePoints.ConvertToRadians()) * mapItem.ViewDepth +
                           point.X;
                double y = Math.Sin(num - degreesBetweenCurvePoints.ConvertToRadians()) * mapItem.ViewDepth +
                           point.Y;
                polygonShape.OuterRing.Vertices.Add(new Vertex(x, y));
            }

            PointShape pointShape2 = new PointShape();
            pointShape2.X = Math.Cos(num - mapItem.FieldOfView) * mapItem.ViewDepth + point.X;
            pointShape2.Y = Math.Sin(num - mapItem.FieldOfView) * mapItem.ViewDepth + point.Y;
            polygonShape.OuterRing.Vertices.Add(new Vertex(pointShape2));
            // The ring is closed by repeating the camera position as the last vertex.
            polygonShape.OuterRing.Vertices.Add(new Vertex(point));
            return polygonShape;
        }

        /// <summary>
        /// Formats the view zone object with IdString, ViewDirection, FieldOfView, and ViewDepth.
        /// </summary>
        /// <param name="mapItem">The view zone object to base the collection on.</param>
        /// <returns>A collection of strings in the form of "Id:xxx..", "ViewDirection:MM.M.." , "FieldOfView:MM.M.." , and "ViewDepth:MM.M.." </returns>
        public static List<string> GetFeatureSourceColumnValues(this ViewZoneMapItem mapItem)
        {
            return new List<string>
            {
                "Id:" + mapItem.Id.IdString(),
                "ViewDirection:" + mapItem.ViewDirection,
                "FieldOfView:" + mapItem.FieldOfView,
                "ViewDepth:" + mapItem.ViewDepth
            };
        }
    }
}
