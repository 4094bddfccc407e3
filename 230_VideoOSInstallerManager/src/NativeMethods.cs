/*
 * Declares kernel32 calls that query free disk space and the last Win32 error code.
 */
using System.Runtime.InteropServices;

namespace VideoOS.Installer.Manager
{
    public static class NativeMethods
    {
        /// <summary>
        /// Returns nonzero on success. All three counts are in bytes.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetDiskFreeSpaceEx(string lpDirectoryName, 
            out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, 
            out ulong lpTotalNumberOfFreeBytes);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern uint GetLastError();
    }
}
