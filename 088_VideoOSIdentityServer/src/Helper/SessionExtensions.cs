/*
 * Stores flags in ISession as integers: a flag is set with an int, reads as true only when the
 * value is exactly 1, and is cleared by removing its key.
 */
using Microsoft.AspNetCore.Http;

namespace VideoOS.IdentityServer.Helper
{
    public static class SessionExtensions
    {
        public const string ExpireSession = nameof(ExpireSession);
        public const string CancelSession = nameof(CancelSession);

        public static void SetSessionIntValue(this ISession session, string key, int value)
        {
            session.SetInt32(key, value);
        }

        public static bool GetSessionBoolValue(this ISession session, string key)
        {

            // A missing key reads as false, and so does any stored value other than 1.
            return session.GetInt32(key) == 1;
        }

        public static void DeleteSessionValue(this ISession session, string key)
        {
            session.Remove(key);
        }
    }
}
