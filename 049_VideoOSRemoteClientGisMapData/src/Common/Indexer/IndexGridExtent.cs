/*
 * Describes a block of grid cells at one zoom level by its upper-left and lower-right cell
 * coordinates. Moving it to another level rescales both corners: they double for each step toward
 * a larger level number and halve for each step toward a smaller one.
 */
namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    using System.Windows;

    public class IndexGridExtent
    {
        public int Level { get; set; }

        public Point UpperLeftCellPoint { get; set; }

        public Point LowerRightCellPoint { get; set; }

        internal IndexGridExtent ConvertToNewLevel(int newLevel)
        {
            var upperLeft = this.UpperLeftCellPoint;
            var lowerRight = this.LowerRightCellPoint;
            if (newLevel > this.Level)
            {
                // move up
                for (var i = newLevel; i > this.Level; i--)
                {
                    // Example: corner (5,2) at level 3 moved to level 5 doubles twice to (20,8).
                    upperLeft = new Point(upperLeft.X * 2, upperLeft.Y * 2);
                    lowerRight = new Point(lowerRight.X * 2, lowerRight.Y * 2);
                }
            }
            else if (newLevel < this.Level)
            {
                // move down
                for (var i = newLevel; i < this.Level; i++)
                {
                    // Point holds doubles, so halving keeps fractions: 5 becomes 2.5, unlike the
                    // integer division in IndexCell.
                    upperLeft = new Point(upperLeft.X / 2, upperLeft.Y / 2);
                    lowerRight = new Point(lowerRight.X / 2, lowerRight.Y / 2);
                }
            }

            return new IndexGridExtent()
            {
                Level = newLevel,
                UpperLeftCellPoint = upperLeft,
                LowerRightCellPoint = lowerRight,
            };
        }
    }
}
