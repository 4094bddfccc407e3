/*
 * Validates layout ids, treating CurrentLayoutId as a special id that counts as a layout without
 * any lookup. Any other id must be found by the layout proxy before it is reported as "Layout".
 * Validate checks for the special id before looking at expectedType.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class LayoutParameterValueValidator : IValueValidator
    {
        /// <summary>
        /// Sentinel id that both GetItemType and Validate accept without querying the layout proxy.
        /// </summary>
        private static readonly Guid CurrentLayoutId = new Guid("00000000-0000-0000-0000-000000000000");
        private readonly ILayoutProxy _layoutProxy;

        public LayoutParameterValueValidator(ILayoutProxy layoutProxy)
        {
            _layoutProxy = layoutProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters = null)
        {
            // new Guid throws FormatException for a non-GUID id, so ids must be in GUID form
            // before the proxy is consulted at all.
            if (new Guid(itemId) != CurrentLayoutId && _layoutProxy.QueryLayout(requestContext, itemId) == null) {
                return null;
            }
            return "Layout";
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters = null)
        {
            // A value equal to CurrentLayoutId is accepted before the expectedType check, so it
            // passes whatever type is expected, even null.
            if (value.Equals(CurrentLayoutId))
                return true;

            if (expectedType == null)
                return false;

            // The two-argument call relies on the null default for parameters, which the layout
            // lookup does not use.
            return string.Equals(GetItemType(requestContext, value.ToString()), expectedType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
