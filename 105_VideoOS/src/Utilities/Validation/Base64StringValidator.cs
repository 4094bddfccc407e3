using System.Text.RegularExpressions;

namespace VideoOS.Utilities.Validation
{
    /// <summary>
    /// Tells whether a string is base64 text, such as the layer that older stored data wraps around
    /// its UTF-16 text.
    /// </summary>
    public static class Base64StringValidator
    {
        private static readonly Regex Base64Pattern = new Regex("^[A-Za-z0-9+/]*={0,2}$", RegexOptions.Compiled);

        /// <summary>
        /// True where the string is non-empty, a whole number of four-character groups, and only
        /// base64 characters with at most two padding characters at its end.
        /// </summary>
        public static bool IsValidBase64String(string value)
        {
            return !string.IsNullOrEmpty(value) && value.Length % 4 == 0 && Base64Pattern.IsMatch(value);
        }
    }
}
