using System;
using System.Linq;
using System.Reflection;
using VideoOS.Management.Server.Properties;
using MethodInfo = VideoOS.ConfigurationAPI.MethodInfo;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// The methods that the Configuration API offers: one for each method text of the Configuration
    /// API resources, whose key is "Method" + the method id (the key is the method's translation id).
    /// </summary>
    internal static class MethodRepository
    {
        private const string MethodKeyPrefix = "Method";

        public static MethodInfo[] GetAllMethods()
        {
            return typeof(ConfigurationApiResources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string) && p.Name.StartsWith(MethodKeyPrefix, StringComparison.Ordinal) && p.Name.Length > MethodKeyPrefix.Length)
                .Select(p => new MethodInfo
                {
                    MethodId = p.Name.Substring(MethodKeyPrefix.Length),
                    TranslationId = p.Name,
                    DisplayName = (string)p.GetValue(null)
                })
                .ToArray();
        }
    }
}
