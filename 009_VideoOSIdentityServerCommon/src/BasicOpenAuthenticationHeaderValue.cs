/*
 * Builds an HTTP Basic authorization header whose parameter is the Base64 of the UTF-8 bytes of
 * the URL-encoded user name and password, joined by a colon.
 */
using System;
using System.Globalization;
using System.Net.Http.Headers;

namespace VideoOS.IdentityServer.Common
{
    public class BasicOpenAuthenticationHeaderValue : AuthenticationHeaderValue
    {
        public BasicOpenAuthenticationHeaderValue(string userName, string password) :
            base("Basic", EncodeCredential(userName, password))
        {
        }

        private static string EncodeCredential(string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(userName)) throw new ArgumentNullException("userName");

            // A null password is treated as empty, so user "bob" gives the text "bob:" before
            // Base64.
            if (password == null) password = "";

            var encoding = System.Text.Encoding.UTF8;
            string credential = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", UrlEncode(userName), UrlEncode(password));
            return Convert.ToBase64String(encoding.GetBytes(credential));
        }

        private static string UrlEncode(string value)
        {
            if (String.IsNullOrEmpty(value)) return String.Empty;

            // Spaces come back as %20 and are rewritten to plus, so "a b" becomes "a+b"; a colon
            // becomes %3A, which keeps the separator unambiguous.
            return Uri.EscapeDataString(value).Replace("%20", "+");
        }
    }
}
