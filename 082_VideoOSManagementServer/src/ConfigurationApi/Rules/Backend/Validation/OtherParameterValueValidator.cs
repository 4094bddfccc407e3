/*
 * Classifies the system itself. GetItemType returns "System" for a null or empty id, or for one
 * that parses as SourceGuid.Server, and null for anything else.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class OtherParameterValueValidator : IValueValidator
    {
        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            // An empty id counts as the system, so Validate accepts a value whose string form is
            // empty when "System" is expected.
            if (string.IsNullOrEmpty(itemId) || (Guid.TryParse(itemId, out var guid) && guid.Equals(SourceGuid.Server)))
                return "System";

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            // Exact, case-sensitive match against the expected type.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }
    }
}
