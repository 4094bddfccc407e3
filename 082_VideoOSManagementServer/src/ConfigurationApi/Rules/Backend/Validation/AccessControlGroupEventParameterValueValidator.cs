/*
 * Recognises a server group as an access-control rule group. GetItemType looks the id up and
 * returns "AccessControlRuleGroup" only when the group's PluginId equals the access-control source
 * GUID in string form, ignoring case; otherwise it returns null. Validate compares that type with
 * the expected type, also ignoring case.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class AccessControlGroupEventParameterValueValidator : IValueValidator
    {
        private readonly IMIPServerGroupProxy _serverGroupProxy;

        public AccessControlGroupEventParameterValueValidator(IMIPServerGroupProxy serverGroupProxy)
        {
            _serverGroupProxy = serverGroupProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var serverGroup = _serverGroupProxy.QueryServerGroupById(requestContext, itemId);
            if (serverGroup != null)
            {
                // Guid.ToString() gives the lowercase hyphenated form, so the case-insensitive
                // comparison also accepts a PluginId stored in upper case.
                if (SourceGuid.AccessControl.ToString().Equals(serverGroup.PluginId, StringComparison.OrdinalIgnoreCase))
                    return "AccessControlRuleGroup";
            }

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            // A null expected type fails early; an unrecognised group gives a null type, which
            // Equals also rejects.
            if (expectedType == null)
                return false;
            var valueItemType = GetItemType(requestContext, value.ToString(), parameters);
            return expectedType.Equals(valueItemType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
