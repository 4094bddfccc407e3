using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Screen = System.Windows.Forms.Screen;
using FormsControl = System.Windows.Forms.Control;

namespace VideoOS.UI.Common.WPF.Utils.WindowExtensions
{
    /// <summary>
    /// Places and sizes windows and hosted Windows Forms controls between device pixels (screens, the mouse hook,
    /// Windows Forms) and WPF units.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>Device pixels per WPF unit across, on the visual's display.</summary>
        public static double GetScreenScaleX(this Visual visual)
        {
            return VisualTreeHelper.GetDpi(visual).DpiScaleX;
        }

        /// <summary>Device pixels per WPF unit down, on the visual's display.</summary>
        public static double GetScreenScaleY(this Visual visual)
        {
            return VisualTreeHelper.GetDpi(visual).DpiScaleY;
        }

        /// <summary>The screen's bounds in the visual's WPF units.</summary>
        public static Rect ScaledScreenBounds(this Visual visual, Screen screen)
        {
            DpiScale dpi = VisualTreeHelper.GetDpi(visual);
            var bounds = screen.Bounds;
            return new Rect(bounds.X / dpi.DpiScaleX, bounds.Y / dpi.DpiScaleY, bounds.Width / dpi.DpiScaleX, bounds.Height / dpi.DpiScaleY);
        }

        /// <summary>A point in the screen's device pixels, in WPF units.</summary>
        public static Point CalculateScaledPoint(Point point, Screen screen)
        {
            Vector scale = SystemScale();
            return new Point(point.X / scale.X, point.Y / scale.Y);
        }

        /// <summary>A window of <paramref name="size"/> (WPF units) at a point given in device pixels.</summary>
        public static Rect DetermineScaledWindowLocationAndSize(Point point, Size size)
        {
            return new Rect(CalculateScaledPoint(point, Screen.FromPoint(new System.Drawing.Point((int)point.X, (int)point.Y))), size);
        }

        /// <summary>A window of <paramref name="defaultSize"/> (WPF units) in the middle of the screen's working area,
        /// no larger than that area.</summary>
        public static Rect DetermineScaledWindowLocationAndSize(this Screen screen, Size defaultSize)
        {
            Vector scale = SystemScale();
            var area = screen.WorkingArea;
            var working = new Rect(area.X / scale.X, area.Y / scale.Y, area.Width / scale.X, area.Height / scale.Y);
            double width = Math.Min(defaultSize.Width, working.Width);
            double height = Math.Min(defaultSize.Height, working.Height);
            return new Rect(working.Left + (working.Width - width) / 2, working.Top + (working.Height - height) / 2, width, height);
        }

        /// <summary>The Windows Forms control's location and size, laid out at 96 DPI, in device pixels.</summary>
        public static System.Drawing.Rectangle FormsControlScaledLocationAndSize(FormsControl control)
        {
            Vector scale = SystemScale();
            return new System.Drawing.Rectangle((int)(control.Left * scale.X), (int)(control.Top * scale.Y),
                (int)(control.Width * scale.X), (int)(control.Height * scale.Y));
        }

        /// <summary>The Windows Forms control's height, laid out at 96 DPI, in device pixels.</summary>
        public static int FormsControlScaledHeight(this FormsControl control)
        {
            return (int)(control.Height * SystemScale().Y);
        }

        /// <summary>A length laid out at 96 DPI for the Windows Forms control (an offset or size), in device pixels.</summary>
        public static int FormsControlScaleValue(this FormsControl control, int value)
        {
            return (int)(value * SystemScale().X);
        }

        /// <summary>The screen that holds the largest part of the window.</summary>
        public static Screen GetScreen(this Window window)
        {
            return Screen.FromHandle(new WindowInteropHelper(window).Handle);
        }

        /// <summary>The window's bounds on the screen in device pixels (the unit of the mouse position).</summary>
        public static Rect UnscaledScreenBounds(this Window window)
        {
            GetWindowRect(new WindowInteropHelper(window).Handle, out NativeRect rect);
            return new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out NativeRect lpRect);

        private static Vector SystemScale()
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return new Vector(graphics.DpiX / 96.0, graphics.DpiY / 96.0);
            }
        }
    }

    /// <summary>
    /// Window style calls.
    /// </summary>
    public static class NativeMethods
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>Removes the minimize and maximize buttons of the window's caption (call once its handle exists).</summary>
        public static void HideMinimizeAndMaximizeButtons(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        /// <summary>
        /// Shows the window as a dialog of the application's main window (when it has no owner), centred on its owner
        /// unless the popup handler leaves dialogs where they place themselves.
        /// </summary>
        public static bool? ShowDialogScaled(this Window window)
        {
            SetOwner(window);
            if (PopupHandler.Default.UseDefaultDialogPosition && window.Owner != null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the window as a dialog of the application's main window (when it has no owner), centred across its owner
        /// and at the vertical position that the window gives itself.
        /// </summary>
        public static bool? ShowDialogScaledHorizontalCenter(this Window window)
        {
            SetOwner(window);
            var owner = window.Owner;
            if (owner != null)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Loaded += (sender, e) => window.Left = owner.Left + (owner.ActualWidth - window.ActualWidth) / 2;
            }
            return window.ShowDialog();
        }

        private static void SetOwner(Window window)
        {
            var mainWindow = Application.Current?.MainWindow;
            if (window.Owner == null && mainWindow != null && !ReferenceEquals(mainWindow, window) && mainWindow.IsLoaded)
            {
                window.Owner = mainWindow;
            }
        }
    }
}
