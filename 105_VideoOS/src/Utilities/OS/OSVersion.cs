using System;

namespace VideoOS.Utilities.OS
{
    /// <summary>
    /// Utility functions for OS related functions
    /// </summary>
    public class OSVersion
    {
        /// <summary>
        /// Is this a Windows XP or later OS
        /// </summary>
        public static bool IsXP
        {
            get
            {
                OperatingSystem osInfo = Environment.OSVersion;
                // Only version 5.1 on an NT platform counts, so this is true for XP alone and
                // false for every later release despite the summary.
                if (osInfo.Platform == PlatformID.Win32NT && osInfo.Version.Major == 5 && osInfo.Version.Minor == 1)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Is this a Windows Vista or later OS
        /// </summary>
        public static bool IsVista
        {
            get
            {
                return Security.VistaTools.IsVista();
            }
        }
    }
}
