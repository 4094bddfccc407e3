using System;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Utility class to manage API paths.
    /// </summary>
    public class UriManager
    {
        private readonly string _schemeToUse;

        /// <summary>
        /// Initializes a new instance of the <see cref="UriManager"/>.
        /// </summary>
        /// <param name="useSecureScheme">Indicates whether to use secure scheme (https).</param>
        public UriManager(bool useSecureScheme)
        {
            // The scheme is fixed per instance, so one manager always builds either all https or
            // all http addresses.
            _schemeToUse = useSecureScheme ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
        }

        /// <summary>
        /// Form absolute uri.
        /// </summary>
        /// <param name="host">Host value.</param>
        /// <param name="port">Port value.</param>
        /// <returns></returns>
        public Uri FormAbsolute(string host, int port)
        {
            return this.FormAbsolute(host, port, null);
        }

        /// <summary>
        /// Form absolute uri.
        /// </summary>
        /// <param name="host">Host value.</param>
        /// <param name="port">Port value.</param>
        /// <param name="path">Path suffix.</param>
        /// <returns></returns>
        public Uri FormAbsolute(string host, int port, string path)
        {
            // A null path yields the root path; UriBuilder throws for an invalid host or a port
            // outside -1 to 65535.
            return new UriBuilder(_schemeToUse, host, port, path).Uri;
        }

        /// <summary>
        /// Form uri link using wildcard for host part.
        /// </summary>
        /// <param name="port">Port value.</param>
        /// <returns></returns>
        public string FormWithWildcard(int port)
        {
            return FormattableString.Invariant($"{_schemeToUse}{Uri.SchemeDelimiter}+:{port}/");
        }
    }
}
