using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.Plugin.GisMap.Settings
{
    /// <summary>
    /// Describes an object that:
    /// <em>i)</em> provides details about the current extent and scale;
    /// <em>ii)</em> raises events when extent and/or the scale has been changed.
    /// </summary>
    public interface IMapExtentManager : IDisposable
    {
        /// <summary>
        /// Two views of one extent: MapRectangle in map coordinates and RectangleShape in meters;
        /// setting either one is expected to move the map.
        /// </summary>
        MapRectangle CurrentExtent { get; set; }

        RectangleShape CurrentExtentInMeters { get; set; }

        /// <summary>
        /// The outer bound that navigation and zoom-out are held within.
        /// </summary>
        MapRectangle MaxExtent { get; }

        RectangleShape MaxExtentInMeters { get; }

        /// <summary>
        /// MaxExtent projected into screen pixels.
        /// </summary>
        Rect MaxExtentScreen { get; }

        /// <summary>
        /// CurrentExtentChanged fires on pans and zooms alike; CurrentScaleChanged fires only when
        /// the zoom level changes.
        /// </summary>
        event EventHandler<CurrentExtentChangedMapViewEventArgs> CurrentExtentChanged;
        event EventHandler<CurrentScaleChangedMapViewEventArgs> CurrentScaleChanged;

        /// <summary>
        /// Builds the extent of an image whose upper-left corner is placed at a map point, sized
        /// from its pixel dimensions.
        /// </summary>
        MapRectangle CreateExtentForNewImage(MapPoint upperLeftCorner, Size imagePixelSize);
        Point WorldGisPointToScreenPoint(RectangleShape currentExtentInMeters, MapPoint worldPoint);

        MapRectangle ScreenRectToGisRectangle(Rect screenRect);

        /// <summary>
        /// The extent is passed in so the point under the cursor is converted against a fixed
        /// snapshot while the map is moving.
        /// </summary>
        Task ZoomInOnPointAsync(RectangleShape currentExtentInMeters, Point screenPoint);
        Task ZoomOutOnPointAsync(RectangleShape currentExtentInMeters, Point screenPoint);
        /// <summary>
        /// By default a margin is added around mapRect so that edge items do not sit on the screen
        /// border.
        /// </summary>
        void ZoomToMapRect(MapRectangle mapRect, bool addBuffer = true);

        /// <summary>
        /// Valid zoom scales; NearestPossibleZoomLevelScale snaps any requested value onto one of
        /// these.
        /// </summary>
        List<double> Scales { get; }
        double CurrentScale { get; set; }

        // Indicates whether the Center and/or Extent and/or Scale is about to change in near future.
        bool IsExtentChangePending { get; }

        /// <summary>
        /// The position is latitude/longitude; useZoomTransition animates the move instead of
        /// jumping.
        /// </summary>
        void CenterOn(MapPoint positionInLatLong, double scale, bool useZoomTransition = false);

        MapPoint GetCenter();
        Point GetMousePositionOnMapScreen();

        List<Point> MapPolygonToScreenPoints(RectangleShape currentExtentInMeters, MapPolygon mapPolygon);

        /// <summary>
        /// The scale percentages enlarge each extent before the test; 0 tests the extents as they
        /// are.
        /// </summary>
        bool IsIntersecting(MapRectangle extentA,MapRectangle extentB, double scalePercentageA = 0, double scalePercentageB = 0);
        Task RequestRefreshAsync();
        /// <summary>
        /// A rectangle smaller than minSizeInPixels on screen counts as not visible, even when it
        /// lies inside the extent.
        /// </summary>
        bool IsRectangleVisibleOnScreen(MapRectangle currentExtent, MapRectangle mapRectangle, double minSizeInPixels);
        bool IsRectangleVisibleOnScreen(MapRectangle currentExtent, MapRectangle mapRectangle, double minSizeOnPixels,
                                        double bufferAroundScreenInPercentage, double bufferAroundMapRectangleInPercentage);
        /// <summary>
        /// Gets the current screen position of the map 
        /// </summary>
        /// <returns>Position of the map (left, top)=(x, y), and (width, height)=(w, h)</returns>
        Rect GetMapScreenRect();
        /// <summary>
        /// Slippy-map tile coordinates of a lon/lat at a zoom level.
        /// </summary>
        Point WorldToTilePos(double lon, double lat, int zoom);
        Rect MapRectangleToScreenRect(RectangleShape currentExtentInMeters, MapRectangle gisRectangle);
        Rect MapRectangleToScreenRect(RectangleShape currentExtentInMeters);

        /// <summary>
        /// The screen point is in map-control pixels; the result is in map coordinates, while the
        /// InMeters variant works in the projected space.
        /// </summary>
        MapPoint ToWorldCoordinate(Point screenPoint);

        PointShape ToWorldCoordinateInMeters(Point screenPoint);

        /// <summary>
        /// Checks whether the current center of map and the given are the same.
        /// The default precision is now set on 8 digits
        /// </summary>
        bool IsCurrentCenterEqualTo(MapPoint center, int precision = 8);

        /// <summary>
        /// Checks whether the current map scale is the same as the given, performing calculations on rounded values.
        /// </summary>
        /// <param name="scale">Scale parameter to check</param>
        /// <param name="precision">How much the calculated values should be rounded to make the calculation. The default 
        /// precision is 0, meaning no rounding would be performed.</param>
        /// <returns>True if equals and false otherwise.</returns>
        bool IsCurrentScaleEqualTo(double scale, int precision = 0);

        /// <summary>
        /// Snaps an arbitrary scale to the nearest entry in Scales.
        /// </summary>
        double NearestPossibleZoomLevelScale(double scale);
    }
}
