/*
 * Recognises the fixed external source. GetItemType returns "External" only when the id parses as
 * a GUID equal to SourceGuid.External, and Validate requires that result to equal the expected
 * type.
 */
using System;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using System.Collections.Generic;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class ExternalParameterValueValidator : IValueValidator
    {
        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            // A non-GUID id fails TryParse and falls through to null without throwing.
            if (Guid.TryParse(itemId, out Guid guid)
                && SourceGuid.External.Equals(guid))
                return "External";

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            // The comparison uses ==, so it is case-sensitive, unlike the validators that use
            // OrdinalIgnoreCase.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }
    }
}
