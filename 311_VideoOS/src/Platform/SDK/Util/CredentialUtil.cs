/*
 * Reads, re-keys and compares the network credentials that a CredentialCache stores under the
 * "Basic" and "Negotiate" authentication types. UpdateCredentialCacheUri relies on
 * ConvertCredentialCacheToNetworkCredential to learn which of the two types holds the credential,
 * so it can move the entry under the same type. AreNetworkCredentialsEqual checks domain, user
 * name and password, and decrypts secure passwords through EncryptionUtil to compare them.
 */
using System;
using System.Net;
using System.Security;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Util
{
    internal class CredentialUtil
    {
        /// <summary>
        /// Changes the <paramref name="oldUri"/> key to <paramref name="newUri" /> in
        /// <paramref name="credentialCache"/>.
        /// </summary>
        /// <param name="oldUri">oldUri</param>
        /// <param name="newUri">newUri</param>
        /// <param name="credentialCache">credentialCache</param>
        public static void UpdateCredentialCacheUri(Uri oldUri, Uri newUri, CredentialCache credentialCache)
        {
            // isBasic says which authentication type the credential was found under, and the
            // Remove and Add calls below must use that same type key.
            var networkCredential = ConvertCredentialCacheToNetworkCredential(oldUri, credentialCache, out bool isBasic);
            string authenticationType = isBasic ? "Basic" : "Negotiate";
            // Removing before adding keeps the call valid when oldUri and newUri are the same,
            // because CredentialCache.Add rejects a URI and type pair that is already present.
            credentialCache.Remove(oldUri, authenticationType);
            credentialCache.Add(newUri, authenticationType, networkCredential);
        }

        public static NetworkCredential ConvertCredentialCacheToNetworkCredential(Uri uri, CredentialCache cc, out bool isBasic)
        {
            isBasic = false;
            // Basic is tried first, so when both types are stored for the URI the Basic credential
            // wins and isBasic is true.
            var networkCredential = cc.GetCredential(uri, "Basic");
            if (networkCredential != null)
            {
                isBasic = true;
                return networkCredential;
            }
            // This is the Negotiate fallback: if neither type is stored, the result is null and
            // isBasic stays false.
            networkCredential = cc.GetCredential(uri, "Negotiate");
            return networkCredential;
        }

        public static bool AreNetworkCredentialsEqual(NetworkCredential nc1, NetworkCredential nc2)
        {
            // The domain is compared ignoring case, but the user name is compared with exact case.
            // Both credentials must be non-null.
            return string.Equals(nc1.Domain, nc2.Domain, StringComparison.OrdinalIgnoreCase)
                   && string.Equals(nc1.UserName, nc2.UserName)
                   && ArePasswordsEqual(nc1, nc2);
        }

        private static bool ArePasswordsEqual(NetworkCredential nc1, NetworkCredential nc2)
        {
            if (!string.Equals(nc1.Password, nc2.Password))
            {
                return false;
            }

            // both secure password are nulls, they are equal
            if (nc1.SecurePassword == null && nc2.SecurePassword == null)
            {
                return true;
            }

            if (nc1.SecurePassword != null && nc2.SecurePassword != null)
            {
                // Different lengths settle the answer without decrypting either secure password.
                if (nc1.SecurePassword.Length != nc2.SecurePassword.Length)
                {
                    return false;
                }

                var tempString1 = EncryptionUtil.DecryptSecureString(nc1.SecurePassword);
                var tempString2 = EncryptionUtil.DecryptSecureString(nc2.SecurePassword);

                return string.Equals(tempString1, tempString2);
            }

            // Exactly one secure password being null counts as unequal.
            return false;
        }
    }
}
