/*
 * Its only state is the wrapped map's CurrentExtent and CurrentScale plus the list of allowed
 * zoom-level scales. Every zoom and centre path computes a new extent in meters and sets it
 * through SetExtent, which writes the scale before the extent. The screen conversions treat the
 * current extent as filling the control linearly, with screen Y running down while map Y runs up.
 * Lat/long values pass through the FromLatLongToBing and FromBingToLatLong conversions. Dispose
 * unsubscribes from the map's events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings
{
    /// <summary>
    /// The extent and scale of the Smart Map's map view, in the map's meters (spherical Mercator) and in WGS84 degrees,
    /// and the conversions between the map and its screen: a scale is the ratio of map meters to screen meters at 96
    /// dpi, so one pixel covers scale * 0.0254 / 96 meters. The view's own extent and scale events are passed on.
    /// </summary>
    internal class ThinkGeoMapExtentManager : IThinkGeoMapExtentManager
    {
        private const double MetersPerInch = 0.0254;
        private const double DotsPerInch = 96;

        private readonly ThinkGeoWpfMap _map;
        /// <summary>
        /// The level methods treat this list as a set: they use Min, Max and filters, so its order
        /// does not matter. If it were empty, NextScaleIn, NextScaleOut, ZoomToMapRect and
        /// NearestPossibleZoomLevelScale would throw.
        /// </summary>
        private List<double> _scales = ZoomLevels.GetZoomLevels<ZoomLevelSet>();

        public ThinkGeoMapExtentManager(ThinkGeoWpfMap map)
        {
            _map = map ?? throw new ArgumentNullException(nameof(map));
            // These subscriptions keep the manager reachable from the map until Dispose removes
            // them.
            _map.CurrentExtentChanged += Map_CurrentExtentChanged;
            _map.CurrentScaleChanged += Map_CurrentScaleChanged;
        }

        public event EventHandler<CurrentExtentChangedMapViewEventArgs> CurrentExtentChanged;

        public event EventHandler<CurrentScaleChangedMapViewEventArgs> CurrentScaleChanged;

        public MapRectangle CurrentExtent
        {
            // The map keeps its extent in meters; this property converts it to and from the
            // lat/long MapRectangle on each access.
            get => CurrentExtentInMeters.ToGisRectangleLatLong();
            set => CurrentExtentInMeters = value.ToRectangleShapeMeters();
        }

        /// <summary>
        /// Setting the extent also sets the scale at which it fills the map's width.
        /// </summary>
        public RectangleShape CurrentExtentInMeters
        {
            get => _map.CurrentExtent;
            set
            {
                // The scale comes from the width alone. For example, 2540 m across a 1000 px map
                // gives 2540 / 1000 / 0.0254 * 96 = 9600. A rectangle taller than the screen's
                // aspect is therefore not fitted vertically.
                _map.CurrentScale = value.Width / ScreenWidth / MetersPerInch * DotsPerInch;
                _map.CurrentExtent = value;
            }
        }

        public MapRectangle MaxExtent => MaxExtentInMeters.ToGisRectangleLatLong();

        /// <summary>
        /// This is always the MaxExtents.OsmMaps rectangle, whichever zoom level set is active.
        /// </summary>
        public RectangleShape MaxExtentInMeters => MaxExtents.OsmMaps;

        /// <summary>
        /// The rectangle is computed against the current extent, so it moves on screen as the view
        /// pans or zooms.
        /// </summary>
        public Rect MaxExtentScreen => MapRectangleToScreenRect(CurrentExtentInMeters);

        public List<double> Scales => _scales;

        public double CurrentScale
        {
            get => _map.CurrentScale;
            // Setting the scale keeps the current centre and resizes the extent around it.
            set => CenterOn(CurrentExtentInMeters.GetCenterPoint().ToPoint(), value);
        }

        /// <summary>
        /// Extent and scale changes take effect at once (no animated transition), so none is ever pending.
        /// </summary>
        public bool IsExtentChangePending => false;

        /// <summary>
        /// The width is floored at 1 so that the divisions stay finite before layout, while
        /// ActualWidth is still 0.
        /// </summary>
        private double ScreenWidth => Math.Max(_map.ActualWidth, 1);

        private double ScreenHeight => Math.Max(_map.ActualHeight, 1);

        /// <summary>
        /// For example, scale 9600 gives 9600 * 0.0254 / 96 = 2.54 meters per pixel.
        /// </summary>
        private static double MetersPerPixel(double scale) => scale * MetersPerInch / DotsPerInch;

        /// <summary>
        /// The extent covers the image's pixel size at the current meters-per-pixel, with Y
        /// subtracted because map Y decreases downwards. At scale 9600 (2.54 m/px), a 100 x 50 px
        /// image spans 254 m by 127 m.
        /// </summary>
        public MapRectangle CreateExtentForNewImage(MapPoint upperLeftCorner, Size imagePixelSize)
        {
            var metersPerPixel = MetersPerPixel(CurrentScale);
            var upperLeft = upperLeftCorner.FromLatLongToBing();
            var lowerRight = new PointShape(upperLeft.X + imagePixelSize.Width * metersPerPixel,
                                            upperLeft.Y - imagePixelSize.Height * metersPerPixel);
            return new MapRectangle(upperLeft.FromBingToLatLong(), lowerRight.FromBingToLatLong());
        }

        public ScreenPointF WorldPointToScreenPoint(RectangleShape currentExtentInMeters, PointShape worldPoint)
        {
            // For example, an extent 2540 m wide starting at X = 0 on a 1000 px map puts world X =
            // 1270 at screen x = 500. Y is measured down from the top edge, which is why the
            // subtraction is reversed.
            var x = (worldPoint.X - currentExtentInMeters.UpperLeftPoint.X) / currentExtentInMeters.Width * ScreenWidth;
            var y = (currentExtentInMeters.UpperLeftPoint.Y - worldPoint.Y) / currentExtentInMeters.Height * ScreenHeight;
            return new ScreenPointF((float)x, (float)y);
        }

        public Point WorldGisPointToScreenPoint(RectangleShape currentExtentInMeters, MapPoint worldPoint)
        {
            return WorldPointToScreenPoint(currentExtentInMeters, worldPoint.FromLatLongToBing()).ToPoint();
        }

        public float GetScreenDistanceBetweenTwoWorldPoints(RectangleShape currentExtentInMeters, PointShape point1, PointShape point2)
        {
            // Both points are mapped with the same extent, so the result is their distance in
            // screen pixels.
            var screenPoint1 = WorldPointToScreenPoint(currentExtentInMeters, point1).ToPoint();
            var screenPoint2 = WorldPointToScreenPoint(currentExtentInMeters, point2).ToPoint();
            return (float)(screenPoint2 - screenPoint1).Length;
        }

        public PointShape ToWorldCoordinateInMeters(Point screenPoint)
        {
            // This is the inverse of WorldPointToScreenPoint, using the map's current extent.
            var extent = CurrentExtentInMeters;
            return new PointShape(extent.UpperLeftPoint.X + screenPoint.X / ScreenWidth * extent.Width,
                                  extent.UpperLeftPoint.Y - screenPoint.Y / ScreenHeight * extent.Height);
        }

        public MapPoint ToWorldCoordinate(Point screenPoint)
        {
            return ToWorldCoordinateInMeters(screenPoint).FromBingToLatLong();
        }

        public MapRectangle ScreenRectToGisRectangle(Rect screenRect)
        {
            // The screen rectangle's TopLeft becomes the upper-left map corner and its BottomRight
            // the lower-right.
            return new MapRectangle(ToWorldCoordinate(screenRect.TopLeft), ToWorldCoordinate(screenRect.BottomRight));
        }

        public Rect MapRectangleToScreenRect(RectangleShape currentExtentInMeters, MapRectangle gisRectangle)
        {
            var meters = gisRectangle.ToRectangleShapeMeters();
            return new Rect(WorldPointToScreenPoint(currentExtentInMeters, meters.UpperLeftPoint).ToPoint(),
                            WorldPointToScreenPoint(currentExtentInMeters, meters.LowerRightPoint).ToPoint());
        }

        /// <summary>
        /// Where the map's whole world (its maximum extent) lies on the screen.
        /// </summary>
        public Rect MapRectangleToScreenRect(RectangleShape currentExtentInMeters)
        {
            var world = MaxExtentInMeters;
            return new Rect(WorldPointToScreenPoint(currentExtentInMeters, world.UpperLeftPoint).ToPoint(),
                            WorldPointToScreenPoint(currentExtentInMeters, world.LowerRightPoint).ToPoint());
        }

        public List<Point> MapPolygonToScreenPoints(RectangleShape currentExtentInMeters, MapPolygon mapPolygon)
        {
            // A polygon with no outer ring gives an empty list. Each vertex is rebuilt as a
            // MapPoint from longitude then latitude before conversion.
            return (mapPolygon.OuterRing ?? new MapPoint2D[0])
                .Select(point => WorldGisPointToScreenPoint(currentExtentInMeters, new MapPoint(point.Longitude, point.Latitude)))
                .ToList();
        }

        public List<Point> MapPolygonToScreenPoints(MapPolygon mapPolygon, RectangleShape extent)
        {
            // This overload only swaps the argument order.
            return MapPolygonToScreenPoints(extent, mapPolygon);
        }

        public Task ZoomInOnPointAsync(RectangleShape currentExtentInMeters, Point screenPoint)
        {
            return ZoomOnPointAsync(currentExtentInMeters, screenPoint, NextScaleIn(CurrentScale));
        }

        public Task ZoomOutOnPointAsync(RectangleShape currentExtentInMeters, Point screenPoint)
        {
            return ZoomOnPointAsync(currentExtentInMeters, screenPoint, NextScaleOut(CurrentScale));
        }

        public Task ZoomInOnPointAsync(PointShape pointShape, int multiplier)
        {
            var scale = CurrentScale;
            // A multiplier below 1 still zooms one level. Once the limit level is reached, further
            // steps stay on it.
            for (var step = 0; step < Math.Max(multiplier, 1); step++)
            {
                scale = NextScaleIn(scale);
            }
            var extent = CurrentExtentInMeters;
            // The target world point is first located on screen under the current extent, so
            // ZoomOnPointAsync keeps it at that pixel.
            return ZoomOnPointAsync(extent, WorldPointToScreenPoint(extent, pointShape).ToPoint(), scale);
        }

        public Task ZoomOutOnPointAsync(PointShape worldPoint, int multiplier)
        {
            var scale = CurrentScale;
            for (var step = 0; step < Math.Max(multiplier, 1); step++)
            {
                scale = NextScaleOut(scale);
            }
            var extent = CurrentExtentInMeters;
            return ZoomOnPointAsync(extent, WorldPointToScreenPoint(extent, worldPoint).ToPoint(), scale);
        }

        /// <summary>
        /// The map shows the scale with the world point under the screen point kept where it is.
        /// </summary>
        private Task ZoomOnPointAsync(RectangleShape currentExtentInMeters, Point screenPoint, double scale)
        {
            // This finds the world point now under the pixel. The new upper-left corner is then
            // placed so that the same point stays under that pixel at the new meters-per-pixel.
            // For example, screen x 500 at 1 m/px puts the left edge 500 m west of the point.
            var worldPoint = new PointShape(
                currentExtentInMeters.UpperLeftPoint.X + screenPoint.X / ScreenWidth * currentExtentInMeters.Width,
                currentExtentInMeters.UpperLeftPoint.Y - screenPoint.Y / ScreenHeight * currentExtentInMeters.Height);
            var metersPerPixel = MetersPerPixel(scale);
            var upperLeftX = worldPoint.X - screenPoint.X * metersPerPixel;
            var upperLeftY = worldPoint.Y + screenPoint.Y * metersPerPixel;
            SetExtent(new RectangleShape(upperLeftX, upperLeftY,
                                         upperLeftX + ScreenWidth * metersPerPixel, upperLeftY - ScreenHeight * metersPerPixel), scale);
            // The extent is already set synchronously; the returned task only covers the map's
            // redraw.
            return RequestRefreshAsync();
        }

        /// <summary>
        /// The largest zoom level scale below the given one (the most zoomed-in one when there is none).
        /// </summary>
        private double NextScaleIn(double scale)
        {
            // The 0.1% margin treats a scale within rounding of a level as that level. For
            // example, scale 9600.5 does not count 9600 as smaller (9600 is not below 9590.9), so
            // zooming in moves past it to the next level.
            var smaller = _scales.Where(s => s < scale * 0.999).ToList();
            return smaller.Any() ? smaller.Max() : _scales.Min();
        }

        /// <summary>
        /// The smallest zoom level scale above the given one (the most zoomed-out one when there is none).
        /// </summary>
        private double NextScaleOut(double scale)
        {
            // The same 0.1% margin keeps a scale just below a level from stepping out to that same
            // level.
            var larger = _scales.Where(s => s > scale * 1.001).ToList();
            return larger.Any() ? larger.Min() : _scales.Max();
        }

        /// <summary>
        /// The map centres on the rectangle at the zoom level that shows all of it (and a tenth more each way with the
        /// buffer).
        /// </summary>
        public void ZoomToMapRect(MapRectangle mapRect, bool addBuffer = true)
        {
            var meters = mapRect.ToRectangleShapeMeters();
            if (addBuffer)
            {
                meters.ScaleUp(20);
            }
            // This is the scale at which the rectangle's wider fitting dimension fills the screen,
            // followed by the smallest level at or above it. For example, 5080 m across 1000 px is
            // 5.08 m/px, which is 19200, so among levels 9600, 19200 and 38400 the method picks
            // 19200.
            var scaleToFit = Math.Max(meters.Width / ScreenWidth, meters.Height / ScreenHeight) / MetersPerInch * DotsPerInch;
            var larger = _scales.Where(s => s >= scaleToFit).ToList();
            var scale = larger.Any() ? larger.Min() : _scales.Max();
            CenterOn(meters.GetCenterPoint().ToPoint(), scale);
        }

        public void CenterOn(MapPoint positionInLatLong, double scale, bool useZoomTransition = false)
        {
            CenterOn(positionInLatLong.FromLatLongToBing().ToPoint(), scale, useZoomTransition);
        }

        public void CenterOn(Point positionInMeters, double scale, bool useZoomTransition = false)
        {
            // For example, a 1000 px width at scale 9600 (2.54 m/px) gives a half-width of 1270 m
            // on either side of the centre.
            var halfWidth = ScreenWidth * MetersPerPixel(scale) / 2;
            var halfHeight = ScreenHeight * MetersPerPixel(scale) / 2;
            SetExtent(new RectangleShape(positionInMeters.X - halfWidth, positionInMeters.Y + halfHeight,
                                         positionInMeters.X + halfWidth, positionInMeters.Y - halfHeight), scale);
        }

        private void SetExtent(RectangleShape extentInMeters, double scale)
        {
            // The scale is written before the extent, in the same order as the
            // CurrentExtentInMeters setter.
            _map.CurrentScale = scale;
            _map.CurrentExtent = extentInMeters;
        }

        public MapPoint GetCenter()
        {
            return CurrentExtentInMeters.GetCenterPoint().FromBingToLatLong();
        }

        public Point GetMousePositionOnMapScreen()
        {
            // The position is relative to the map control, in device-independent units, which is
            // the same space the screen conversions use.
            return Mouse.GetPosition(_map);
        }

        /// <summary>
        /// Whether the two rectangles overlap once each is widened by its percentage of its own size.
        /// </summary>
        public bool IsIntersecting(MapRectangle extentA, MapRectangle extentB, double scalePercentageA = 0, double scalePercentageB = 0)
        {
            return Widen(extentA.ToRect(), scalePercentageA).IntersectsWith(Widen(extentB.ToRect(), scalePercentageB));
        }

        private static Rect Widen(Rect rect, double percentage)
        {
            // Inflate adds the amount to each side, so percentage / 200 per side grows the whole
            // size by the percentage. For example, 100 wide at 20% becomes 120.
            rect.Inflate(rect.Width * percentage / 200, rect.Height * percentage / 200);
            return rect;
        }

        public Task RequestRefreshAsync()
        {
            return _map.RefreshAsync();
        }

        public bool IsRectangleVisibleOnScreen(MapRectangle currentExtent, MapRectangle mapRectangle, double minSizeInPixels)
        {
            return IsRectangleVisibleOnScreen(currentExtent, mapRectangle, minSizeInPixels, 0, 0);
        }

        /// <summary>
        /// Whether the rectangle (widened by its buffer) overlaps the screen (widened by its buffer) and spans at least the
        /// minimum number of pixels one way.
        /// </summary>
        public bool IsRectangleVisibleOnScreen(MapRectangle currentExtent, MapRectangle mapRectangle, double minSizeOnPixels,
                                               double bufferAroundScreenInPercentage, double bufferAroundMapRectangleInPercentage)
        {
            var screenRect = MapRectangleToScreenRect(currentExtent.ToRectangleShapeMeters(), mapRectangle);
            var visible = Widen(GetMapScreenRect(), bufferAroundScreenInPercentage)
                .IntersectsWith(Widen(screenRect, bufferAroundMapRectangleInPercentage));
            // The rectangle built from two points is normalised, so its width and height are
            // non-negative. The larger of the two must reach the minimum pixel size.
            return visible && Math.Max(screenRect.Width, screenRect.Height) >= minSizeOnPixels;
        }

        public Rect GetMapScreenRect()
        {
            return new Rect(0, 0, ScreenWidth, ScreenHeight);
        }

        /// <summary>
        /// The (fractional) tile that holds a WGS84 position at a zoom level of the web map tiles.
        /// </summary>
        public Point WorldToTilePos(double lon, double lat, int zoom)
        {
            // At zoom 0 the world is one tile. Longitude -180 maps to x = 0, and latitude 0 maps
            // to y = tiles / 2, because log(tan 0 + 1 / cos 0) = log 1 = 0.
            var tiles = Math.Pow(2, zoom);
            var latitudeInRadians = lat * Math.PI / 180;
            return new Point((lon + 180.0) / 360.0 * tiles,
                             (1.0 - Math.Log(Math.Tan(latitudeInRadians) + 1.0 / Math.Cos(latitudeInRadians)) / Math.PI) / 2.0 * tiles);
        }

        public bool IsCurrentCenterEqualTo(MapPoint center, int precision = 8)
        {
            var current = GetCenter();
            // Both centres are rounded, by default to 8 decimal places, so that conversion noise
            // does not make equal centres differ.
            return Math.Round(current.Latitude, precision) == Math.Round(center.Latitude, precision)
                   && Math.Round(current.Longitude, precision) == Math.Round(center.Longitude, precision);
        }

        public bool IsCurrentScaleEqualTo(double scale, int precision = 0)
        {
            // With the default precision of 0, scales compare as whole numbers.
            return Math.Round(CurrentScale, precision) == Math.Round(scale, precision);
        }

        public double NearestPossibleZoomLevelScale(double scale)
        {
            // On a tie, the level that comes first in the list wins.
            return _scales.OrderBy(s => Math.Abs(s - scale)).First();
        }

        public Task SetZoomLevelSetAsync<TypeZoomLevel>() where TypeZoomLevel : ZoomLevelSet, new()
        {
            // Only the level list is replaced. The map's current scale is left as it is until the
            // next zoom picks a level from the new list.
            _scales = ZoomLevels.GetZoomLevels<TypeZoomLevel>();
            return Task.CompletedTask;
        }

        private void Map_CurrentExtentChanged(object sender, CurrentExtentChangedMapViewEventArgs e)
        {
            // The map's arguments are passed on unchanged, with the manager as the sender.
            CurrentExtentChanged?.Invoke(this, e);
        }

        private void Map_CurrentScaleChanged(object sender, CurrentScaleChangedMapViewEventArgs e)
        {
            CurrentScaleChanged?.Invoke(this, e);
        }

        public void Dispose()
        {
            _map.CurrentExtentChanged -= Map_CurrentExtentChanged;
            _map.CurrentScaleChanged -= Map_CurrentScaleChanged;
        }
    }
}
