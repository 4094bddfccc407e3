using System;
using System.Runtime.InteropServices;

namespace VideoLibNet
{
    /// <summary>
    /// The window that XpcoHwndHost hosts. The native VideoLib renderer that drew the video into it
    /// cannot be had, so no renderer is made: the window stays empty.
    /// </summary>
    public partial class XpcoHwndHost
    {
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_CLIPCHILDREN = 0x02000000;

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style,
            int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        protected override unsafe HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            IntPtr hwnd = CreateWindowEx(0, "STATIC", string.Empty, WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN,
                0, 0, 0, 0, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (hwnd == IntPtr.Zero)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
            m_hwndParent = (HWND__*)hwndParent.Handle;
            m_hwnd = (HWND__*)hwnd;
            raise_CompletelyInitialized(this);
            return new HandleRef(this, hwnd);
        }

        /// <summary>
        /// Stops the renderer; without one there is nothing to stop.
        /// </summary>
        private unsafe void StopRender()
        {
            if (m_renderer != null)
            {
                Module1.StopImVideoLibRenderer(m_renderer);
            }
        }
    }
}
