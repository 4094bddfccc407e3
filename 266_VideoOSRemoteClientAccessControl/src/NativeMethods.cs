/*
 * P/Invoke declaration of gdi32 DeleteObject, which frees a GDI object handle; SetLastError keeps
 * the Win32 error code available to callers.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.AccessControl
{
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        public  static extern bool DeleteObject(IntPtr hObject);
    }
}
