/*
 * Accepts a site id when the site proxy finds a site. GetItemType returns "Site" for it and null
 * otherwise, and Validate requires that result to equal the expected type exactly, with case.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class SiteParameterValueValidator : IValueValidator
    {
        private readonly ISiteProxy _siteProxy;

        public SiteParameterValueValidator(ISiteProxy siteProxy)
        {
            _siteProxy = siteProxy;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters = null)
        {
            if (expectedType == null)
                return false;
            // A null expected type returns false before any site lookup is made.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters = null)
        {
            var monitor = _siteProxy.QuerySite(requestContext, itemId);
            // The query result is only tested for null; any found site gives "Site".
            return monitor != null ? "Site" : null;
        }
    }
}
