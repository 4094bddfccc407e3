/*
 * Converts between plain strings and SecureString, and treats a null input as empty in both
 * directions.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.SDK.Util
{
    internal static class EncryptionUtil
    {
        public static SecureString EncryptString(string str)
        {
            var ssStr = new SecureString();

            if (str != null)
            {
                foreach (char c in str.ToCharArray())
                    ssStr.AppendChar(c);
            }

            return ssStr;
        }

        public static string DecryptSecureString(SecureString secureStr)
        {
            string str = string.Empty;

            if (secureStr != null)
            {
                // Asserts the unmanaged-code permission that the Marshal calls below need.
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();

                IntPtr bstr = Marshal.SecureStringToBSTR(secureStr);
                str = Marshal.PtrToStringBSTR(bstr);

                // Zeroes the unmanaged BSTR copy before freeing it. The returned managed string
                // still holds the plain text.
                Marshal.ZeroFreeBSTR(bstr);
            }

            return str;
        }
    }
}
