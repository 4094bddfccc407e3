/*
 * Validates plugin server-group ids. GetItemType reports a fixed "DRARIVELKind" type for any group
 * the proxy finds, while Validate compares the expected type with the group's own Kind, ignoring
 * case. Both treat ServerGroupNotFoundException like a null result, so a missing group gives a
 * null type or false instead of an exception.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class PluginGroupItemParameterValueValidator : IValueValidator
    {
        private IMIPServerGroupProxy _drarivelServerGroupProxy;

        public PluginGroupItemParameterValueValidator(IMIPServerGroupProxy drarivelServerGroupProxy)
        {
            _drarivelServerGroupProxy = drarivelServerGroupProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            try
            {
                var drarivelServerGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, itemId);
                // Any existing group gets this one type regardless of its Kind.
                if (drarivelServerGroup != null)
                    return "DRARIVELKind";
            }
            catch (ServerGroupNotFoundException)
            {
                // do nothing
            }

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            DRARIVELServerGroup valueDrarivelServerGroup = null;
            try
            {
                valueDrarivelServerGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, value.ToString());
            }
            catch (ServerGroupNotFoundException)
            {
                // do nothing
                // return false in that case
            }

            // Covers both a null result and a caught not-found exception, which leaves the
            // variable null.
            if (valueDrarivelServerGroup == null)
                return false;

            // The expected type is matched against the group's Kind; for example, an expected type
            // "X" passes only when Kind is "X" in any letter case.
            return expectedType.Equals(valueDrarivelServerGroup.Kind, StringComparison.OrdinalIgnoreCase);
        }
    }
}
