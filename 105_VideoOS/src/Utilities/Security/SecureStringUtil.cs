using System;
using System.Runtime.InteropServices;
using System.Security;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Provides extension methods for the <see cref="SecureString"/> type.
    /// </summary>
    public static class SecureStringUtil
    {
        /// <summary>
        /// Convert a standard string to a SecureString.
        /// </summary>
        /// <param name="value">Standard string</param>
        /// <returns>SecureString</returns>
        public static SecureString EncryptString(this string value)
        {
            // A null value yields an empty SecureString, never null; the caller owns and disposes
            // the result.
            var secString = new SecureString();
            try
            {
                if (value != null)
                {
                    foreach (char c in value.ToCharArray())
                    {
                        secString.AppendChar(c);
                    }
                }
            }
            catch
            {
                // On failure the partly filled SecureString is disposed before rethrowing, so no
                // half-built instance escapes.
                secString.Dispose();
                throw;
            }
            return secString;
        }

        /// <summary>
        /// Decrypt a SecureString
        /// </summary>
        /// <param name="secureString">SecureString</param>
        /// <returns>String</returns>
        public static string DecryptSecureString(this SecureString secureString)
        {
            // A null input yields an empty string. The returned value is an ordinary managed
            // string that cannot be zeroed; only the BSTR is cleared.
            string value = string.Empty;
            if (secureString != null)
            {
                IntPtr bstrptr = Marshal.SecureStringToBSTR(secureString);
                value = Marshal.PtrToStringBSTR(bstrptr);
                Marshal.ZeroFreeBSTR(bstrptr);
            }
            return value;
        }
    }
}
