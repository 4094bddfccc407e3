/*
 * Wraps a WPF Geometry given in grid coordinates at a zoom level. It can report the geometry's
 * bounds as an extent, rescale the geometry to another level, coarsen it one level at a time until
 * its bounds are small enough, and test whether a map point falls inside it at its own level.
 */
using System.Windows;
using System.Windows.Media;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;


namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid
{
    public class IndexGridGeometry
    {
        public IndexGridGeometry(Geometry geometry, int level)
        {
            Geometry = geometry;
            this.Level = level;
        }

        public Geometry Geometry { get; }

        public int Level { get; }

        public IndexGridExtent GetBounds()
        {
            Rect rect = Geometry.Bounds;
            return new IndexGridExtent
            {
                Level = Level,
                UpperLeftCellPoint = rect.TopLeft,
                LowerRightCellPoint = rect.BottomRight
            };
        }

        internal IndexGridGeometry ConvertToLevel(int level)
        {
            // The scale is 2 raised to (level − Level). For example, going from level 4 to 6 gives
            // 4, and going to 2 gives 0.25.
            var diff = 1.0;
            if ((level) > this.Level)
            {
                for (var i = level; i > this.Level; i--)
                {
                    diff *= 2;
                }
            }
            else if ((level) < this.Level)
            {
                for (var i = level; i < this.Level; i++)
                {
                    diff /= 2;
                }
            }
            ScaleTransform transform = new ScaleTransform(diff, diff);
            // Combining with an empty geometry in Union mode produces a new geometry with the
            // transform applied, leaving the original untouched.
            var newGeometry = Geometry.Combine(Geometry.Empty, Geometry, GeometryCombineMode.Union, transform);
            return new IndexGridGeometry(newGeometry, level);
        }

        public IndexGridGeometry ConvertToLevelWithMaxGeometryDiameter(double maxDiameterOfBounds, int minLevel)
        {
            IndexGridGeometry gridGeometry = this;
            // Each pass decrements i and then converts one level down, halving the geometry. It
            // stops at minLevel or once the diagonal fits. For example, at level 10 with diagonal
            // 40 and a maximum of 15, it moves to 9 (diagonal 20) and then to 8 (diagonal 10),
            // where it stops.
            for (int i = gridGeometry.Level; i > minLevel && gridGeometry.GetDiameterOfBounds() > maxDiameterOfBounds; i--, gridGeometry = gridGeometry.ConvertToLevel(i))
            {
            }

            return gridGeometry;
        }

        public double GetDiameterOfBounds()
        {
            var bounds = GetBounds();
            // The diagonal length of the bounding box, in grid units at this level.
            return (bounds.LowerRightCellPoint - bounds.UpperLeftCellPoint).Length;
        }

        public bool IsWithin(MapPoint mapPoint)
        {
            // The map point is first converted into grid coordinates at this geometry's level, so
            // it is compared in the same units as the geometry.
            Point point = IndexUtility.MapPointToIndexGridPosition(mapPoint, this.Level);
            return point.IsWithin(Geometry);
        }
    }
}
