/*
 * Limits rule message text to at most 200 characters of the value's string form. There is no item
 * type, so GetItemType returns null.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class MessageTextParameterValueValidator : IValueValidator
    {
        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType = null, IDictionary<string, RuleParameter> parameters = null)
        {
            // A 200-character text passes and a 201-character text fails; an empty text passes.
            return value.ToString().Length <= 200;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            return null;
        }
    }
}
