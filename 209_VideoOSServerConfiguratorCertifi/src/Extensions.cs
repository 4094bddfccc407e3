using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Helper methods for moving passwords stored in <related cref="SecureString"/>
    /// to something not a secure string.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Encrypting the secure secureString so it can be exposed or serialized.
        /// </summary>
        /// <param name="password">secure string holding a password</param> 
        public static byte[] EncryptCredentialPassword(this SecureString password)
        {
            // The password briefly exists as a managed string and as UTF-8 bytes before it is
            // protected. A null SecureString gives an empty string, which is still encrypted.
            return ProtectedData.Protect(password.DecryptSecureString().Encode(), null, DataProtectionScope.LocalMachine);
        }

        /// <summary>
        /// Set a <related cref="SecureString"/> based on an encrypted password
        /// </summary>
        /// <param name="encryptedPassword">encrypted password</param> 
        public static SecureString DecryptCredentialPassword(this byte[] encryptedPassword)
        {
            // Throws CryptographicException if the bytes were protected on another machine or were
            // altered.
            return Decode(ProtectedData.Unprotect(encryptedPassword, null, DataProtectionScope.LocalMachine)).EncryptString();
        }

        /// <summary>
        /// Set a <related cref="SecureString"/> based on a string - don't leave the
        /// original string exposed or it will be put in the file somewhere.
        /// </summary>
        /// <param name="value">string to convert</param> 
        private static SecureString EncryptString(this string value)
        {
            // The caller owns the returned SecureString and must dispose of it.
            SecureString secureString = new SecureString();
            try
            {
                if (value != null)
                {
                    foreach (char c in value.ToCharArray())
                    {
                        secureString.AppendChar(c);
                    }
                }
            }

            catch (Exception)
            {
                // Disposed on failure so a partly filled secure string is not left behind
                // undisposed.
                secureString.Dispose();
                throw;
            }

            return secureString;
        }

        /// <summary>
        /// Return a string based on a <related cref="SecureString"/>
        /// </summary>
        /// <param name="secureString">string to convert</param> 
        private static string DecryptSecureString(this SecureString secureString)
        {
            // A null input gives an empty string instead of throwing.
            string stringValue = string.Empty;
            if (secureString != null)
            {
                IntPtr valuePtr = Marshal.SecureStringToBSTR(secureString);
                stringValue = Marshal.PtrToStringBSTR(valuePtr);
                // The unmanaged BSTR is zeroed before it is freed, but the managed copy in
                // stringValue stays in memory until it is collected.
                Marshal.ZeroFreeBSTR(valuePtr);
            }

            return stringValue;
        }

        /// <summary>
        /// UTF-8 is used here and in Decode, so both must stay the same for a password to
        /// round-trip.
        /// </summary>
        private static byte[] Encode(this string encodedText)
        {
            return Encoding.UTF8.GetBytes(encodedText);
        }

        private static string Decode(this byte[] decoded)
        {
            return Encoding.UTF8.GetString(decoded);
        }
    }
}
