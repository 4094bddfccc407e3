using System;
using System.Linq;
using System.Windows;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.Utils
{
    /// <summary>
    /// Utility class for rectangles.
    /// </summary>
    public static class RectangleTools
    {
        /// <summary>
        /// Returns a bounding box of type <see cref="Rect"/> based on floats X and y from <see cref="T:VideoOS.LPR.Common.WCF.DataContracts.Quadrangle" />.<br/><br/>
        /// 
        /// NOTE: The <paramref name="quadrangle"/> is assumed to be an axis aligned rectangle.
        /// </summary>
        /// <param name="quadrangle">A <see cref="Quadrangle"/> to get the 4 points from.</param>
        /// <returns>A <see cref="Rect"/> - a bounding box.</returns>
        public static Rect BoundingBox(Quadrangle quadrangle)
        {
            // The corners are collected as they are, so a rotated quadrangle still gives a
            // bounding box that encloses it. It is just no longer tight to the plate.
            float[] xValues = new[] { quadrangle.UpperLeft.X, quadrangle.UpperRight.X, quadrangle.LowerRight.X, quadrangle.LowerLeft.X };
            float[] yValues = new[] { quadrangle.UpperLeft.Y, quadrangle.UpperRight.Y, quadrangle.LowerRight.Y, quadrangle.LowerLeft.Y };

            float minX = xValues.Min();
            float maxX = xValues.Max();
            float minY = yValues.Min();
            float maxY = yValues.Max();

            // Width and height are never negative, because max is always at least min. For corners
            // with x in 0.2..0.5 and y in 0.1..0.3, the result is Rect(0.2, 0.1, 0.3, 0.2).
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Scales a normalized rectangle by a multiplying each value with the value of <paramref name="size"/>.
        /// </summary>
        /// <param name="rect">The normalized <see cref="Rect"/> to denormalize.</param>
        /// <param name="size">The <see cref="Size"/> to scale with.</param>
        /// <returns>A <see cref="Rect"/> where all values are denormalized.</returns>
        public static Rect Denormalize(Rect rect, Size size)
        {
            // The input is expected to be in the 0..1 range. For example, X 0.25 on a width of
            // 1920 gives 480.
            double x = rect.X * size.Width;
            double y = rect.Y * size.Height;
            double width = rect.Width * size.Width;
            double height = rect.Height * size.Height;

            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Adds a margin to an existing rectangle with a fixed limit on rectangle location and size.
        /// </summary>
        /// <param name="rect">Rectangle</param>
        /// <param name="margin">Add this margin to all sides of the rectangle.</param>
        /// <param name="maxX">Largest <b>X</b> value after applying <paramref name="margin"/> would result in.</param>
        /// <param name="maxY">Largest <b>Y</b> value after applying <paramref name="margin"/> would result in.</param>
        /// <returns>Returns a rectangle which respects <paramref name="maxX"/> and <paramref name="maxY"/> and have a margin added as specified on all sides.</returns>
        public static Rect ApplyMargin(Rect rect, double margin, double maxX, double maxY)
        {
            // The left and top edges are clamped at 0, and the right and bottom edges at
            // maxX/maxY. This keeps the rectangle inside the image, so the margin can end up
            // smaller on sides that touch an edge.
            double x1 = Math.Max(0, rect.Left - margin);
            double y1 = Math.Max(0, rect.Top - margin);
            double x2 = Math.Min(maxX, rect.Right + margin);
            double y2 = Math.Min(maxY, rect.Bottom + margin);
            // For example, rect (10,10,20,20) with margin 15 and max 40 gives x1=0, x2=40, which
            // is Rect(0,0,40,40). If the input already lies beyond maxX, the width can come out
            // negative, and the Rect constructor throws on that.
            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Expands a <see cref="Rect"/> to at least fit with a new <see cref="Size"/>.
        /// <para>If the rectangle is already larger than <paramref name="size"/> the original rectangle is returned.</para>
        /// </summary>
        /// <param name="rect">Original rectangle.</param>
        /// <param name="size">Size expanded rectangle should be.</param>
        /// <param name="maxX">Upper value for the X axis.</param>
        /// <param name="maxY">Upper value for the Y axis.</param>
        /// <returns>Returns a expanded rectangle.</returns>
        /// <remarks>This method does NOT expand equally in all directions. If the original rectangle
        /// is close to <paramref name="maxX"/> or <paramref name="maxY"/> the <see cref="Size"/> may not be matched and
        /// only one side may be expanded.</remarks>
        public static Rect ExpandToSize(Rect rect, Size size, double maxX, double maxY)
        {
            double x1, x2;
            if (rect.Width < size.Width)
            {
                // The extra width is split evenly around the centre. The start is clamped at 0,
                // which pushes any shortfall on the left over to the right.
                x1 = Math.Max(0, rect.Left - (size.Width - rect.Width) / 2);
                x2 = x1 + size.Width;
                // When the grown box runs past maxX, it is shifted left. The result keeps the full
                // size.Width only if there is room between 0 and maxX.
                if (x2 > maxX)
                {
                    x1 = Math.Max(0, x1 - (x2 - maxX));
                    x2 = maxX;
                }
            }
            else
            {
                // A dimension that is already wide enough is kept as it is and is not clamped to
                // maxX.
                x1 = rect.Left;
                x2 = rect.Right;
            }

            double y1, y2;
            if (rect.Height < size.Height)
            {
                // The vertical handling mirrors the horizontal one: centred growth, clamped at 0,
                // then shifted up from maxY.
                y1 = Math.Max(0, rect.Top - (size.Height - rect.Height) / 2);
                y2 = y1 + size.Height;
                if (y2 > maxY)
                {
                    y1 = Math.Max(0, y1 - (y2 - maxY));
                    y2 = maxY;
                }
            }
            else
            {
                y1 = rect.Top;
                y2 = rect.Bottom;
            }

            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
