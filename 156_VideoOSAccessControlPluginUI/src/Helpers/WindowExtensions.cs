/*
 * Gives a WPF window a title bar without an icon by working on its native window through user32.
 * It adds the modal dialog frame extended style, clears the big and the small icon the window
 * holds, and then makes Windows recalculate the frame so the style change takes effect.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace VideoOS.AccessControl.Plugin.UI.Helpers
{
    /// <summary>
    /// Helpers of the plug-in's WPF windows.
    /// </summary>
    public static class WindowExtensions
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Removes the icon from the window's title bar (call it once the window has its handle,
        /// from SourceInitialized).
        /// </summary>
        public static void RemoveIcon(this Window window)
        {
            // The handle is IntPtr.Zero until the native window exists, so the calls below depend
            // on the window having been created.
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // The OR keeps every existing extended style bit and only adds the dialog frame style,
            // which is the style that drops the icon from the caption.
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
            // A wParam of 1 selects the big icon and 0 the small one. Setting both to a null icon
            // removes the icon WPF assigned, which would otherwise still show.
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            // Windows applies a changed frame style only after a frame change. SWP_FRAMECHANGED
            // forces that change, while NOMOVE, NOSIZE and NOZORDER make the zero position, size
            // and insert-after arguments ignored.
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }
    }
}
