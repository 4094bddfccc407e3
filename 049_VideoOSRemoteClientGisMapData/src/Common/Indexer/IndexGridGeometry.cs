using Microsoft.SqlServer.Types;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    /// <summary>
    /// Pairs a grid-space WPF outline with its geographic outline at one grid level; the Geometry
    /// is in cell units of that level, the Geography in degrees.
    /// </summary>
    public class IndexGridGeometry
    {
        public IndexGridGeometry(Geometry geometry, SqlGeography geography, int level)
        {
            Geometry = geometry;
            Geography = geography;
            Level = level;
        }
        public Geometry     Geometry  { get; }
        public SqlGeography Geography { get; }
        public int Level { get; }

        public IndexGridExtent GetBounds()
        {
            Rect bounds = Geometry.Bounds;
            return new IndexGridExtent { Level = Level, UpperLeftCellPoint = bounds.TopLeft, LowerRightCellPoint = bounds.BottomRight };
        }

        /// <summary>
        /// Levels between each are factor two so we need to zoom on the grids if the requested level is different. Scale factor is 2 per level. Lower precision for lower number (0=> map in space). 
        /// </summary>
        internal IndexGridGeometry ConvertToLevel(int level)
        {
            // Each level doubles the grid in both axes, so going from level 5 to 7 scales by 4 and
            // from 7 to 5 by 0.25; the Geography is unchanged.
            double factor = 1.0;
            if (level > Level)
            {
                // going to more precise grid
                for (int l = level; l > Level; l--)
                {
                    factor *= 2.0;
                }
            }
            else if (level < Level) // zoom out
            {
                for (int l = level; l < Level; l++)
                {
                    factor /= 2.0;
                }
            }

            ScaleTransform scale = new ScaleTransform(factor, factor);
            // Union with an empty geometry is used only to get a transformed PathGeometry copy
            // without touching the original.
            PathGeometry zoomed = Geometry.Combine(Geometry.Empty, Geometry, GeometryCombineMode.Union, scale);
            return new IndexGridGeometry(zoomed, Geography, level);
        }

        /// <summary>
        /// Reduce precision until the diameter of the outline cover no more than the limit. 
        /// </summary>
        /// <param name="maxDiameterOfBounds">Units for diameter is map coordinates according to selected projection, currently Mercator.</param>
        public IndexGridGeometry ConvertToLevelWithMaxGeometryDiameter(double maxDiameterOfBounds)
        {
            IndexGridGeometry result = this;

            // Stops at level 4 at the lowest, so the result may still be wider than the limit.
            for (int level = result.Level; level > 3; level--) // witout this we may end up with a too "large" projection to lower resolution where "world" gets positive X and negative Y values. Which we does not want here.
            {
                // Checked before converting, so an outline already small enough comes back as this
                // same instance.
                if (result.GetDiameterOfBounds() <= maxDiameterOfBounds)
                {
                    break;
                }
                
                result = result.ConvertToLevel(level - 1);
            }
            return result;
        }

        public double GetDiameterOfBounds()
        {
           var  gridbounds = GetBounds();
           // Distance in cells between bound corners, e.g. a 3 by 4 cell box gives 5.
           Vector diagonal = gridbounds.LowerRightCellPoint - gridbounds.UpperLeftCellPoint;
           return diagonal.Length;
        }

        public bool IsWithin(MapPoint mapPoint)
        {
            return IndexUtil.IsWithin(mapPoint, Geography);
        }
    }
}
