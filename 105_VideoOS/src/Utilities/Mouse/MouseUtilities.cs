using System.Runtime.InteropServices;
using System.Windows;

namespace VideoOS.Utilities.Mouse
{
    /// <summary>
    /// The mouse position for windows that follow the cursor (the client's drag frames, floating windows and popups).
    /// </summary>
    public static class MouseUtilities
    {
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// The cursor position in screen coordinates (physical pixels).
        /// </summary>
        public static Point GetMouseScreenPosition()
        {
            var w32Mouse = new Win32Point();
            GetCursorPos(ref w32Mouse);
            return new Point(w32Mouse.X, w32Mouse.Y);
        }
    }
}
