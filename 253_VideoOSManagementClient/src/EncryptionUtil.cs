/*
 * Converts between plain strings and SecureString in both directions, and a null input on either
 * side yields an empty result instead of an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace VideoOS.Management.Client
{
    internal static class EncryptionUtil
    {
        public static SecureString EncryptString(string str)
        {
            SecureString sstr = new SecureString();

            if (str != null)
            {
                foreach (char c in str.ToCharArray())
                    sstr.AppendChar(c);
            }
      
            return sstr;
        }

        public static string DecryptSecureString(SecureString secureStr)
        {
            string str = string.Empty;

            if (secureStr != null)
            {
                SecurityPermission unmanagedCodePermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                unmanagedCodePermission.Assert();
                IntPtr ptr = Marshal.SecureStringToBSTR(secureStr);
                str = Marshal.PtrToStringBSTR(ptr);
                // The BSTR is zeroed and freed right after the managed string is read from it, so
                // the unmanaged copy does not outlive the call.
                Marshal.ZeroFreeBSTR(ptr);
            }

            return str;
        }
    }
}
