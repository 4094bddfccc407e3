using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Calculations on WPF points.
    /// </summary>
    public static class PointExtension
    {
        /// <summary>
        /// The square of the distance between the two points.
        /// </summary>
        public static double DistanceSquare(Point point, Point otherPoint)
        {
            var dx = otherPoint.X - point.X;
            var dy = otherPoint.Y - point.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// The Windows Forms point at the same place, its coordinates cut to whole numbers.
        /// </summary>
        public static System.Drawing.Point ToSystemDrawingPoint(Point point)
        {
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }
    }
}
