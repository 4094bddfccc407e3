/*
 * Reads the cursor's screen position and whether the primary mouse button is currently held, by
 * calling user32 functions directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    public class MouseUtilities
    {
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int nVirtKey);

        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
        private static extern bool GetSystemMetrics(int nIndex);

        [StructLayout(LayoutKind.Sequential)]
        struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        private const int VK_LBUTTON = 1;

        private const int VK_RBUTTON = 2;

        private const int SM_SWAPBUTTON = 23;


        /// <summary>
        /// Returns raw Win32 screen coordinates, with no conversion into WPF units.
        /// </summary>
        public static Point GetMouseScreenPosition()
        {
            var w32Mouse = new Win32Point();
            GetCursorPos(ref w32Mouse);

            return new Point(w32Mouse.X, w32Mouse.Y);
        }


        /// <summary>
        /// Check for mouse left button press.
        /// </summary>
        public static bool IsLeftMouseButtonPressed
        {
            get
            {
                // When the user has swapped the mouse buttons, the physical right button acts as
                // primary, so VK_RBUTTON is queried instead.
                bool lSwap = GetSystemMetrics(SM_SWAPBUTTON);
                short result;
                if (lSwap)
                    result = GetAsyncKeyState(VK_RBUTTON);
                else
                    result = GetAsyncKeyState(VK_LBUTTON);
                // GetAsyncKeyState sets the high bit of its result while the key is down, which
                // makes the short negative.
                return result < 0 ? true : false;
            }
        }
    }
}
