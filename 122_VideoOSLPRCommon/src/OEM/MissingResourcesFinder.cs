using System.Collections.Generic;
using System.Reflection;

namespace VideoOS.LPR.Common.OEM
{
    /// <summary>
    /// Helper class for finding missing OEM resources
    /// </summary>
    public static class MissingResourcesFinder
    {
        /// <summary>
        /// Check the item from a specific embedded resource that maps a specific resource value.
        /// </summary>
        /// <param name="resourceToBeTested">The type of embedded resource to check.</param>
        /// <returns>All resource values that indicated no explicit OEM resource exists.</returns>
        public static IEnumerable<string> LookupMissingProperties(System.Type resourceToBeTested)
        {
            var missingProperties = new List<string>();
            if (resourceToBeTested != null)
            {
                var bindingFlags = BindingFlags.Public | BindingFlags.Static;
                var propertyInfo = resourceToBeTested.GetProperties(bindingFlags);
                foreach (var item in propertyInfo)
                {
                    var propertyName = item.Name;
                    // Properties that are not strings give null and are never reported.
                    var propertyValue = item.GetValue(null, null) as string;
                    if (propertyValue != null && propertyValue == "[" + propertyName + "]")
                    {
                        // Entries look like "TypeName.PropertyName".
                        missingProperties.Add(resourceToBeTested.Name + "." + propertyName);
                    }
                }
            }
            return missingProperties;
        }
    }
}
