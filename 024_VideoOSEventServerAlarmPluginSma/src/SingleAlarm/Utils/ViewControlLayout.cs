/*
 * Computes where each tile of a view goes, as rectangles in a fixed 1000 by 1000 coordinate space.
 * When a map is shown, it takes the top half and the camera tiles share the bottom half; otherwise
 * cameras fill the whole area. The column and row counts come from a table keyed by camera count.
 * Tiles are then placed left to right and top to bottom.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Point = System.Windows.Point;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Utils
{
    public static class ViewControlLayout
    {
        public static List<Rectangle> CreateLayout(bool showMap, int itemCount)
        {
            if (itemCount == 0)
                return new List<Rectangle>();
            
            // A map with nothing else gets the whole area as its single rectangle.
            if(showMap && itemCount == 1)
                return new List<Rectangle>(itemCount)
                {
                    new Rectangle
                    {
                        X = 0,
                        Y = 0,
                        Height = 1000,
                        Width = 1000,
                    }
                };

            // i counts the rectangles already produced. It becomes 1 once the map is added, so the
            // loop still ends at itemCount rectangles in total.
            var i = 0;
            int currentTotalHeight = 1000;
            int currentTotalWidth = 1000;

            var spacing = new List<Rectangle>(itemCount);

            var startPoint = new Point
            {
                X = 0,
                Y = 0
            };

            Point layout;
            // Check if user showing map
            if (showMap)
            {
                spacing.Add(new Rectangle
                {
                    X = (int)startPoint.X,
                    Y = (int)startPoint.Y,
                    Height = 500,
                    Width = 1000,
                });

                currentTotalHeight = 500;
                // The map uses one slot, so the grid is sized for itemCount - 1 cameras; with 5
                // items that is a 2 by 2 grid of 500 by 250 cells starting at Y 500.
                layout = CreateCameraLayoutDictionary()[itemCount - 1];
                i++;
                startPoint.X = 0;
                startPoint.Y = 500;
            }
            else
                layout = CreateCameraLayoutDictionary()[itemCount];

            // Integer division: 5 cameras without a map use 3 by 2, giving cells 333 wide and 500
            // high, with 1 unit left unused on the right.
            var camSize = new Rectangle
            {
                Width = currentTotalWidth / (int)layout.X,
                Height = currentTotalHeight / (int)layout.Y,
            };

            for (; i < itemCount; i++)
            {
                // Starts a new row once a cell would pass the last column. With 333-wide cells, X
                // runs 0, 333, 666, then 999 + 333 > 999 wraps.
                if (startPoint.X + (camSize.Width) > (layout.X * (camSize.Width)))
                {
                    startPoint.Y += (camSize.Height);
                    startPoint.X = 0;
                }

                var v = new Rectangle
                {
                    Width = camSize.Width,
                    Height = camSize.Height,
                    X = (int)startPoint.X,
                    Y = (int)startPoint.Y
                };
                startPoint.X += v.Width;

                spacing.Add(v);
            }

            return spacing;
        }

        /// <summary>
        /// Keys are camera counts 1 to 16, mapped to columns (X) and rows (Y). A larger count has
        /// no entry, so the indexer throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, Point> CreateCameraLayoutDictionary() =>
            new Dictionary<int, Point>
            {
                { 1, new Point { X = 1, Y = 1 } },
                { 2, new Point { X = 2, Y = 1 } },
                { 3, new Point { X = 3, Y = 1 } },
                { 4, new Point { X = 2, Y = 2 } },
                { 5, new Point { X = 3, Y = 2 } },
                { 6, new Point { X = 3, Y = 2 } },
                { 7, new Point { X = 4, Y = 2 } },
                { 8, new Point { X = 4, Y = 2 } },
                { 9, new Point { X = 4, Y = 3 } },
                { 10, new Point { X = 4, Y = 3 } },
                { 11, new Point { X = 4, Y = 3 } },
                { 12, new Point { X = 4, Y = 3 } },
                { 13, new Point { X = 5, Y = 3 } },
                { 14, new Point { X = 5, Y = 3 } },
                { 15, new Point { X = 5, Y = 3 } },
                { 16, new Point { X = 6, Y = 3 } },
            };
    }
}
