using System.Security.Principal;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.Helpers
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// The HTTP.sys URL reservations (URL ACLs) that let the service's account listen on its ports, over the
    /// utilities' HTTP.sys configuration.
    /// </summary>
    public static class HttpNamespaceInstaller
    {
        /// <summary>
        /// Reserves scheme://+:port/ for <paramref name="accountName"/> (listen rights), replacing any
        /// reservation of that prefix.
        /// </summary>
        public static void SetReservation(string scheme, ushort port, string accountName)
        {
            var identity = (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
            HttpConfigFactory.Instance.CreateConfig().EnforceUrlReservation(
                CreatePrefix(scheme, port), new UrlReservationAccessControlEntry(identity, true, false));
        }

        /// <summary>
        /// Removes the reservation of scheme://+:port/; a failure is logged and not thrown.
        /// </summary>
        public static void DeleteReservationNoThrow(string scheme, ushort port)
        {
            try
            {
                HttpConfigFactory.Instance.CreateConfig().DeleteUrlReservation(CreatePrefix(scheme, port));
            }
            catch (System.Exception ex)
            {
                Log.Error(nameof(HttpNamespaceInstaller) + "." + nameof(DeleteReservationNoThrow), ex.Message);
            }
        }

        private static UrlPrefix CreatePrefix(string scheme, ushort port)
        {
            var urlScheme = scheme == System.Uri.UriSchemeHttps ? UrlScheme.Https : UrlScheme.Http;
            return UrlPrefix.CreateStrongWildcard(urlScheme, port, "/");
        }
    }
}
