using JetBrains.Annotations;

using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace System.Windows.Forms
{
    /// <summary>
    /// Extension to work with Windows Forms Point.
    /// </summary>
    [PublicAPI]
    public static class PointExtension
    {
        /// <summary>
        /// Convert Windows Forms `System.Drawing.Point` to `System.Windows.Point` class that
        /// WPF use.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        [PublicAPI]
        public static Point ToWpfPoint(this System.Drawing.Point point)
        {
            // Integer coordinates convert to doubles exactly, so this direction loses nothing.
            return new Point(point.X, point.Y);
        }
    }
}
