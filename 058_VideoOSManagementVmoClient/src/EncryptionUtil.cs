/*
 * Converts passwords between plain strings and SecureString for ConnectionSettings. Encoding
 * appends each character; decoding copies the contents to an unmanaged BSTR, reads it back as a
 * string, then zeroes and frees the BSTR.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace VideoOS.Management.VmoClient
{
    internal static class EncryptionUtil
    {
        public static SecureString EncryptString(string str)
        {
            var secureStr = new SecureString();
            // Null input yields an empty SecureString rather than null.
            if (str != null)
            {
                foreach (char c in str.ToCharArray())
                {
                    secureStr.AppendChar(c);
                }
            }
            return secureStr;
        }

        public static string DecryptSecureString(SecureString secureStr)
        {
            string str = string.Empty;
            if (secureStr != null)
            {
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                var unmanagedString = Marshal.SecureStringToBSTR(secureStr);
                str = Marshal.PtrToStringBSTR(unmanagedString);
                Marshal.ZeroFreeBSTR(unmanagedString);
            }
            return str;
        }
    }
}
