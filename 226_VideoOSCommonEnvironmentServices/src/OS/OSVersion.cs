using System;
using VideoOS.Common.EnvironmentServices.Security;

namespace VideoOS.Common.EnvironmentServices.OS
{
    /// <summary>
    /// Operating System Version helper class.
    /// </summary>
    public static class OSVersion
    {
        /// <summary>
        /// Recognize Microsoft Windows XP by version number.
        /// </summary>
        /// <returns>True if running on Microsoft Windows XP.</returns>
        public static bool IsXP
        {
            get // returns true if operating system is Microsoft Windows XP.
            {
                OperatingSystem os = Environment.OSVersion;
                // Non-NT platforms never count as XP, whatever their version numbers.
                if (os.Platform == PlatformID.Win32NT)
                {
                    // Windows XP reports NT version 5.1; 5.0 and 5.2 also fall under Win32NT but
                    // are excluded here.
                    if (os.Version.Major == 5 && os.Version.Minor == 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Check version of Microsoft Windows Vista (also includes Windows 7 and 8) by version number.
        /// </summary>
        /// <returns>True if running on Microsoft Windows Vista.</returns>
        public static bool IsVista
        {
            get // returns true if operating system is Microsoft Windows Vista.
            {
                // The result is whatever VistaTools.IsVista reports; this property adds no checks
                // of its own.
                return VistaTools.IsVista();
            }
        }
    }
}
