/*
 * Converts between longitude/latitude and a per-level Mercator index grid, picks a grid level from
 * a map scale, and builds WPF and SQL Server spatial shapes from point lists. Scale-based level
 * selection (FindLevel, then ApplyLevelOffset) feeds GetIndexExtent, which projects a map
 * rectangle's corners onto that level's grid. Point lookups produce IndexCell values at one level,
 * or a chain from maxLevel down to minLevel. GetGridCellsIntersectingWith walks the unit cells
 * under an index-space geometry. Geography outlines are built in SRID 4326 with latitude before
 * longitude, and IsWithin tests points against them.
 */
using Microsoft.SqlServer.Types;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VideoOS.Shared;
using VideoOS.Shared.Gis;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public static class IndexUtil
    {
        //Definition of zoom level from ThinkGeo: link: https://www.thinkgeo.com/map-tutorials-how-to-develop-and-optimize-maps-in-c-section2
        internal static readonly Dictionary<int, double> AllZoomLevels = new Dictionary<int, double>()
        {
            { 0,  5.916575505e+8 },
            { 1,  2.958287753e+8 },
            { 2,  1.479143876e+8 },
            { 3,  7.395719382e+7 },
            { 4,  3.697859691e+7 },
            { 5,  1.848929845e+7 },
            { 6,  9.244649227e+6 },
            { 7,  4.622324614e+6 },
            { 8,  2.311162307e+6 },
            { 9,  1.155581153e+6 },
            { 10, 577790.5767 },
            { 11, 288895.2884 },
            { 12, 144447.6442 },
            { 13, 72223.82209 },
            { 14, 36111.91104 },
            { 15, 18055.95552 },
            { 16, 9027.977761 },
            { 17, 4513.98888 },
            { 18, 2256.99444 },
            { 19, 1128.49722 },
            { 20, 564.24861 },
            { 21, 282.124305 },
            { 22, 141.0621525 },
            { 23, 70.53107625 },
            { 24, 35.265538125 }
        };

        /// <summary>
        /// Returns a new dictionary holding only the keys in the inclusive range, e.g. GetLevels(3,
        /// 5) gives keys 3, 4 and 5; min above max, or a range outside 0 to 24, yields an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<int, double> GetLevels(int minLevel, int maxLevel)
        {
            var sliceLevels = AllZoomLevels
                              .Where(s => s.Key >= minLevel && s.Key <= maxLevel)
                              .ToDictionary(dict => dict.Key, dict => dict.Value);

            return sliceLevels;
        }

        private const double _PiDiv180 = Math.PI / 180;

        /// <summary>
        /// Scale values shrink as the key grows, so the lowest key whose value is at or below
        /// mapScale is the coarsest level fine enough for it. Example mapScale 100000 over 0..20:
        /// level 12 (144447.6442) is too big and level 13 (72223.82209) qualifies, so 13 is
        /// returned. When mapScale is below every value in range, the range's highest key is
        /// returned; an empty range makes Max throw InvalidOperationException.
        /// </summary>
        internal static int FindLevel(double mapScale, int minLevel, int maxLevel)
        {
            int maxIndex;
            var sliceLevels = GetLevels(minLevel, maxLevel);

            var relevantLevels = sliceLevels
                .Where(keyValueLevel => keyValueLevel.Value <= mapScale)
                .OrderBy(kvl => kvl.Key);

            if (relevantLevels.Any())
            {
                maxIndex = relevantLevels.First().Key;
            }
            else
            {
                maxIndex = sliceLevels.Max(lowerLevel => lowerLevel.Key); 
            }

            return maxIndex;
        }

        private const int OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326 = 4326;

        public static Point GisPointToIndexGridPosition(GisPoint gisPoint, int zoomlevel)
        {
            return LatLongToIndexGridPosition(gisPoint.Longitude, gisPoint.Latitude, zoomlevel);
        }

        /// <summary>
        /// X grows linearly from 0 at longitude -180 to 2^level at +180, and Y applies the Mercator
        /// stretch with 0 at the top edge. Example at level 1, lon 0, lat 0: X = 180/360*2 = 1 and
        /// Y = (1 - ln(tan 0 + 1/cos 0)/pi)/2*2 = 1. Results are fractional, so callers truncate
        /// them to get cell indices; 1 &lt;&lt; level is an int shift, so level must stay below 31.
        /// </summary>
        internal static Point LatLongToIndexGridPosition(double lon, double lat, int level)
        {
            var newPoint = new Point
            {
                X = (lon + 180) / 360 * (1 << level),
                Y = (1 - Math.Log(Math.Tan(lat * _PiDiv180) + 1 / Math.Cos(lat * _PiDiv180)) / Math.PI) / 2 * (1 << level)
            };
            return newPoint;
        }

        /// <summary>
        /// Inverse of LatLongToIndexGridPosition: returns longitude in X and latitude in Y for a
        /// grid position, which may be fractional, and the constant converts the arc tangent's
        /// radians to degrees. Example tile (1, 1) at zoom 1: n = pi - 2pi*1/2 = 0, X = 0.5*360 -
        /// 180 = 0, and Y = atan(sinh 0) = 0.
        /// </summary>
        public static Point TileToWorldPos(double tile_x, double tile_y, int zoom)
        {
            var returnPoint = new Point();

            var n = Math.PI - 2.0 * Math.PI * tile_y / Math.Pow(2.0, zoom);
            returnPoint.X = tile_x / Math.Pow(2.0, zoom) * 360.0 - 180.0;
            returnPoint.Y =  57.295779513082323 * Math.Atan(Math.Sinh(n));
            return returnPoint;
        }

        public static MapRectangle IndexCellToMapRectangle(IndexCell indexCell)
        {
            var upperLeft = TileToWorldPos(indexCell.Column, indexCell.Row, indexCell.Level);
            // The grid point (Column + 1, Row + 1) is the same cell's opposite corner, because row
            // numbers grow downward in the grid.
            var lowerRigth = TileToWorldPos(indexCell.Column+1, indexCell.Row +1, indexCell.Level);

            var indexCellRect = new MapRectangle(new MapPoint(upperLeft), new MapPoint(lowerRigth));
            return indexCellRect;
        }

        public static IndexCell GetIndexCell(MapPoint mapPoint, int level)
        {
            var indexGridPosition = LatLongToIndexGridPosition(mapPoint.Longitude, mapPoint.Latitude, level);
            // The cast truncates toward zero, which matches floor because in-range grid positions
            // are non-negative; e.g. position (1.7, 0.4) becomes cell (1, 0).
            return new IndexCell(new GridCell((int)indexGridPosition.X, (int)indexGridPosition.Y), level);
        }

        public static List<IndexCell> GetIndexCells(MapPoint mapPoint, int minLevel, int maxLevel)
        {
            var retval = new List<IndexCell>();
            // Starts at the finest level and derives each coarser cell from the previous one
            // instead of reprojecting. The list is ordered from maxLevel down to minLevel and has
            // maxLevel - minLevel + 1 entries; when maxLevel is not above minLevel, only the
            // maxLevel cell is returned.
            var lvl = maxLevel;

            var lowerLevelCell = GetIndexCell(mapPoint, lvl);
            retval.Add(lowerLevelCell);
            while (lvl > minLevel)
            {
                lvl--;
                lowerLevelCell = lowerLevelCell.ConvertToUpperLevel(lvl);
                retval.Add(lowerLevelCell);
            }

            return retval;
        }

        /// <summary>
        /// From a map rectangle, calculate which grid cells are the outer left and right.
        /// </summary>
        internal static IndexGridExtent GetIndexExtent(MapRectangle extent, double mapScale, int minLevel, int maxLevel)
        {
           var level = FindLevel(mapScale, minLevel, maxLevel);
           // The offset can move the level away from the scale-based one. Both corners are then
           // projected on that same final level, so the extent's corner points share one grid.
           level = ApplyLevelOffset(minLevel, maxLevel, level);

            Point upperLeft = GisPointToIndexGridPosition(extent.UpperLeft, level);
            Point lowerRight = GisPointToIndexGridPosition(extent.LowerRight, level);
            return new IndexGridExtent()
                {
                    Level = level,
                    UpperLeftCellPoint = upperLeft,
                    LowerRightCellPoint = lowerRight
                };
        }

        public static StreamGeometry CreateGeometry(IEnumerable<Point> points, bool isFilled, bool isClosed)
        {
            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }

            if (!points.Any())
            {
                throw new ArgumentException("Empty points collection.", nameof(points));
            }

            var geometry = new StreamGeometry();
            // The figure starts at the first point and adds a stroked straight segment to each
            // later point in order. isClosed only decides whether the last point joins back to the
            // first. points is enumerated several times, so a lazily generated sequence is re-run
            // each time.
            using (var ctx = geometry.Open())
            {
                ctx.BeginFigure(points.First(), isFilled, isClosed);
                foreach (var p in points.Skip(1))
                {
                    ctx.LineTo(p, true, true);
                }
            }
            return geometry;
        }

        public static SqlGeography CreateGeography(IEnumerable<Point> points)
        {
            points.NullCheck();
            if (!points.Any())
            {
                throw new ArgumentException("Empty points collection.", nameof(points));
            }

            var geographyBulder = new SqlGeographyBuilder();
            geographyBulder.SetSrid(OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326);
            geographyBulder.BeginGeography(OpenGisGeographyType.Polygon);
            // SqlGeographyBuilder takes latitude first, so each Point's Y is used as latitude and
            // X as longitude.
            geographyBulder.BeginFigure(points.First().Y, points.First().X);
            foreach (var p in points.Skip(1))
            {
                geographyBulder.AddLine(p.Y, p.X);
            }

            // Lets ensure a closed polygon
            if (points.First() != points.Last())
            {
                geographyBulder.AddLine(points.First().Y, points.First().X);
            }

            geographyBulder.EndFigure();
            geographyBulder.EndGeography();

            // MakeValid can return the complement of the intended area. When IsInvalidOutline
            // flags the result, ReorientObject flips the ring orientation so the polygon covers
            // the enclosed side.
            SqlGeography potentiallInvalidOutline = geographyBulder.ConstructedGeography.MakeValid();

            return IsInvalidOutline(potentiallInvalidOutline) ? potentiallInvalidOutline.ReorientObject() : potentiallInvalidOutline;
        }

        /// <summary>
        /// From http://blogs.msdn.com/b/spatial/archive/2007/09/07/creating-a-point-outside-a-curved-polygon-geography-instance.aspx
        /// "Geometry instances that are generated by convex hull or make valid can result in a polygon with an invalid orientation.  
        /// In other words, when wrapped over the globe the back-side of the polygon gets the correct orientation, rather than the front side.  **
        /// This can be detected using the following 3 heuristics: 1) The angle of the envelope > 90 degrees, 2) The area of the envelope > the area of the world, 3) The instance has more than 1 ring
        /// "
        /// This function should be tested thouroughly since it is a bit riscy to use in teh wild wild west of GIS and Map indexing
        /// </summary>
        /// <returns>True if the outline is invalid.</returns>
        public static SqlBoolean IsInvalidOutline(SqlGeography geography)
        {
            var b = geography.EnvelopeAngle();
            // A null ring count, or any count other than one, is treated as invalid, as is an
            // envelope angle above 90 degrees. The bool converts implicitly, so the result is
            // never SqlBoolean.Null.
            return b.Value > 90 || geography.NumRings().IsNull || geography.NumRings().Value != 1;
        }

        /// <summary>
        /// This function is used to calculate grid cell level. To avoid that too many clusters are populated on map when zoomed out, we can force a lower resolution
        /// by applying an offset. This will reduce the item count collected per level.
        /// </summary>
        private static int ApplyLevelOffset(int minLevel, int maxLevel, int level)
        {
            if (ClientApplicationConfiguration.SmartMap_Clustering_ClusterLevelOffset == 0)
            {
                // An offset of zero returns the level unchanged without building the level table.
                return level;
            }

            var validLevels = GetLevels(minLevel, maxLevel);
            int offsetToApply = ClientApplicationConfiguration.SmartMap_Clustering_ClusterLevelOffset;
            
            // Example with levels 0..20, level 19 and offset 3: keys 22 and 21 are missing, so the
            // offset shrinks to 1 and the result is 20. Negative offsets step up toward zero the
            // same way. If the offset reaches zero while level itself is outside the range, the
            // loop stops and the level is returned unchanged.
            while (!validLevels.ContainsKey(level + offsetToApply)) // if adjusted level is out of range, the offset must be reduced.
            {
                if (offsetToApply < 0)
                {
                    offsetToApply++;
                }
                else if (offsetToApply > 0)
                {
                    offsetToApply--;
                }
                else
                {
                    break;
                }
            }

            level += offsetToApply;

            return level;
        }

        public static IEnumerable<KeyValuePair<GridCell, bool>> GetGridCellsIntersectingWith(IndexGridGeometry indexGeometry)
        {
            var polygonInIndexCoordinates = indexGeometry.Geometry;
            var level = indexGeometry.Level;

            // Bounds are truncated to integers and both ends are looped over inclusively, so every
            // unit cell the bounding box reaches is tested; e.g. bounds from 2.3 to 4.0 test
            // columns 2, 3 and 4. The method is an iterator, so nothing runs until it is
            // enumerated, and each enumeration rescans.
            var minX = (int)polygonInIndexCoordinates.Bounds.Left;
            var maxX = (int)polygonInIndexCoordinates.Bounds.Right;
            var minY = (int)polygonInIndexCoordinates.Bounds.Top;
            var maxY = (int)polygonInIndexCoordinates.Bounds.Bottom;


            // Select all cells in grid that intersects with geometry
            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    var currentCell = new Rect(x, y, 1, 1);

                    // Cells the polygon's fill does not reach are skipped. The bool in each
                    // yielded pair is true only when the polygon fully contains the cell; partial
                    // overlap gives false.
                    IntersectionDetail insec = polygonInIndexCoordinates.FillContainsWithDetail(new RectangleGeometry(currentCell));
                    if (insec != IntersectionDetail.Empty)
                    {
                        yield return new KeyValuePair<GridCell, bool>(new GridCell(x, y), insec == IntersectionDetail.FullyContains);
                    }
                }
            }
        }

        public static bool IsWithin (MapPoint point, SqlGeography outline)
        {
            var geographyBulder = new SqlGeographyBuilder();
            geographyBulder.SetSrid(OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326);
            geographyBulder.BeginGeography(OpenGisGeographyType.Point);
            // The point is built in the same SRID 4326 as the outlines from CreateGeography, again
            // with latitude first, so STContains compares matching coordinate systems.
            geographyBulder.BeginFigure(point.Latitude, point.Longitude);
            geographyBulder.EndFigure();
            geographyBulder.EndGeography();

            return outline.STContains(geographyBulder.ConstructedGeography).Value;
        }
    }
}
