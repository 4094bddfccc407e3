using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// The system's text for a Windows error code.
    /// </summary>
    internal static class SystemErrorHelper
    {
        private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int FormatMessage(int flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);

        /// <summary>
        /// The text in the culture's language where the system has it; otherwise the text in the
        /// system's own language.
        /// </summary>
        public static string GetErrorMessage(int errorNumber, CultureInfo culture)
        {
            try
            {
                var buffer = new StringBuilder(1024);
                int length = FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, errorNumber,
                    culture?.LCID ?? 0, buffer, buffer.Capacity, IntPtr.Zero);
                if (length > 0)
                {
                    return buffer.ToString(0, length).Trim();
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }

            return new Win32Exception(errorNumber).Message;
        }
    }
}
