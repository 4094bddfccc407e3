/*
 * Turns a Windows Installer error code into its message text by loading msimsg.dll as a data-only
 * module, flag 0x2 (LOAD_LIBRARY_AS_DATAFILE), and reading the string resource whose ID is the
 * code itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Installer.MSI
{
    public class MSIErrorHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "LoadLibraryExW")]
        static internal extern IntPtr LoadLibraryEx(string fileName, IntPtr hFile, uint flags);
        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "LoadString")]
        static internal extern int LoadString(System.IntPtr hInstance, uint uID, System.Text.StringBuilder lpBuffer, int nBufferMax);
 

        public static string GetDescriptionFromErrCode(uint errCode)
        {
            var msimsg = LoadLibraryEx("msimsg.dll", System.IntPtr.Zero, 0x00000002);
            var sb = new StringBuilder(512);
            // The code is used directly as the string ID, e.g. 1603 reads resource 1603 into the
            // 512-character buffer.
            LoadString(msimsg, errCode, sb, sb.Capacity + 1);
            return sb.ToString();
        }
    }
}
