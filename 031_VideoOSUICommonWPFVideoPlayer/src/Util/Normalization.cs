using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// Converts between positions in pixels and positions relative (0..1) to an area, and keeps
    /// values inside bounds.
    /// </summary>
    internal static class Normalization
    {
        /// <summary>
        /// Maps value from the range valueMin..valueMax onto normalizedMin..normalizedMax.
        /// </summary>
        public static double NormalizeValue(double value, double valueMin, double valueMax, double normalizedMin, double normalizedMax)
        {
            return normalizedMin + (value - valueMin) * (normalizedMax - normalizedMin) / (valueMax - valueMin);
        }

        /// <summary>
        /// The point relative to area: its top left is (0, 0), its bottom right (1, 1).
        /// </summary>
        public static Point NormalizeValue(this Point point, Rect area)
        {
            return new Point((point.X - area.X) / area.Width, (point.Y - area.Y) / area.Height);
        }

        /// <summary>
        /// The point of a window that shows zoomArea (relative to the image) stretched over window,
        /// relative to the whole image.
        /// </summary>
        public static Point NormalizeValue(this Point point, Rect window, Rect zoomArea)
        {
            Point relativeToWindow = point.NormalizeValue(window);
            return new Point(zoomArea.X + relativeToWindow.X * zoomArea.Width, zoomArea.Y + relativeToWindow.Y * zoomArea.Height);
        }

        public static Rect NormalizeValue(this Rect rect, Rect area)
        {
            return new Rect(rect.TopLeft.NormalizeValue(area), rect.BottomRight.NormalizeValue(area));
        }

        public static Point DeNormalizeValue(this Point point, Rect area)
        {
            return new Point(area.X + point.X * area.Width, area.Y + point.Y * area.Height);
        }

        /// <summary>
        /// The reverse of NormalizeValue(point, window, zoomArea).
        /// </summary>
        public static Point DeNormalizeValue(this Point point, Rect window, Rect zoomArea)
        {
            return new Point((point.X - zoomArea.X) / zoomArea.Width, (point.Y - zoomArea.Y) / zoomArea.Height).DeNormalizeValue(window);
        }

        public static Rect DeNormalizeValue(this Rect rect, Rect area)
        {
            return new Rect(rect.TopLeft.DeNormalizeValue(area), rect.BottomRight.DeNormalizeValue(area));
        }

        public static double AdjustToBounds(this double value, double min, double max)
        {
            return value < min ? min : value > max ? max : value;
        }

        /// <summary>
        /// The part of rect inside bounds; Empty stays Empty.
        /// </summary>
        public static Rect AdjustToBounds(this Rect rect, Rect bounds)
        {
            return rect == Rect.Empty ? rect : Rect.Intersect(rect, bounds);
        }

        public static Rect ToRect(this Int32Rect rect)
        {
            return rect.IsEmpty ? Rect.Empty : new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
