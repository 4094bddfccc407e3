using System;
using System.Net;
using System.Security;

namespace VideoOS.Platform.Login
{
    /// <summary>
    /// Builds the credentials that a login uses.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// The text as a read-only secure string; null for null.
        /// </summary>
        public static SecureString ToSecureString(this string text)
        {
            if (text == null)
                return null;
            var secure = new SecureString();
            foreach (char c in text)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// The credential of a user. For Windows authentication ("Negotiate"), a user name of the form
        /// DOMAIN\user is split into domain and user, and an empty user name means the user running
        /// the process.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(string userName, SecureString password, string authType)
        {
            userName = userName ?? string.Empty;
            if (!string.Equals(authType, "Basic", StringComparison.OrdinalIgnoreCase))
            {
                if (userName.Length == 0)
                    return CredentialCache.DefaultNetworkCredentials;
                int separator = userName.IndexOf('\\');
                if (separator >= 0)
                    return new NetworkCredential(userName.Substring(separator + 1), password, userName.Substring(0, separator));
            }
            return new NetworkCredential(userName, password);
        }

        /// <summary>
        /// The credential of a user, see <see cref="BuildNetworkCredential(string, SecureString, string)"/>.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(string userName, string password, string authType)
        {
            return BuildNetworkCredential(userName, ToSecureString(password ?? string.Empty), authType);
        }

        /// <summary>
        /// The credential of a user for a server, see <see cref="BuildNetworkCredential(string, SecureString, string)"/>.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(Uri uri, string userName, SecureString password, string authType)
        {
            return BuildNetworkCredential(userName, password, authType);
        }

        /// <summary>
        /// The credential of a user for a server, see <see cref="BuildNetworkCredential(string, SecureString, string)"/>.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(Uri uri, string userName, string password, string authType)
        {
            return BuildNetworkCredential(userName, password, authType);
        }

        /// <summary>
        /// A credential cache that holds the credential of a user for a server and authentication type.
        /// </summary>
        public static CredentialCache BuildCredentialCache(Uri uri, string userName, SecureString password, string authType)
        {
            var cache = new CredentialCache();
            cache.Add(uri, authType, BuildNetworkCredential(uri, userName, password, authType));
            return cache;
        }

        /// <summary>
        /// A credential cache that holds the credential of a user for a server and authentication type.
        /// </summary>
        public static CredentialCache BuildCredentialCache(Uri uri, string userName, string password, string authType)
        {
            return BuildCredentialCache(uri, userName, ToSecureString(password ?? string.Empty), authType);
        }
    }
}
