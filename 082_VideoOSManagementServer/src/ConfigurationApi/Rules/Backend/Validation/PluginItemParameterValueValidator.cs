/*
 * Validates plugin object ids in the same way as the server-group variant. GetItemType returns a
 * fixed "DRARIVELItem" for any object found, and Validate matches the expected type against the
 * object's Kind, ignoring case. DRARIVELObjectNotFoundException is swallowed in both, so a missing
 * object gives null or false.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class PluginItemParameterValueValidator : IValueValidator
    {
        private IMIPObjectProxy _drarivelObjectProxy;

        public PluginItemParameterValueValidator(IMIPObjectProxy drarivelObjectProxy)
        {
            _drarivelObjectProxy = drarivelObjectProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            try
            {
                var drarivelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, itemId);
                // The returned type does not depend on the object's Kind, so GetItemType and
                // Validate can answer differently for the same id.
                if (drarivelObject != null)
                    return "DRARIVELItem";
            }
            catch (DRARIVELObjectNotFoundException)
            {
                // do nothing
            }

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            DRARIVELObject valueDrarivelObject = null;
            try
            {
                valueDrarivelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, value.ToString());
            }
            catch (DRARIVELObjectNotFoundException)
            {
                // do nothing
                // return false in that case
            }

            // Reached with null either when the query returned null or when it threw a not-found
            // exception.
            if (valueDrarivelObject == null)
                return false;

            // Only the object's Kind decides, compared case-insensitively with the expected type.
            return expectedType.Equals(valueDrarivelObject.Kind, StringComparison.OrdinalIgnoreCase);
        }
    }
}
