/*
 * Converts between longitude/latitude and a square index grid in which level L has 2^L cells on
 * each axis, using the Web Mercator tile formulas with rows growing southward. Levels holds one
 * map scale per level, and each scale is about half the one before it. FindLevel picks a level for
 * a scale, and GetIndexExtent combines it with an optional offset and projects a rectangle's
 * corners onto that level's grid. GetIndexCell and GetIndexCells place a point in one cell, or in
 * one cell per level. The WPF geometry helpers build polygons and then enumerate or test the unit
 * cells those polygons cover.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using VideoOS.EventServer.GisMap.Extensions;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    public static class IndexUtility
    {
        private const double _PiDiv180 = Math.PI/180;

        /// <summary>
        /// The index in this list is the level number, from 0 to 24. A level outside that range
        /// makes Levels[x] throw ArgumentOutOfRangeException.
        /// </summary>
        public static readonly ReadOnlyCollection<double> Levels = new ReadOnlyCollection<double>(new double[]
                                                                                    {
                                                                                      591657550.5, //World
                                                                                      295828775.3,
                                                                                      147914387.6,
                                                                                      73957193.82,
                                                                                      36978596.91,
                                                                                      18489298.45,
                                                                                      9244649.227,
                                                                                      4622324.614,
                                                                                      2311162.307,
                                                                                      1155581.153,
                                                                                      577790.5767,
                                                                                      288895.2884,
                                                                                      144447.6442,
                                                                                      72223.82209,
                                                                                      36111.91104,
                                                                                      18055.95552,
                                                                                      9027.977761,
                                                                                      4513.98888,
                                                                                      2256.99444,
                                                                                      1128.49722,
                                                                                      564.24861,
                                                                                      282.124305,
                                                                                      141.0621525,
                                                                                      70.53107625,
                                                                                      35.265538125
                                                                                      }.ToList()
                                                                                    );

        public static Dictionary<int, double> GetLevels(int minLevel, int maxLevel)
        {
            // The result has one entry per level from minLevel to maxLevel inclusive, e.g. (3, 5)
            // gives keys 3, 4 and 5. When maxLevel is minLevel - 1 the dictionary is empty. When
            // maxLevel is lower still, the count is negative and Enumerable.Range throws.
            return Enumerable.Range(minLevel, maxLevel-minLevel+1)
                .ToDictionary(x=>x, x=> Levels[x]);
        }

        /// <summary>
        /// Returns the lowest-numbered level in the range whose scale is at or below mapScale.
        /// Because scales shrink as levels grow, this is the coarsest level that is at least as
        /// detailed as the map. Example: mapScale 100000 over 0..24 gives 13, whose scale is
        /// 72223.82, since level 12 at 144447.64 is still above it.
        /// </summary>
        internal static int FindLevel(double mapScale, int minLevel, int maxLevel)
        {
            int foundLevel;

            Dictionary<int, double> levelsMap = GetLevels(minLevel,maxLevel);

            IOrderedEnumerable<KeyValuePair<int, double>> smallerOrEqualThanCurrentLevel = levelsMap
                                                                                            .Where(
                                                                                                keyValueLevel =>
                                                                                                keyValueLevel.Value <= mapScale)
                                                                                            .OrderBy(
                                                                                                kvl => kvl.Key);

            // When mapScale is smaller than every scale in the range (e.g. 10), no level qualifies
            // and the most detailed level is used instead.
            if (smallerOrEqualThanCurrentLevel.Any())
            {
                foundLevel = smallerOrEqualThanCurrentLevel.First().Key;
            }
            else
            {
                // This is maxLevel. An empty range makes Max throw InvalidOperationException.
                foundLevel = levelsMap.Max(lowerLevel => lowerLevel.Key);
            }

            return foundLevel;
        }

        public static Point MapPointToIndexGridPosition(MapPoint point, int zoomLevel)
        {
            return CoordinatesToIndexGridPosition(point.Longitude, point.Latitude, zoomLevel);
        }

        /// <summary>
        /// Returns fractional grid coordinates: X is the column and Y is the row, with Y growing
        /// toward the south. Example: longitude 0, latitude 0, level 1 gives X = 180/360*2 = 1 and
        /// Y = (1 - ln(0 + 1)/π)/2*2 = 1, the grid's center. 1 &lt;&lt; level is a positive power
        /// of two only for level 0 to 30.
        /// </summary>
        public static Point CoordinatesToIndexGridPosition(double longitude, double latitude, int level)
        {
            return new Point
            {
                X = (longitude + 180.0) / 360.0 * (1 << level),
                Y = (1.0 - Math.Log(Math.Tan(latitude * _PiDiv180) + 1 / Math.Cos(latitude * _PiDiv180)) / Math.PI) / 2.0 * (1 << level)
            };
        }

        /// <summary>
        /// This is the inverse of CoordinatesToIndexGridPosition, and it accepts fractional tile
        /// coordinates. The returned Point carries longitude in X and latitude in Y. Example: tile
        /// (1, 1) at zoom 1 gives n = π - 2π/2 = 0, so latitude is atan(sinh 0) = 0 and longitude
        /// is 1/2*360 - 180 = 0.
        /// </summary>
        public static Point TileToWorldPosition(double tileX, double tileY, int zoom)
        {
            double n = Math.PI - ((2.0 * Math.PI * tileY) / Math.Pow(2.0, zoom));

            return new Point
            {
                X = tileX / Math.Pow(2.0, zoom) * 360.0 - 180,
                Y = 180.0 / Math.PI * Math.Atan(Math.Sinh(n))
            };
        }

        public static MapRectangle IndexCellToMapRectangle(IndexCell indexCell)
        {
            if (indexCell == null)
            {
                throw new ArgumentException("indexCell cannot be null");
            }

            // Rows grow southward, so (Column, Row) is the cell's north-west corner. (Column+1,
            // Row+1) is its south-east corner.
            Point upperLeftPoint = TileToWorldPosition(indexCell.Column, indexCell.Row, indexCell.Level);
            Point lowerRightPoint = TileToWorldPosition(indexCell.Column+1, indexCell.Row+ 1, indexCell.Level);

            return new MapRectangle(new MapPoint(upperLeftPoint), new MapPoint(lowerRightPoint));
        }

        /// <summary>
        /// The cast truncates toward zero, which equals floor for positions inside the grid.
        /// Example: longitude 10 at level 2 gives X = 190/360*4 ≈ 2.11, so column 2.
        /// </summary>
        public static IndexCell GetIndexCell(MapPoint mapPoint, int level)
        {
            Point indexGridPosition = CoordinatesToIndexGridPosition(mapPoint.Longitude, mapPoint.Latitude, level);

            return new IndexCell
            {
                Level = level,
                Column = (int) indexGridPosition.X,
                Row = (int) indexGridPosition.Y
            };
        }

        /// <summary>
        /// The list is ordered from maxLevel down to minLevel and holds maxLevel - minLevel + 1
        /// cells. It holds a single cell when minLevel &gt;= maxLevel. Only the first cell is
        /// projected from coordinates; each later one is derived from the previous cell.
        /// </summary>
        public static Collection<IndexCell> GetIndexCells(MapPoint mapPoint, int minLevel, int maxLevel)
        {
            var cells = new Collection<IndexCell>();

            int level = maxLevel;
            var cell = GetIndexCell(mapPoint, level);
            cells.Add(cell);

            while (level > minLevel)
            {
                level--;
                cell = cell.ConvertToUpperLevel(level);
                cells.Add(cell);
            }

            return cells;
        }

        /// <summary>
        /// points is enumerated several times (Any, First, Skip), so a lazy sequence is evaluated
        /// once per pass.
        /// </summary>
        public static StreamGeometry CreateGeometry(IEnumerable<Point> points)
        {
            points.ValidateNotNull(nameof(points));

            if (!points.Any())
            {
                throw new ArgumentException("Empty points collection.", nameof(points));
            }

            var polygon = new StreamGeometry();
            // The geometry's content is committed only when the context is disposed, so the
            // polygon must not be used before this using block ends.
            using (var c = polygon.Open())
            {
                // isClosed is true, so the last point is joined back to the first and callers need
                // not repeat the start point. isFilled is true, which is what lets FillContains
                // test the interior.
                c.BeginFigure(points.First(), true, true);
                foreach (var point in points.Skip(1))
                {
                    c.LineTo(point, true, true);
                }
            }

            return polygon;
        }

        /// <summary>
        /// Extension method on Point. A point lying within 0.000001 units of the outline's edge
        /// counts as inside.
        /// </summary>
        public static bool IsWithin(this Point point, Geometry outline)
        {
            outline.ValidateNotNull(nameof(outline));
            return outline.FillContains(point, 0.000001, ToleranceType.Absolute);
        }

        internal static IndexGridExtent GetIndexExtent(MapRectangle extent, double mapScale, int minLevel, int maxLevel, int offsetLevel)
        {
            int level = FindLevel(mapScale, minLevel, maxLevel);
            // A zero offset skips the range check in ApplyLevelOffset entirely.
            level = offsetLevel == 0 ? level : ApplyLevelOffset(minLevel,maxLevel,level,offsetLevel);

            // The corners are kept as fractional grid positions and are not truncated to cell
            // numbers.
            var upperLeft = MapPointToIndexGridPosition(extent.UpperLeft, level);
            var lowerRight = MapPointToIndexGridPosition(extent.LowerRight, level);
            return new IndexGridExtent
            {
                Level = level,
                UpperLeftCellPoint = upperLeft,
                LowerRightCellPoint = lowerRight
            };
        }

        /// <summary>
        /// Moves the offset one step toward zero until level + offset lies within
        /// minLevel..maxLevel, which clamps the shifted level to the range. Example: range 10..15,
        /// level 14, offset +3 tries 17, then 16, then returns 15. With offset 0, the loop stops
        /// and returns level unchanged.
        /// </summary>
        private static int ApplyLevelOffset(int minLevel, int maxLevel, int level, int offset)
        {
            var levelsMap = GetLevels(minLevel,maxLevel);
            while (!levelsMap.ContainsKey(level + offset))
            {
                if (offset < 0)
                {
                    offset++;
                }
                else if(offset > 0)
                {
                    offset--;
                }
                else
                {
                    break;
                }
            }

            return level + offset;
        }

        /// <summary>
        /// This is an iterator, so nothing runs and indexGeometry is not read until the result is
        /// enumerated. The bounds are truncated to whole cells, and every unit cell from min to max
        /// inclusive on both axes is tested. The bool is true only when the polygon fully contains
        /// the cell; partial overlaps yield false, and disjoint cells are skipped.
        /// </summary>
        public static IEnumerable<KeyValuePair<GridCell,bool>> GetGridCellsIntersectingWith(IndexGridGeometry indexGeometry)
        {
            var polygonInIndexCoordinates = indexGeometry.Geometry;
            var minX = (int) polygonInIndexCoordinates.Bounds.Left;
            var maxX = (int) polygonInIndexCoordinates.Bounds.Right;
            var minY = (int) polygonInIndexCoordinates.Bounds.Top;
            var maxY = (int) polygonInIndexCoordinates.Bounds.Bottom;

            for (var x = minX; x <= maxX; x++)
            {
                for (var y = minY; y <= maxY; y++)
                {
                    var gridRect = new Rect(x,y,1,1);
                    var intersectionDetail = polygonInIndexCoordinates.FillContainsWithDetail(new RectangleGeometry(gridRect));
                    if (intersectionDetail != IntersectionDetail.Empty)
                    {
                        yield return new KeyValuePair<GridCell, bool>(new GridCell(x, y), intersectionDetail == IntersectionDetail.FullyContains);
                    }
                }
            }
        }
        
    }
}
