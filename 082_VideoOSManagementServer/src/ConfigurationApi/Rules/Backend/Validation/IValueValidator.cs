/*
 * Checks one value against an expected type name, and resolves an item id to its type string; both
 * calls take the request context and the rule's parameters.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    interface IValueValidator
    {
        bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType,
            IDictionary<string, RuleParameter> parameters);

        string GetItemType(IGeminiRequestContext requestContext, string itemId,
            IDictionary<string, RuleParameter> parameters);
    }
}
