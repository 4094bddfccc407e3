/*
 * Declares Win32 MonitorFromWindow from user32.dll, returning a monitor handle for a window; the
 * flags choose the primary or nearest monitor as fallback.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    public static class NativeMethods
    {
        public const Int32 MONITOR_DEFAULTTOPRIMARY = 0x00000001;
        public const Int32 MONITOR_DEFAULTTONEAREST = 0x00000002;

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr handle, Int32 flags);
    }
}
