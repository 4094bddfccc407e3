/*
 * Fetches a localized string and appends a space plus the suffix when it is non-blank; a null
 * manager or missing key returns null.
 */
using System.Resources;

namespace VideoOS.Mobile.Utilities
{
    public class ResourceHelper
    {
        public static string GetValue(ResourceManager resources, string resourceString, string suffix = null)
        {
            var message = resources?.GetString(resourceString);

            if (!string.IsNullOrWhiteSpace(message))
            {
                // For example, "Saved" with suffix "3" gives "Saved 3"; with no suffix it gives
                // "Saved " with a trailing space.
                message = $"{message} {suffix}";
            }

            return message;
        }
    }
}
