/*
 * Declares user32 imports and a registered window message that asks a running window to come
 * forward.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    class NativeMethods
    {
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string message);

        public static readonly IntPtr HWND_BROADCAST = (IntPtr)0xffff;
        /// <summary>
        /// The same string yields the same id in every process, so sender and receiver agree.
        /// </summary>
        public static readonly int WM_BRINGDIAGNOSTICSTOOLTOFRONT = RegisterWindowMessage("WM_BRINGDIAGNOSTICSTOOLTOFRONT");
    }
}
