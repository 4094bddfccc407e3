/*
 * Describes a rectangle of grid coordinates at one level by its upper-left and lower-right points.
 * ConvertToNewLevel rescales it by a factor of two per level step: up for a higher level, down for
 * a lower one.
 */
using System.Windows;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid
{
    public class IndexGridExtent
    {
        public int Level { get; set; }

        public Point UpperLeftCellPoint { get; set; }

        public Point LowerRightCellPoint { get; set; }

        public IndexGridExtent()
        {            
        }

        internal IndexGridExtent ConvertToNewLevel(int newLevel)
        {
            // Nullable copies make the lifted multiply and divide below return Point?, and the ??
            // 0 turns that into double.
            Point? newUpperLeftCellPoint = this.UpperLeftCellPoint;
            Point? newLowerRightCellPoint = this.LowerRightCellPoint;

            if ((newLevel) > this.Level)
            {
                // Each step to a higher level doubles both corners. For example, (5,7) at level 3
                // becomes (20,28) at level 5.
                for (var i = newLevel; i > this.Level; i--)
                {
                    newUpperLeftCellPoint = new Point((newUpperLeftCellPoint?.X * 2) ?? 0,
                        (newUpperLeftCellPoint?.Y * 2) ?? 0);
                    newLowerRightCellPoint = new Point((newLowerRightCellPoint?.X * 2) ?? 0,
                        (newLowerRightCellPoint?.Y * 2) ?? 0);
                }
            }
            else if ((newLevel) < this.Level)
            {
                // Point uses double, so halving keeps fractions. For example, (5,7) at level 3
                // becomes (2.5,3.5) at level 2, unlike the integer division IndexCell uses.
                for (var i = newLevel; i < this.Level; i++)
                {
                    newUpperLeftCellPoint = new Point((newUpperLeftCellPoint?.X / 2) ?? 0,
                        (newUpperLeftCellPoint?.Y / 2) ?? 0);
                    newLowerRightCellPoint = new Point((newLowerRightCellPoint?.X / 2) ?? 0,
                        (newLowerRightCellPoint?.Y / 2) ?? 0);
                }
            }

            return new IndexGridExtent()
            {
                Level = newLevel,
                UpperLeftCellPoint = newUpperLeftCellPoint.Value,
                LowerRightCellPoint = newLowerRightCellPoint.Value
            };
        }
    }
}
