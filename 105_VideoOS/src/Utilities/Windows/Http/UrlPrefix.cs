using System;
using System.Globalization;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// An HTTP.sys url prefix such as <c>https://+:443/path/</c>: scheme, host (or the wildcards
    /// '+' and '*'), port and path.
    /// </summary>
    public sealed class UrlPrefix
    {
        private const string StrongWildcardHost = "+";

        private UrlPrefix(UrlScheme scheme, string host, ushort port, string path)
        {
            Scheme = scheme;
            Host = host;
            Port = port;
            Path = path;
        }

        /// <summary>
        /// The scheme
        /// </summary>
        public UrlScheme Scheme { get; }

        /// <summary>
        /// The host part: a name, an address or a wildcard
        /// </summary>
        public string Host { get; }

        /// <summary>
        /// The port
        /// </summary>
        public ushort Port { get; }

        /// <summary>
        /// The path, starting with a slash
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Creates a strong wildcard prefix (host '+'), which takes every request to the port and path.
        /// </summary>
        public static UrlPrefix CreateStrongWildcard(UrlScheme scheme, ushort port, string path)
        {
            if (path == null) { throw new ArgumentNullException("path"); }
            return new UrlPrefix(scheme, StrongWildcardHost, port, path.StartsWith("/", StringComparison.Ordinal) ? path : "/" + path);
        }

        /// <summary>
        /// Parses a prefix as HTTP.sys lists it, e.g. <c>http://+:80/Temporary_Listen_Addresses/</c>.
        /// </summary>
        /// <exception cref="FormatException">The text is not a url prefix with a scheme, a host and a port.</exception>
        public static UrlPrefix Parse(string prefix)
        {
            if (prefix == null) { throw new ArgumentNullException("prefix"); }

            int schemeEnd = prefix.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0) { throw new FormatException("Missing scheme in url prefix: " + prefix); }

            UrlScheme scheme;
            string schemeText = prefix.Substring(0, schemeEnd);
            if (string.Equals(schemeText, "http", StringComparison.OrdinalIgnoreCase)) { scheme = UrlScheme.Http; }
            else if (string.Equals(schemeText, "https", StringComparison.OrdinalIgnoreCase)) { scheme = UrlScheme.Https; }
            else { throw new FormatException("Unknown scheme in url prefix: " + prefix); }

            int hostStart = schemeEnd + 3;
            int pathStart = prefix.IndexOf('/', hostStart);
            string hostAndPort = pathStart < 0 ? prefix.Substring(hostStart) : prefix.Substring(hostStart, pathStart - hostStart);
            string path = pathStart < 0 ? "/" : prefix.Substring(pathStart);

            // The last colon separates the port, so that IPv6 hosts in brackets keep theirs.
            int portSeparator = hostAndPort.LastIndexOf(':');
            ushort port;
            if (portSeparator <= 0 || hostAndPort.EndsWith("]", StringComparison.Ordinal) ||
                !ushort.TryParse(hostAndPort.Substring(portSeparator + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
                throw new FormatException("Missing port in url prefix: " + prefix);
            }

            return new UrlPrefix(scheme, hostAndPort.Substring(0, portSeparator), port, path);
        }

        /// <summary>
        /// The prefix in the form HTTP.sys takes, e.g. <c>https://+:443/</c>.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}://{1}:{2}{3}",
                                 Scheme == UrlScheme.Https ? "https" : "http", Host, Port, Path);
        }
    }
}
