/*
 * Finds a named property in a sequence of configuration properties, ignoring key case, and reports
 * whether it holds a non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    internal static class Utility
    {
        internal static bool TryGetPropertyValue(this IEnumerable<Property> properties, string propertyName, out string value)
        {
            value = null;
            // Only the first match counts, so a later duplicate key is ignored even when the first
            // one's value is null.
            var property = properties.FirstOrDefault(prop => prop.Key.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

            if (property == null)
                return false;

            if (property.Value == null)
                return false;

            value = property.Value;
            return true;
        }
    }
}
