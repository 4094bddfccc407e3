using JetBrains.Annotations;

namespace System.Windows
{
    /// <summary>
    /// Extension to work with WPF Point.
    /// </summary>
    [PublicAPI]
    public static class PointExtension
    {
        /// <summary>
        /// Calculate distance to another point compared to the squared value of this point
        /// which saves up on time and resources.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="otherPoint"></param>
        /// <returns></returns>
        [PublicAPI]
        public static double DistanceSqr(this Point point, Point otherPoint)
        {
            // Comparing squared distances avoids a square root. For example, (0,0) to (3,4) gives
            // 25.
            return VideoOS.UI.Common.WPF.Utils.ExtensionMethods.PointExtension.DistanceSquare(point, otherPoint);
        }

        /// <summary>
        /// Convert Windows Presentation Foundation `System.Windows.Point` to `System.Drawing.Point` class that
        /// Windows Forms use.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        [PublicAPI]
        public static System.Drawing.Point ToWinFormsPoint(this Point point)
        {
            // System.Drawing.Point holds integers, so the fractional part of the WPF coordinates
            // does not survive this conversion.
            return VideoOS.UI.Common.WPF.Utils.ExtensionMethods.PointExtension.ToSystemDrawingPoint(point);
        }

    }
}
