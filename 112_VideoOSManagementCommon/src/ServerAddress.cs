namespace VideoOS.Management.Common
{
    /// <summary>
    /// Convey different types of addresses used for a single Management Service.
    /// </summary>
    public class ServerAddress
    {
        /// <summary>
        /// Sets and gets address as a URL for the ServerAddress.
        /// </summary>
        public string URL { 
            get; 
            set; 
        }

        /// <summary>
        /// Returns the URL scheme in upper case, e.g. HTTP, HTTPS, VIDEOOSP2P.
        /// </summary>
        public string Scheme
        {
            get
            {
                // This throws UriFormatException for a relative or malformed URL, and
                // ArgumentNullException when URL is null, as it is after the parameterless
                // constructor.
                System.Uri u = new System.Uri(URL);
                return u.Scheme.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Sets and gets type of the ServerAddress.
        /// </summary>
        public ServerAddressType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Creates an instance of a ServerAddress object based on an URL and a ServerAddressType
        /// </summary> 
        /// <param name="url">The URL in the ServerAddress</param> 
        /// <param name="type">The ServerAddressType of the ServerAddress</param> 
        public ServerAddress(string url, ServerAddressType type)
        {
            URL = url;
            Type = type;
        }

        /// <summary>
        /// Creates an instance of a ServerAddress object based on scheme, host, port and a ServerAddressType.
        /// </summary> 
        /// <param name="scheme">The URL scheme, must be "http" or "https" in lower case.</param> 
        /// <param name="host">The URL host name (DNS name or IP address).</param> 
        /// <param name="port">The URL port number.</param> 
        /// <param name="type">The ServerAddressType of the ServerAddress.</param> 
        public ServerAddress(string scheme, string host, int port, ServerAddressType type)
        {
            // UriBuilder throws on an unknown scheme or invalid host. ToString may drop the port
            // when it equals the scheme default, for example 80 for http.
            System.UriBuilder uriBuilder = new System.UriBuilder();
            uriBuilder.Scheme = scheme;
            uriBuilder.Host = host;
            uriBuilder.Port = port;
            URL = uriBuilder.Uri.ToString();
            Type = type;
        }

        /// <summary>
        /// Creates an instance of a ServerAddress object based on an URL, assumes ServerAddressType internal.
        /// </summary>
        /// <param name="url">The URL in the ServerAddress.</param> 
        public ServerAddress(string url)
            : this(url, ServerAddressType.Internal)
        {
        }

        /// <summary>
        /// Creates an instance of an "empty" ServerAddress object.
        /// </summary>
        public ServerAddress()
            : this(null, ServerAddressType.Internal)
        {
        }

        /// <summary>
        /// Function to vaildate an URL for the ServerAddress
        /// <para>This function will not try to make a connection, it only validates the syntax of the url</para>
        /// </summary>
        /// <param name="url">url to validate.</param>
        /// <param name="allowHttps">Allow https.</param>
        /// <returns>true if valid url.</returns>
        public static bool ValidateUrl(string url, bool allowHttps)
        {
            // Only absolute URIs pass, so "host:8080/path" without a scheme is rejected.
            if (System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri output))
            {
                //Has valid scheme
                if ((string.Equals(output.Scheme, System.Uri.UriSchemeHttp, System.StringComparison.OrdinalIgnoreCase) || 
                    (string.Equals(output.Scheme, System.Uri.UriSchemeHttps, System.StringComparison.OrdinalIgnoreCase) && allowHttps)))
                {
                    // http is always accepted, and https only when allowHttps is true. Scheme
                    // comparison ignores case.
                    return true;
                }

                return false; // has a scheme but not valid scheme
            }

            return false;

        }

    }
}
