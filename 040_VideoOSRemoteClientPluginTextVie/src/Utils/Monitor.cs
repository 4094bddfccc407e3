/*
 * Finds the Windows Forms screen that holds a WPF window and exposes that screen's bounds as a WPF
 * Rect.
 */
using System.Windows;
using System.Windows.Interop;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.Utils
{
    public class Monitor
    {
        private readonly System.Windows.Forms.Screen _winFormScreen;

        public static Monitor GetMonitorByWindow(Window window)
        {
            var wih = new WindowInteropHelper(window);
            // The window's native handle goes to Screen.FromHandle, which picks the display
            // holding the largest part of the window.
            return new Monitor(System.Windows.Forms.Screen.FromHandle(wih.Handle));
        }

        internal Monitor(System.Windows.Forms.Screen winFormScreen)
        {
            _winFormScreen = winFormScreen;
        }

        /// <summary>
        /// The screen bounds are copied as they are, with no conversion from pixels to WPF
        /// device-independent units.
        /// </summary>
        public Rect DeviceBounds => GetRect(_winFormScreen.Bounds);

        private Rect GetRect(System.Drawing.Rectangle value)
        {
            // Convert System.Drawing.Rectangle to System.Windows.Rect.
            return new Rect { X = value.X, Y = value.Y, Width = value.Width, Height = value.Height };
        }
    }
}
