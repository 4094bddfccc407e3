using System;
using System.Windows;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    /// <summary>
    /// Helper class for operating on rectangles
    /// </summary>
    public static class RectangleTools
    {
        /// <summary>
        /// Calculates the bounding box of the quadrangle 
        /// </summary>
        /// <param name="quadrangle">The quadrangle</param>
        /// <returns>A rectangle with normalized coordinates</returns>
        public static Rect BoundingBox(Quadrangle quadrangle)
        {
            // Expand rectangle to contain everything inside the polygon given in quadrangle
            var left   = Math.Min(quadrangle.UpperLeft.X, quadrangle.LowerLeft.X);
            // X values come only from the left or right corners and Y values only from the upper
            // or lower corners. A quadrangle whose corners cross those sides is not fully
            // enclosed.
            var right  = Math.Max(quadrangle.UpperRight.X, quadrangle.LowerRight.X);
            var top    = Math.Min(quadrangle.UpperLeft.Y, quadrangle.UpperRight.Y);
            var bottom = Math.Max(quadrangle.LowerLeft.Y, quadrangle.LowerRight.Y);

            // The coordinates stay in whatever units the quadrangle uses, normally 0 to 1.
            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Denormalizes X and Y Coordinate and Width and Height
        /// </summary>
        /// <param name="rect">The normalized rectangle</param>
        /// <param name="size">The size of the enclosing rectangle</param>
        /// <returns>A denormalized rectangle</returns>
        public static Rect Denormalize(Rect rect, Size size)
        {
            // Example: a rect at 0.25 with width 0.5 in a 640 pixel width gives left 160 and width
            // 320.
            var left   = rect.X * size.Width;
            var top    = rect.Y * size.Height;
            var width  = rect.Width * size.Width;
            var height = rect.Height * size.Height;

            var result = new Rect(left, top, width, height);
            return result;
        }

        /// <summary>
        /// Increases the size of the rectangle by a margin of constant size
        /// </summary>
        /// <param name="rect">The rectangle</param>
        /// <param name="margin">The enlargement margin</param>
        /// <param name="maxX">The maximum width, denormalized</param>
        /// <param name="maxY">The maximum height, denormalized</param>
        /// <returns>An enlarged rectangle</returns>
        public static Rect ApplyMargin(Rect rect, double margin, double maxX, double maxY)
        {
            // Each side is moved out separately and clamped to 0 and the maximum, so a rect near
            // an edge grows less on that side.
            var left   = Math.Max(0.0         , rect.Left   - margin);
            var top    = Math.Max(0.0         , rect.Top    - margin);
            var right  = Math.Min(maxX        , rect.Right  + margin);
            var bottom = Math.Min(maxY        , rect.Bottom + margin);

            // Example: a rect from 10 to 50 with a margin of 20 and maxX 60 gives 0 to 60.
            var result = new Rect(left, top, right - left, bottom - top);
            return result;
        }

        /// <summary>
        /// Enlarges the rectangle to have at least the given size
        /// </summary>
        /// <param name="rect">The rectangle</param>
        /// <param name="size">The desired minimum size</param>
        /// <param name="maxX">The maximum width, denormalized</param>
        /// <param name="maxY">The maximum height, denormalized</param>
        /// <returns>An enlarged rectangle</returns>
        public static Rect ExpandToSize(Rect rect, Size size, double maxX, double maxY)
        {
            double left, right, top, bottom;
            if (rect.Width < size.Width)
            {
                // The rect grows evenly about its centre. If it would pass maxX, it is shifted
                // left and left is clamped at 0, so when the target width exceeds maxX the result
                // is only maxX wide.
                left  = Math.Max(0.0, rect.Left - (size.Width - rect.Width) / 2.0);
                right = left + size.Width;
                if (right > maxX)
                {
                    // Example: width 100 at left 580 with maxX 640 gives right 680, which shifts
                    // back to 540 to 640.
                    left = Math.Max(0.0, left - (right - maxX));
                    right = maxX;
                }
            }
            else
            {
                // Dimensions already large enough are kept as they are, without clamping.
                left = rect.Left;
                right = rect.Right;
            }

            // Height follows the same rule as width, using maxY.
            if (rect.Height < size.Height)
            {
                top = Math.Max(0.0, rect.Top - (size.Height - rect.Height) / 2.0);
                bottom = top + size.Height;
                if (bottom > maxY)
                {
                    top = Math.Max(0.0, top - (bottom - maxY));
                    bottom = maxY;
                }
            }
            else
            {
                top = rect.Top;
                bottom = rect.Bottom;
            }

            var result = new Rect(left, top, right - left, bottom - top);
            return result;
        }
    }
}
