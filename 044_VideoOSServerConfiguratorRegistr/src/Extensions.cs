using System;
using System.Security;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    /// <summary>
    /// Protects credential passwords with DPAPI, using the LocalMachine scope and no extra entropy.
    /// </summary>
    public static class Extensions
    {
        /// <exception cref="CryptographicException">There is a problem encrypting the string Representation of this SecureString</exception>
        public static byte[] EncryptCredentialPassword(this SecureString password)
        {
            // The password has to exist as a managed string briefly, and that string cannot be
            // wiped.
            var decrypted = DecryptSecureString(password).Encode();
            // DPAPI works on bytes, so the text is UTF-8 encoded first. Decrypting must decode
            // with the same encoding.
            return ProtectedData.Protect(decrypted, null, DataProtectionScope.LocalMachine);
        }

        /// <exception cref="CryptographicException">There is a problem decrypting the string Representation of this SecureString</exception>
        public static SecureString DecryptCredentialPassword(this byte[] encryptedPassword)
        {
            // Bytes protected on another machine, or under a different scope, fail here with
            // CryptographicException.
            return EncryptString(ProtectedData.Unprotect(encryptedPassword, null, DataProtectionScope.LocalMachine).Decode());
        }

        /// <exception cref="OutOfMemoryException">There is insufficient memory to add the character to the current instance.</exception>
        /// <exception cref="System.ArgumentException">The character is a surrogate. For more information, see the System.Char.IsSurrogate(System.Char) method.</exception>
        /// <exception cref="System.InvalidOperationException">This method attempted to modify a read-only System.Security.SecureString.</exception>
        /// <exception cref="System.ObjectDisposedException">System.Security.SecureString has already been disposed.</exception>
        private static SecureString EncryptString(this string value)
        {
            // A null value gives an empty, writable SecureString.
            var secureString = new SecureString();
            try
            {
                if (value != null)
                {
                    foreach (var character in value.ToCharArray())
                    {
                        secureString.AppendChar(character);
                    }
                }
            }
            catch (Exception)
            {
                // If appending fails, the partly filled SecureString is disposed so it does not
                // leak.
                secureString.Dispose();
                throw;
            }

            return secureString;
        }

        private static string DecryptSecureString(this SecureString secureString)
        {
            // A null SecureString gives an empty string, so the encryption step encrypts an empty
            // password.
            var value = string.Empty;

            if (secureString != null)
            {
                var valuePtr = IntPtr.Zero;
                try
                {
                    valuePtr = Marshal.SecureStringToBSTR(secureString);
                    value = Marshal.PtrToStringBSTR(valuePtr);
                }
                finally
                {
                    // The unmanaged copy is zeroed before it is freed. ZeroFreeBSTR accepts
                    // IntPtr.Zero if the conversion threw before assigning.
                    Marshal.ZeroFreeBSTR(valuePtr);
                }
            }

            return value;
        }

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
