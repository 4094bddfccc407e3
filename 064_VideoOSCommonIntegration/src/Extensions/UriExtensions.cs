using System;

namespace VideoOS.Common.Integration.Extensions
{
    /// <summary>
    /// Extensions methods for the <see cref="Uri"/> class.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Given an <see cref="Uri"/>, update the scheme portion of the Uri with a new value.
        /// </summary>
        /// <param name="uri">Original Uri to modify.</param>
        /// <param name="scheme">Scheme new value.</param>
        /// <returns>Updated <see cref="Uri"/>.</returns>
        public static Uri SetScheme(this Uri uri, string scheme)
        {
            // UriBuilder keeps the original port. Changing only the scheme, for example http to
            // https, leaves an explicit or default port such as 80 in place.
            return new UriBuilder(uri)
            {
                Scheme = scheme
            }.Uri;
        }

        /// <summary>
        /// Given an <see cref="Uri"/>, update the port portion of the Uri with a new value.
        /// </summary>
        /// <param name="uri">Original Uri to modify.</param>
        /// <param name="port">Port new value.</param>
        /// <returns>Updated <see cref="Uri"/>.</returns>
        public static Uri SetPort(this Uri uri, int port)
        {
            // Setting -1 makes UriBuilder use the scheme's default port.
            return new UriBuilder(uri)
            {
                Port = port
            }.Uri;
        }
    }
}
