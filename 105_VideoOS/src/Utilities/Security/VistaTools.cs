using System;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Checks for the Windows generation (Vista, NT 6.0) that brought user account control.
    /// </summary>
    public static class VistaTools
    {
        /// <summary>
        /// True on Windows Vista and every later Windows version.
        /// </summary>
        public static bool IsVista()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            return osInfo.Platform == PlatformID.Win32NT && osInfo.Version.Major >= 6;
        }
    }
}
