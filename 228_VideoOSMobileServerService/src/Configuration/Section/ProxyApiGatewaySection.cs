/*
 * Maps the proxy API gateway configuration: an on/off flag, an alias, a list of endpoints each
 * with a secured flag, and a whitelist of method and URI pairs. GetEndpoints and
 * RequiresAuthorization both put the alias into the "{alias}" placeholder of each endpoint, so
 * each endpoint is written once and resolved against whatever alias is set. GetWhitelist turns
 * each entry into a URI paired with an HttpMethod.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using VideoOS.Mobile.Server.Service.Configuration.Element;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// One endpoint entry. "endpoint" is required, while "secured" may be left out.
    /// </summary>
    public class ProxyApiGatewayEndpointElement : ConfigurationElement
    {
        [ConfigurationProperty("secured", IsRequired = false)]
        public bool RequiresAuthentication
        {
            get { return (bool)this["secured"]; }
            set { this["secured"] = value; }
        }

        [ConfigurationProperty("endpoint", IsRequired = true)]
        public string Endpoint
        {
            get { return (string)this["endpoint"]; }
            set { this["endpoint"] = value; }
        }
    }

    /// <summary>
    /// One whitelist entry pairing an HTTP method name with a URI. Both attributes are required.
    /// </summary>
    public class ProxyApiGatewayWhitelistElement : ConfigurationElement
    {
        [ConfigurationProperty("method", IsRequired = true)]
        public string Method
        {
            get { return (string)this["method"]; }
            set { this["method"] = value; }
        }

        [ConfigurationProperty("uri", IsRequired = true)]
        public string Uri
        {
            get { return (string)this["uri"]; }
            set { this["uri"] = value; }
        }
    }

    public class ProxyApiGatewaySection : ConfigurationSection
    {
        /// <summary>
        /// Both the enabled flag and the alias must appear in the section.
        /// </summary>
        [ConfigurationProperty("enabled", IsRequired = true)]
        public bool IsEnabled
        {
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        [ConfigurationProperty("alias", IsRequired = true)]
        public string Alias
        {
            get { return (string)this["alias"]; }
            set { this["alias"] = value; }
        }

        [ConfigurationProperty("Endpoints", IsRequired = true)]
        [ConfigurationCollection(typeof(ProxyApiGatewayEndpointElement), AddItemName = "add", ClearItemsName = "clear", RemoveItemName = "remove")]
        public GenericConfigurationElementCollection<ProxyApiGatewayEndpointElement> Endpoints
        {
            get { return (GenericConfigurationElementCollection<ProxyApiGatewayEndpointElement>)this["Endpoints"]; }
            set { this["Endpoints"] = value; }
        }

        /// <summary>
        /// Returns the endpoints in configuration order with "{alias}" replaced. With alias "gw",
        /// "/api/{alias}/events" becomes "/api/gw/events".
        /// </summary>
        public IEnumerable<string> GetEndpoints()
        {
            List<string> endpoints = new List<string>(Endpoints.Count);
            foreach (ProxyApiGatewayEndpointElement endpoint in Endpoints)
            {
                endpoints.Add(endpoint.Endpoint.Replace("{alias}", this.Alias));
            }
            return endpoints;
        }

        [ConfigurationProperty("Whitelist", IsRequired = true)]
        [ConfigurationCollection(typeof(ProxyApiGatewayWhitelistElement), AddItemName = "add", ClearItemsName = "clear", RemoveItemName = "remove")]
        public GenericConfigurationElementCollection<ProxyApiGatewayWhitelistElement> Whitelist
        {
            get { return (GenericConfigurationElementCollection<ProxyApiGatewayWhitelistElement>)this["Whitelist"]; }
            set { this["Whitelist"] = value; }
        }

        public IEnumerable<Tuple<string, HttpMethod>> GetWhitelist()
        {
            // Unlike the endpoints, each whitelist URI is returned as written, with no alias
            // substitution.
            List<Tuple<string, HttpMethod>> whitelist = new List<Tuple<string, HttpMethod>>(Whitelist.Count);
            foreach (ProxyApiGatewayWhitelistElement whitelistElement in Whitelist)
            {
                // The method name is lower-cased and trimmed first, so " GET " becomes "get".
                string method = whitelistElement.Method.ToLower().Trim();
                whitelist.Add(new Tuple<string, HttpMethod>(whitelistElement.Uri, new HttpMethod(method)));
            }
            return whitelist;
        }

        /// <summary>
        /// Matches on a case-insensitive substring of the path, and the first matching endpoint in
        /// configuration order wins. Endpoints are compared with {alias} replaced by Alias. Returns
        /// false when nothing matches.
        /// </summary>
        internal bool RequiresAuthorization(Uri url)
        {
            bool requiresAuthorization = false;
            // The loop stops at the first hit, so a short endpoint listed earlier hides longer
            // ones after it. If "/api" comes before "/api/secure", the secured flag of "/api"
            // decides both.
            foreach (ProxyApiGatewayEndpointElement endpointElement in Endpoints)
            {
                // Example: with alias "gw" and a secured endpoint "/{alias}/Events", the path
                // "/GW/events/5" lower-cases to "/gw/events/5". That contains "/gw/events", so
                // true is returned.
                if (url.AbsolutePath.ToLower().Contains(endpointElement.Endpoint.Replace("{alias}", this.Alias).ToLower()))
                {
                    requiresAuthorization = endpointElement.RequiresAuthentication;
                    break;
                }
            }
            return requiresAuthorization;
        }
    }
}
