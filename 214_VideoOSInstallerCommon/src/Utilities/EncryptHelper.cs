/*
 * Encrypts and decrypts passwords with Windows DPAPI in CurrentUser scope, storing the ciphertext
 * as Base64. Only the same Windows user can decrypt, and the unicodePassword flag must match on
 * both sides, since it picks the byte encoding before protection and after unprotection. Null or
 * empty input returns an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Installer.Common.Utilities
{
    public static partial class EncryptHelper
    {
        public static string EncryptPassword(string password, bool unicodePassword)
        {
            if (!string.IsNullOrEmpty(password))
            {

                byte[] entropy = { 0, 0, 0, 0, 0, 0, 0, 0 };
                byte[] data;
                if (unicodePassword)
                {
                    data = Encoding.Unicode.GetBytes(password);
                }
                else
                {
                    // Characters outside ASCII become '?' on this path, so such a password does
                    // not come back unchanged.
                    data = Encoding.ASCII.GetBytes(password);
                }
                byte[] enryptedData = ProtectedData.Protect(data, entropy,
                  DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(enryptedData);
            }
            
            return string.Empty;
        }

        public static string DecryptPassword(string encryptedPass, bool unicodePassword)
        {
            var decryptedStringValue = string.Empty;
            if (!string.IsNullOrEmpty(encryptedPass))
            {
                try
                {
                    byte[] entropy = { 0, 0, 0, 0, 0, 0, 0, 0 };
                    // Only a malformed Base64 string is caught here, logged and rethrown; a
                    // CryptographicException from Unprotect, such as for another user's data,
                    // passes to the caller unlogged.
                    byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encryptedPass), entropy,
                                             DataProtectionScope.CurrentUser);
                    if (unicodePassword)
                    {
                        decryptedStringValue = Encoding.Unicode.GetString(data);
                    }
                    else
                    {
                        decryptedStringValue = Encoding.ASCII.GetString(data);
                    }
                }
                catch (FormatException ex)
                {
                    Logging.LogManager.Write(ex);
                    Logging.LogManager.Write("The encrypted password is not a valid Base64 string.", System.Diagnostics.TraceEventType.Information);
                    throw;
                }
            }
            
                return decryptedStringValue;
            }
        }
}
