namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Forwarded-header settings that name which proxies are accepted.
    /// </summary>
    public class ProxySettings
    {
        /// <summary>
        /// Limits the number of entries that this middleware will process.
        /// </summary>
        public int ForwardLimit { get; set; } = 1;

        /// <summary>
        /// IP addresses of proxies that this middleware should accept forwarding request from. IPv6 supported.
        /// </summary>
        public List<string> KnownProxies { get; set; } = new();

        /// <summary>
        /// IP networks that this middleware should accept forwarding request from. IPv6 supported. 
        /// CIDR notation used e.g.: "10.0.0.0/16", "fe80::/10" etc. 
        /// </summary>
        public Dictionary<string, int> KnownNetworks { get; set; } = new();
    }
}
