/*
 * Splits a URL string into scheme, domain, port, path, file name, extension, query and fragment. A
 * verbose regular expression handles host-name URLs and rejects labels that begin or end with a
 * hyphen. When it does not match, System.Uri is tried, and the result is accepted only for IPv6
 * hosts; ConvertSegments splits their path segments into the same shape. Parts missing from the
 * input come back as empty strings.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// URL utility for conversions and string cleanups.
    /// </summary>
    public class UrlUtils
    {
        /// <summary>
        /// Contains url information.
        /// Full example: http://www.sub-domain.com:80/path1/path-2/path_3/file_name.htm?id=17#myFragment
        /// Minimal example: http://localhost/#
        /// </summary>
        public class UrlParts
        {
            /// <summary>
            /// Url scheme (i.e. http, ftp, ws etc.)
            /// </summary>
            public string Scheme;

            /// <summary>
            /// Url domain name (i.e. mydomain.com, my.domain.com, mydomain etc.)
            /// </summary>
            public string Domain;

            /// <summary>
            /// Port digits as text: empty when a regex-matched URL has none, but the scheme's
            /// default port from Uri for IPv6 URLs, for example "80" for http.
            /// </summary>
            public string Port;

            /// <summary>
            /// Path that follows the domain name. Paths are separated with '/'. 
            /// </summary>
            public string Path;

            /// <summary>
            /// File name. Empty if no file name is supplied.
            /// </summary>
            public string FileName;

            /// <summary>
            /// Extension. Empty if no extension is supplied.
            /// </summary>
            public string Extension;

            /// <summary>
            /// The resource name and the query are separated by ‘?’. 
            /// </summary>
            public string QueryString;

            /// <summary>
            /// The fragment is an internal reference within the resource.
            /// </summary>
            public string FragmentID;

            public UrlParts(string scheme,
                            string domain,
                            string port,
                            string path,
                            string fileName,
                            string extension,
                            string queryString,
                            string fragmentID)
            {
                Scheme = scheme;
                Domain = domain;
                Port = port;
                Path = path;
                FileName = fileName;
                Extension = extension;
                QueryString = queryString;
                FragmentID = fragmentID;
            }
        }


        #region Constants

        /// <summary>
        /// Regular expression for splitting an url into parts.
        /// </summary>
        public const string UrlRegexPattern =
            "# Regex for splitting an url into parts." +
            "# Full example: http://www.sub-domain.com:80/path1/path-2/path_3/file_name.htm?id=17#myFragment" +
            "# Minimal example: http://localhost/#" +
            "^                                     # Beginning of string\n" +
            "(?<scheme>[^:/]+)://                  # Scheme; any character except ':' or '/'. Must end with '://'\n" +
            "(?<domain>[A-Za-z0-9\\-]+(\\.[A-Za-z0-9\\-]+)*) # Domain; required, alphanum chars + '-' and '.'\n" +
            "(:(?<port>[0-9]+))?/                  # Port; optional ':' and port number followed by a required '/'\n" +
            "(?<path>(?<lastPath>[\\w\\-]+/)*)       # Path; optional, one or more alphanum + '-' chars always ends with '/'\n" +
            "((?<file>[A-Za-z0-9_\\-]+)             # File; alphanum chars\n" +
            "(\\.(?<ext>[A-Za-z0-9_\\-]+))?)?        # File extension; optional\n" +
            "(\\?(?<query>[^\\#\\./\\s]+))?            # Query, any character (except whitespace, '.' and '/') ending with '#'\n" +
            "(\\#(?<fragment>[^/\\.\\s]+))?           # Fragment, any character (except whitespace, '.' and '/')\n" +
            "$                                     # End of string";
        #endregion Constants

        #region Methods
        /// <summary>
        /// Method for splitting an Url into its different parts.
        /// </summary>
        /// <param name="url">Url to split.</param>
        /// <param name="parts">Parts returned.</param>
        /// <returns>True if successful, false if not.</returns>
        public static bool ParseUrl(String url, out UrlParts parts)
        {
            // A null url fails at once, with parts set to null as on every failure.
            if (url == null)
            {
                parts = null;
                return false;
            }

            // Testing if first is a Url
            const RegexOptions options = RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace;
            // ExplicitCapture makes only the named groups capture, and IgnorePatternWhitespace
            // makes the regex ignore the layout spaces and the # comments that run to a newline
            // inside the pattern.
            var rx = new Regex(UrlRegexPattern, options);
            Match m = null;
            // Only the regex sees the trimmed string; the Uri fallback below receives url as
            // passed.
            m = rx.Match(url.Trim());
            if (m.Success)
            {
                var domain = m.Groups["domain"].Value;
                // The domain group allows a hyphen at any position, so labels are checked here:
                // "-a.com" and "a-.com" fail.
                var domainLabels = domain.Split('.');
                foreach (var hostLabel in domainLabels)
                {
                    if (hostLabel.StartsWith("-", true, System.Globalization.CultureInfo.InvariantCulture) || hostLabel.EndsWith("-", true, System.Globalization.CultureInfo.InvariantCulture))
                    {
                        parts = null;
                        return false;
                    }
                }
                parts = new UrlParts(m.Groups["scheme"].Value,
                                     m.Groups["domain"].Value,
                                     m.Groups["port"].Value,
                                     m.Groups["path"].Value,
                                     m.Groups["file"].Value,
                                     m.Groups["ext"].Value,
                                     m.Groups["query"].Value,
                                     m.Groups["fragment"].Value);
                return true;
            }
            else
            {
                // Reached for strings the regex rejects; an absolute Uri whose host is not IPv6,
                // or a string Uri cannot parse, still fails.
                Uri uri;  //Ipv6 sites
                if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    if (uri.HostNameType == UriHostNameType.IPv6)
                    {
                        string path, file, ext;
                        ConvertSegments(uri.Segments, out path, out file, out ext);
                        // Uri.Query and Uri.Fragment include their leading "?" and "#", which
                        // RemoveFirstChar strips to match the regex form.
                        parts = new UrlParts(uri.Scheme, 
                                            uri.Host, 
                                            uri.Port.ToString(), 
                                            path, 
                                            file, 
                                            ext, 
                                            RemoveFirstChar(uri.Query), 
                                            RemoveFirstChar(uri.Fragment));

                        return true;
                    }
                }
                parts = null;
                return false;
            }
        }
        #endregion Methods

        #region Help methods

        /// <summary>
        /// Return substring of stringInput from index 1.
        /// </summary>
        /// <param name="stringInput"></param>
        /// <returns></returns>
        private static string RemoveFirstChar(string stringInput)
        {
            // Null or empty input gives an empty string rather than null.
            if (stringInput != null && stringInput.Length > 0)
            {
                return stringInput.Substring(1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Turns Uri.Segments into the regex-style path, file and extension. For example, segments
        /// "/", "dir/", "file.htm" give file "file", extension "htm" and path "/dir/", trimmed to
        /// "dir/". A last segment ending in "/" has no file name, so all segments form the path:
        /// "/", "dir/" gives "dir/".
        /// </summary>
        private static void ConvertSegments(String[] segments, out string path, out string file, out string ext)
        {
            // Null segments, or only the root segment, give three empty strings.
            if (segments == null || segments.Length == 1 & segments[0] == "/")
            {
                path = String.Empty;
                file = string.Empty;
                ext = string.Empty;
                return;
            }
            string lastSegment = string.Empty;
            if (segments.Length > 0)
            {
                // GetFileName returns an empty string for a segment ending in "/", which selects
                // the no-file branch.
                lastSegment = System.IO.Path.GetFileName(segments[segments.Length - 1]);
            }

            if (lastSegment.Length > 0)
            {
                file = System.IO.Path.GetFileNameWithoutExtension(lastSegment);
                ext = RemoveFirstChar(System.IO.Path.GetExtension(lastSegment));
                path = string.Empty;
                // Every segment except the last is concatenated; each segment already ends in "/".
                for (int i = 0; i < segments.Length - 1; i++)
                {
                    path = path + segments[i];
                }
            }
            else
            {
                file = string.Empty;
                ext = string.Empty;
                path = string.Join(String.Empty, segments);
            }
            // The root segment's leading "/" is dropped so the path matches the regex form, which
            // has none.
            if (path.Length > 0 && String.Equals(path.Substring(0, 1), "/", System.StringComparison.InvariantCulture))
            {
                path = RemoveFirstChar(path);
            }
        }

        #endregion
    }
}
