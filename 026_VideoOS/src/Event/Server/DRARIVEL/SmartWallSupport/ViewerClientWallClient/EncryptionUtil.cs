/*
 * Converts between plain strings and SecureString for the password held by ConnectionSettings.
 * EncryptString copies the characters one at a time into a new SecureString, and gives an empty
 * one for null input. DecryptSecureString copies the secure contents into an unmanaged BSTR, reads
 * a managed string from it, then zeroes and frees that buffer, and returns an empty string for
 * null.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient
{
    public static class EncryptionUtil
    {
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str")]
        public static SecureString EncryptString(string str)
        {
            var value = new SecureString();
            if (str != null)
            {
                foreach (var ch in str.ToCharArray())
                {
                    value.AppendChar(ch);
                }
            }
            return value;
        }

        public static string DecryptSecureString(SecureString secureStr)
        {
            var strValue = string.Empty;
            if (secureStr != null)
            {
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                IntPtr pstr = Marshal.SecureStringToBSTR(secureStr);
                strValue = Marshal.PtrToStringBSTR(pstr);
                // Zeroing before freeing keeps the plain text from lingering in unmanaged memory.
                Marshal.ZeroFreeBSTR(pstr);
            }
            return strValue;
        }
    }
}
