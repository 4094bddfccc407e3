using System;
using System.Runtime.InteropServices;

namespace VideoOS.UI.Common.WPF
{
    /// <summary>
    /// The user32 functions that the behaviors and window helpers call.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Flags of <see cref="EnableMenuItem"/>.
        /// </summary>
        [Flags]
        internal enum Enable : uint
        {
            MF_BYCOMMAND = 0x0000,
            MF_ENABLED = 0x0000,
            MF_GRAYED = 0x0001,
            MF_DISABLED = 0x0002
        }

        /// <summary>
        /// Commands of the window menu.
        /// </summary>
        internal enum IdEnableItem : uint
        {
            SC_CLOSE = 0xF060
        }

        /// <summary>
        /// The longest time, in milliseconds, between the clicks of a double click.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern uint GetDoubleClickTime();

        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bRevert);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnableMenuItem(IntPtr hMenu, IdEnableItem uIDEnableItem, Enable uEnable);
    }
}
