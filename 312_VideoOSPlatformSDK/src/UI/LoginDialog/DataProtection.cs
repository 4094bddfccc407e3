/*
 * Encrypts a SecureString into a Base64 string and back using Windows DPAPI (ProtectedData) with
 * CurrentUser scope, so only the same Windows user can decrypt the result. The text is encoded as
 * UTF-16 on both sides.
 */
using System;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    // The platform's login helpers; the SDK's namespace VideoOS.Platform.SDK.Util would hide them.
    using Util = VideoOS.Platform.Login.Util;

    internal static class DataProtection
    {
        internal static string Protect(SecureString data)
        {
            // A null input gives an empty string rather than ciphertext.
            if (data == null)
                return string.Empty;

            byte[] plainText = Encoding.Unicode.GetBytes(new NetworkCredential(string.Empty, data).Password);
            // Unprotect must pass the same entropy bytes, or decryption fails.
            byte[] optionalEntropy = { 0 };
            return Convert.ToBase64String(ProtectedData.Protect(plainText, optionalEntropy, DataProtectionScope.CurrentUser));
        }

        internal static SecureString Unprotect(string data)
        {
            byte[] ciphertext = Convert.FromBase64String(data);
            byte[] optionalEntropy = { 0 };
            byte[] plaintext = ProtectedData.Unprotect(ciphertext, optionalEntropy, DataProtectionScope.CurrentUser);
            // Decodes with Encoding.Unicode to match Protect; using any other encoding would
            // garble the recovered password.
            return Util.ToSecureString(Encoding.Unicode.GetString(plaintext));
        }
    }
}
