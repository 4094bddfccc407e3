using System.Drawing;
using System.Windows.Media;
using System.Windows;
using VideoOS.Utilities.Mouse;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    internal static class Screen
    {
        /// <summary>
        /// Grows the primary screen's rectangle until it covers every screen, giving the virtual
        /// desktop in pixels. For example, a 1920x1080 primary plus a screen at -1280,0 sized
        /// 1280x1024 gives -1280,0 with size 3200x1080.
        /// </summary>
        internal static Rectangle GetAllWindowsBounds()
        {
            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            Rectangle bounds;
            Rectangle virtualBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
            {
                bounds = screens[i].Bounds;
                if (bounds.X < virtualBounds.X)
                {
                    // Width is increased before X moves left, so the right edge stays where it
                    // was.
                    virtualBounds.Width += virtualBounds.X - bounds.X;
                    virtualBounds.X = bounds.X;

                }
                if (bounds.Y < virtualBounds.Y)
                {
                    virtualBounds.Height += virtualBounds.Y - bounds.Y;
                    virtualBounds.Y = bounds.Y;
                }
                if (bounds.X + bounds.Width > virtualBounds.X + virtualBounds.Width)
                {
                    virtualBounds.Width = bounds.X + bounds.Width - virtualBounds.X;
                }
                if (bounds.Y + bounds.Height > virtualBounds.Y + virtualBounds.Height)
                {
                    virtualBounds.Height = bounds.Y + bounds.Height - virtualBounds.Y;
                }
            }
            return virtualBounds;
        }

        internal static System.Windows.Media.Color GetPixelAtMousePosition()
        {
            Rectangle bounds = GetAllWindowsBounds();
            // The bitmap covers the whole virtual desktop on every call, so memory and copy time
            // grow with the total screen area.
            using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
            {

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Copy the pixels from the screen into memory
                    g.CopyFromScreen(bounds.X, bounds.Y, 0, 0, bounds.Size);
                }

                // Get the mouse position and take point of the pixel, into screen coordinates.
                System.Windows.Point point = MouseUtilities.GetMouseScreenPosition();

                // Check to see that the position is inside the bounds of the monitors
                if (point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom)
                {
                    // Take the point relative to the monitors, and fetch the pixel under it, returned is a System.Drawing.Color
                    System.Drawing.Color cTemp = bmp.GetPixel((int)point.X - bounds.X, (int)point.Y - bounds.Y);

                    // Turn the color into a System.Windows.Media.Color and return it
                    return System.Windows.Media.Color.FromArgb(cTemp.A, cTemp.R, cTemp.G, cTemp.B);
                }

                // If the mouse is not in the monitor bounds, use black as default color
                return System.Windows.Media.Colors.Black;
            }
        }
    }
}
