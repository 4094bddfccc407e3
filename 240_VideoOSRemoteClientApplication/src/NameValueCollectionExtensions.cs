using System.Collections.Specialized;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Reading the client's application settings (found from every namespace below this one).
    /// </summary>
    internal static class NameValueCollectionExtensions
    {
        /// <summary>
        /// The setting as a boolean ("true"/"false", any case); <paramref name="defaultValue"/> when it is missing or
        /// not a boolean.
        /// </summary>
        public static bool GetBoolValueOrDefault(this NameValueCollection settings, string key, bool defaultValue)
        {
            return bool.TryParse(settings[key], out bool value) ? value : defaultValue;
        }

        /// <summary>
        /// The setting's text; <paramref name="defaultValue"/> when it is missing.
        /// </summary>
        public static string GetStringValueOrDefault(this NameValueCollection settings, string key, string defaultValue)
        {
            return settings[key] ?? defaultValue;
        }
    }
}
