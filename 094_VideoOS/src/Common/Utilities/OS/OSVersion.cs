using System;
using VideoOS.Common.Utilities.Security;
using System.Diagnostics;

namespace VideoOS.Common.Utilities.OS
{
    /// <summary>
    /// Returns information about the OS version
    /// </summary>
    public class OSVersion {
        /// <summary>
        /// Returns True if this is Windows XP
        /// </summary>
        public static bool IsXP
        {
            get
            {
                OperatingSystem os = System.Environment.OSVersion;
                // Version 5.1 on the NT platform identifies XP; 5.2 is not included.
                if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 &&
                    os.Version.Minor == 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns True if this is Windows Vista
        /// </summary>
        public static bool IsVista
        {
            get
            {
                return VistaTools.IsVista();
            }
        }

        /// <summary>
        /// The operating system version
        /// </summary>
        public static OperatingSystem Version
        {
            get
            {
                return System.Environment.OSVersion;
            }
        }

        /// <summary>
        /// Returns True if this is a 64bit OS
        /// </summary>
        public static bool Is64BitOS
        {
            get
            {
                bool retVal = false;

                // IsWow64Process may be unavailable or fail on older systems; any failure leaves
                // retVal false and falls back to the pointer size check.
                try
                {
                    Win32Api.IsWow64Process(Process.GetCurrentProcess().Handle, out retVal);
                }
                catch { }

                // True here means a 32-bit process running on a 64-bit OS.
                if (retVal == true) return true; //<--- 64-bit OS

                //On 64-bit Windows, IntPtr (which is the size of a pointer) is a 64-bit value.
                return (IntPtr.Size == 8);  //<--- 64-bit OS
            }
        }
    }
}
